/*
 * Once enemies have finished loading, shows or hides one element of the bottom status panel (EXP,
 * level, gold or the pause button) according to bActive, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Raven;

[ActionCategory( "Raven Quest" )]
public class HighlightControll : FsmStateAction
{
		public bool bActive;
		public enum eHighlight
		{
				eEXP_HighLight,
				eLevel_HighLight,
				eGold_HighLight,
				ePause_HighLight,
		}
		public eHighlight Highlight;

		private GameObject goStatus;

		public override void OnUpdate()
		{
				// The work runs in OnUpdate so the action can wait frame by frame until
				// isLoadEnemy becomes true.
				if( !InGameInitializer.Instance.isLoadEnemy ) return;

				_FindObj();
				HighlightButton( Highlight );

				Finish();
		}

		private void _FindObj()
		{
				GameObject go_UIInGame = GameObject.Find( StaticHolders.StringLookup.GetString2( 61870 ) );
				goStatus = go_UIInGame.transform.FindChild( "UI_Root" ).FindChild( "Panel" ).FindChild( "Bottom_Panel" ).gameObject;
		}

		void HighlightButton(eHighlight _eHighlight)
		{
				GameObject _go = null;

				switch( _eHighlight ) {
						case eHighlight.eEXP_HighLight:
								_go = goStatus.transform.FindChild( "EXP" ).gameObject;
								break;
						case eHighlight.eGold_HighLight:
								_go = goStatus.transform.FindChild( "Gold" ).gameObject;
								break;
						case eHighlight.eLevel_HighLight:
								_go = goStatus.transform.FindChild( "Level_Panel" ).gameObject;
								break;
						case eHighlight.ePause_HighLight:
								_go = goStatus.transform.FindChild( "Pause_Button" ).gameObject;
								break;
				}

				// _go stays null only when Highlight holds a value outside the four cases, and
				// then nothing is changed.
				if( null == _go ) return;
				_go.SetActive( bActive );
		}
}
