/*
 * PlayMaker action that finds the Temp_2DCamera child under the UI Root (2D) object, activates or
 * deactivates it from checkActive, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven Quest")]
public class TempActiveUICamera : FsmStateAction
{
	public bool checkActive;

	private GameObject goCamera;

	public TempActiveUICamera()
	{
	}

	public override void Reset()
	{
		this.goCamera = null;
	}

	public override void OnEnter()
	{
		// The camera is looked up again on each entry rather than kept.
		this.DoFindUICamera();
		if (this.checkActive)
		{
			this.goCamera.SetActive(true);
		}
		else
		{
			this.goCamera.SetActive(false);
		}
		base.Finish();
	}

	private void DoFindUICamera()
	{
		GameObject gameObject = GameObject.Find("UI Root (2D)");
		this.goCamera = gameObject.transform.FindChild("Temp_2DCamera").gameObject;
		if (null == this.goCamera)
		{
			base.Finish();
		}
	}
}
