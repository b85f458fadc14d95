using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// PlayMaker action that watches its owner's HP: on entry it registers with the owner's actor,
/// and the actor reports its HP ratio (0..1) on every hit. Once the ratio is at or below
/// hpRatio it sends sendEvent and finishes.
/// </summary>
[ActionCategory("Raven FSM")]
public class CheckHPTrigger : FsmStateAction
{
	public float hpRatio = 0.5f;
	public FsmEvent sendEvent;

	public override void Reset()
	{
		hpRatio = 0.5f;
		sendEvent = null;
	}

	public override void OnEnter()
	{
		Actor actor = (null != Owner) ? Owner.GetComponent<Actor>() : null;
		if (null != actor)
			actor.HPCheckTriggerFsm = this;
	}

	public void CheckHP(float ratio)
	{
		if (Finished)
			return;

		if (ratio <= hpRatio)
		{
			Actor actor = (null != Owner) ? Owner.GetComponent<Actor>() : null;
			if (null != actor && this == actor.HPCheckTriggerFsm)
				actor.HPCheckTriggerFsm = null;

			if (null != sendEvent)
				Fsm.Event(sendEvent);
			Finish();
		}
	}
}
