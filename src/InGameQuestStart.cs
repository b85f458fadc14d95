/*
 * Hides the tutorial list if it has been loaded and, when SceneName is set, asks the game client
 * to load that scenario map, finishing from the load callback.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory( "Raven Quest" )]
public class InGameQuestStart : FsmStateAction
{
		GameObject goChat;
		GameObject Load_Camera;
		GameObject Tutorial_Loading;
		UISprite Loading_Title;

		[RequiredField]
		public FsmString SceneName;
		public bool everyFrame;

		/// <summary>
		/// OnEnter
		/// </summary>
		public override void OnEnter()
		{
				if( null != UIManager.Instance.TutorialList.obj ) {
						UIManager.Instance.TutorialList.Show( false );
				}
				if( !string.IsNullOrEmpty( SceneName.Value ) ) {
						GameClient.Instance.GoScenarioMap( SceneName.Value, () => {
								Finish();
						} );
				}

				// Without everyFrame the action finishes at once and does not wait for the map
				// load. With everyFrame set, it finishes only when the callback runs, so an empty
				// SceneName leaves it active.
				if(!everyFrame)
						Finish();
		}

		void LoadImageChange()
		{
		}

		void ScenarioLoadMap()
		{
		}
}
