/*
 * Sends FinishEvent on every frame in which the configured mouse button goes down. It never calls
 * Finish itself, so leaving the state is left to that event. The chat objects are looked up by
 * path on entry.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory( "Raven Chat" )]
public class GetNextButtonDown : FsmStateAction
{
		[RequiredField]
		public MouseButton button;        //-- PlayMaker mouse button 받아옴

		public FsmEvent FinishEvent;

		GameObject goChat;
		GameObject NextBtn;

		/// <summary>
		/// Reset gives the editor defaults: the left button and no event.
		/// </summary>
		public override void Reset()
		{
				button = MouseButton.Left;
				FinishEvent = null;
		}

		public override void OnEnter()
		{
				FindChatObjs();
		}

		public override void OnUpdate()
		{
				bool buttonState = Input.GetMouseButtonDown( (int)button );
				if( buttonState ) {
						Fsm.Event( FinishEvent );
				}
		}

		void FindChatObjs()
		{
				goChat = UnityEngine.GameObject.Find( "UIInGame" ).transform.FindChild( "Quest_Talk" ).transform.FindChild( "Dialog" ).transform.FindChild( "EventDialog" ).transform.FindChild( StaticHolders.StringLookup.GetString2( 63610 ) ).gameObject;
				NextBtn = GameObject.Find( "UIInGame" ).transform.FindChild( "Quest_Talk" ).FindChild( "Dialog" ).FindChild( "EventDialog" ).FindChild( "NextBtn" ).gameObject;
		}
}
