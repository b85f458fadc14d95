/*
 * PlayMaker action that reaches the parent of the player's joystick through the Player-tagged
 * object and its PlayerMoveController child, then activates it when checkActive is true or
 * deactivates it otherwise.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven")]
public class ActiveUIControl : FsmStateAction
{
	public FsmBool checkActive;

	private GameObject goJoypad;

	public ActiveUIControl()
	{
	}

	public override void OnEnter()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
		if (null != gameObject)
		{
			PlayerMoveController componentInChildren = gameObject.GetComponentInChildren<PlayerMoveController>();
			if (null != componentInChildren)
			{
				this.goJoypad = componentInChildren.Joystick.transform.parent.gameObject;
			}
		}
		// goJoypad keeps its value from an earlier entry, so if this lookup fails the object found
		// before is still used.
		if (null == this.goJoypad)
		{
			base.Finish();
			return;
		}
		if (this.checkActive.Value)
		{
			this.unLockGameUI();
		}
		else
		{
			this.lockGameUI();
		}
		base.Finish();
	}

	private void lockGameUI()
	{
		this.goJoypad.SetActive(false);
	}

	private void unLockGameUI()
	{
		this.goJoypad.SetActive(true);
	}
}
