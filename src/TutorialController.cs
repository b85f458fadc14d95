/*
 * PlayMaker action for a tutorial step that records the player and tutorial UI objects on entry
 * and publishes itself in the static Instance, through which its public input methods can be
 * reached. Each method sends FinishEvent when its goal is met: the pad moving, a seventh matching
 * button press, or one matching skill press. The button and skill paths clear Instance, and the
 * action itself never calls Finish.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven Quest")]
public class TutorialController : FsmStateAction
{
	public enum Eventtype
	{
		e_INPUTBUTTON_N,
		e_INPUTBUTTON_S,
		e_INPUTDIRECTIONPAD
	}

	[RequiredField, HutongGames.PlayMaker.Tooltip("0 = Normal_ActionID , 1 = JoyPadID, 2 = Skill_ActionID")]
	public FsmInt ButtonID;

	public FsmEvent FinishEvent;

	public bool everyFrame;

	private GameObject goplayeractor;

	private Vector3 InitPlayerPos;

	private PlayerStateFSMGeneral playerFSM;

	private Vector3 vecCurrentPos;

	private GameObject Direction;

	private GameObject Controller;

	private GameObject ButtonA;

	private GameObject ButtonC;

	private bool bStart;

	private bool bFinish;

	private static float startTime;

	private static float FinishTime = 1f;

	[HideInInspector]
	public static TutorialController Instance;

	private static int nCombo;

	public TutorialController()
	{
	}

	public override void OnEnter()
	{
		TutorialController.Instance = this;
		this.goplayeractor = GameObject.FindGameObjectWithTag("Player");
		this.InitPlayerPos = this.goplayeractor.transform.position;
		this.Direction = GameObject.Find("ActionController");
		this.Controller = GameObject.Find("UI Root (2D)/Tutorial/SCPlayerController");
		this.vecCurrentPos = this.Direction.transform.position;
		this.ButtonA = GameObject.Find("UI Root (2D)/Tutorial/SCLightButton1");
		this.ButtonC = GameObject.Find("UI Root (2D)/Tutorial/SCSkillButton");
	}

	public void InputPad()
	{
		Vector3 position = this.goplayeractor.transform.position;
		float magnitude = (this.vecCurrentPos - this.Direction.transform.position).magnitude;
		// A move only sets bStart; FinishEvent goes out only if bFinish is already true, and
		// nothing here sets bFinish to true.
		if (this.vecCurrentPos != this.Direction.transform.position)
		{
			this.bStart = true;
			if (this.bFinish)
			{
				if (this.FinishEvent != null)
				{
					base.Fsm.Event(this.FinishEvent);
				}
				this.bFinish = false;
			}
		}
	}

	public void InputButton(int _actionID)
	{
		if (this.ButtonID.Value == _actionID)
		{
			// nCombo is static, so it counts across instances; it must exceed 6, so from zero the
			// seventh matching press sends FinishEvent and resets the count to 0.
			TutorialController.nCombo++;
			if (TutorialController.nCombo > 6)
			{
				if (null != this.ButtonA.GetComponent<TweenColor>())
				{
					UnityEngine.Object.Destroy(this.ButtonA.GetComponent<TweenColor>());
				}
				TutorialController.Instance = null;
				if (this.FinishEvent != null)
				{
					// The player's KillCount is reset only when a FinishEvent is assigned.
					this.goplayeractor.GetComponent<PlayerActor>().KillCount = 0;
					base.Fsm.Event(this.FinishEvent);
				}
				TutorialController.nCombo = 0;
			}
		}
	}

	public void InputSkillButton(int _actionID)
	{
		if (this.ButtonID.Value == _actionID)
		{
			TutorialController.Instance = null;
			if (null != this.ButtonC.GetComponent<TweenColor>())
			{
				UnityEngine.Object.Destroy(this.ButtonC.GetComponent<TweenColor>());
			}
			if (this.FinishEvent != null)
			{
				base.Fsm.Event(this.FinishEvent);
			}
		}
	}
}
