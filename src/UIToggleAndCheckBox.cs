/*
 * Flips the sprite on or off with each click, like a checkbox mark.
 */
using UnityEngine;

public class UIToggleAndCheckBox : MonoBehaviour 
{
	public UISprite sprite;
	
	public void OnClickObject (MessageArg _arg) 
	{
		if(sprite.enabled)
		{
			sprite.enabled = false;
		}
		else 
		{
			sprite.enabled = true;	
		}
		
	}
}
