/*
 * Shows or hides the UI by enabling the "UI Camera" camera under the UICamera object, and finishes
 * even when either is not found.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Raven FSM")]
[Tooltip("UIVisible")]
public class UIVisible : FsmStateAction
{
	public bool	visible;
	
	public override void OnEnter()
	{
		GameObject UICamera = GameObject.Find("UICamera");
		
		if( UICamera != null )
		{
			Camera cam = Util.UtilUI.FindComponent<Camera>( UICamera, "UI Camera");
			
			if( cam != null )
			{
				cam.enabled = visible;
			}
		}

		Finish();
	}
}
