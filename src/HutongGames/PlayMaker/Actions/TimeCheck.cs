/*
 * Fires the event of the first Time Switch whose window (compareValue plus its seconds) has not
 * yet passed Time.time. The check runs once on entering the state; if nothing matched and
 * everyFrame is false, the action finishes, otherwise OnUpdate repeats the same scan.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Raven FSM")]
	[Tooltip("Gets various useful Time measurements.")]
	public class TimeCheck : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmFloat compareValue;
		
		[CompoundArray("Time Switches", "Last Time (Sec)", "Send Event")]
		public FsmFloat[] deltaTime;
		public FsmEvent[] sendEvent;
		public bool everyFrame;

		private float bossFsmTime;

		public override void Reset()
		{
			compareValue = null;
			deltaTime = new FsmFloat[1];
			sendEvent = new FsmEvent[1] { null };
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			// Order matters: the first matching entry wins, so list shorter windows first.
			// Example: compareValue 10, deltaTime 2, Time.time 11.5 gives 12 >= 11.5 and sends; at
			// 12.5 no match.
			for (int i = 0; i < deltaTime.Length; i++) 
			{				
				if (compareValue.Value + deltaTime[i].Value >= Time.time)
				{
					Fsm.Event(sendEvent[i]);
					return;
				}
			}

			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			for (int i = 0; i < deltaTime.Length; i++) 
			{				
				if (compareValue.Value + deltaTime[i].Value >= Time.time)
				{
					Fsm.Event(sendEvent[i]);
					return;
				}
			}
		}
	}
}
