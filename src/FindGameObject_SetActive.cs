/*
 * Finds an object by name under the out-game tutorial UI and sets its active state from bActive,
 * finishing in the same frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory( "Raven Quest" )]
public class FindGameObject_SetActive : FsmStateAction
{
		public FsmString FindobjectName;
		public FsmBool bActive;

		public override void OnEnter()
		{
				GameObject _obj = Util.ObjectFunc.FindGameObjectByName( UIManager.Instance.OutgameTutorial.obj, FindobjectName.Value );
				_obj.SetActive( bActive.Value );	
				Finish();
		}
}
