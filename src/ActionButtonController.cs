/*
 * On each left mouse press, casts a ray from the assigned UI camera through the cursor position
 * and tests it with an infinite-length raycast against layer 8 only.
 */
using UnityEngine;

public class ActionButtonController : MonoBehaviour 
{
	public Camera UICamera;
	public PlayerAnimController animController;
	
	public int ActionIdentifier;
	
	void Start () {
	}
	
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = this.UICamera.ScreenPointToRay(Input.mousePosition);
			
			// 1 << 8 is a layer mask with only bit 8 set, so colliders on every other layer are
			// ignored.
			if (Physics.Raycast(ray, Mathf.Infinity, 1 << 8)) 
			{
			}
		}
	}
}
