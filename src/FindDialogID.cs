/*
 * Stores in InGameData.CurrentQuestDialogCount the Index of the first chat row whose ChatID
 * matches DialogNumber.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System;

[ActionCategory( "Raven Quest" )]
public class FindDialogID : FsmStateAction
{
		[RequiredField]
		public FsmInt DialogNumber;

		public override void OnEnter()
		{
				_FindDialogNumber();
		}

		/// <summary>
		/// Function _FindDialogNumber
		/// </summary>
		void _FindDialogNumber()
		{
				var chatData = DataManager.Instance.DialogData;

				// Only the first match is used. If no row matches, Finish is never called and the
				// action stays active.
				for( int i = 0; i < chatData.Length; i++ ){
						if( DialogNumber.Value == chatData[i].ChatID ) {
								InGameData.CurrentQuestDialogCount = chatData[i].Index; 

								Finish();
								break;
						}
				}
		}
}
