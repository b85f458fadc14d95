/*
 * Pauses or resumes game time by setting Time.timeScale, then fires FinishEvent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory( "Raven Quest" )]
/// <summary>
/// event play & event sttay action
/// </summary>
public class EventStay : FsmStateAction {
		[RequiredField, Tooltip( "1 = Play, 2 = Stay" )]
		public FsmInt Stay;
		public FsmEvent FinishEvent;

		public override void OnEnter()
		{
				// A value of 0 pauses and 1 resumes. Any other value leaves the time scale
				// unchanged and sends no event.
				switch( Stay.Value ) {
						case 0:
								OnStay();
								break;
						case 1:
								OffStay();
								break;
				}
		}

		void OnStay()
		{
				Time.timeScale = 0;
				Fsm.Event( FinishEvent );
		}

		void OffStay()
		{
				Time.timeScale = 1;
				Fsm.Event( FinishEvent );
		}
}
