/*
 * Waits for the configured mouse button to be pressed anywhere on screen. It then hides the event
 * dialog panel, advances InGameData.CurrentQuestDialogCount by one and finishes. The panel is
 * located by path when the state is entered.
 */
using UnityEngine;
using HutongGames.PlayMaker;



[ActionCategory( "Raven Chat" )]
public class GetFinishButtonDown : FsmStateAction
{
		[RequiredField]
		public MouseButton button;        //-- PlayMaker mouse button 받아옴

		GameObject ChatPanel;
		GameObject NextBtn;

		public override void Reset()
		{
				button = MouseButton.Left;
		}

		public override void OnEnter()
		{
				FindChatObjs();
		}

		public override void OnUpdate()
		{
				// GetMouseButtonDown is true only in the frame the press begins, so a held button
				// counts as a single press.
				bool buttonState = Input.GetMouseButtonDown( (int)button );
				if( buttonState ) {
						ChatPanel.SetActive( false );
						InGameData.CurrentQuestDialogCount++;
						Finish();
				}
		}

		void FindChatObjs()
		{
				ChatPanel = UnityEngine.GameObject.Find( "UIInGame" ).transform.FindChild( "Quest_Talk" ).transform.FindChild( "Dialog" ).transform.FindChild( "EventDialog" ).gameObject;
				NextBtn = ChatPanel.transform.FindChild( "NextBtn" ).gameObject;
		}
}
