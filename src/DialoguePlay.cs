/*
 * Shows one numbered dialogue in the in-game quest talk panel as a PlayMaker action, printing up
 * to three lines per page. On entering, it looks up the panel's three text labels, portrait
 * objects and buttons, then copies the matching chat rows from the shared data table and prints
 * the first page. OnUpdate prints each later page when the shared InGameData.bNextBtn flag is set
 * and rows remain, and clears the flag. FirstChatIdx is the read cursor shared by PrintDialogue
 * and OnUpdate, and TotalChatCount is its end. SendEvent fires FinishEvent and ends the action.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Raven Quest")]
public class DialoguePlay : FsmStateAction
{
		[HideInInspector]
		public static DialoguePlay Instance;
		[RequiredField]
		public FsmInt DialogueNumber;

		public FsmEvent FinishEvent;

		FsmInt FirstChatIdx;
		FsmInt TotalChatCount;

		//-- Chat Objects
		GameObject UIInGame;
		GameObject goDialogue, goDialogue1, goDialogue2;
		GameObject goPlayer, goNPC;
		GameObject[] Player = new GameObject[3];
		GameObject[] NPC = new GameObject[4];

		GameObject NextBtn, FinishBtn;

		ChatData[] DialogData = new ChatData[1];
		string strDialgue;

		public override void OnEnter()
		{
				// Other code can reach the running dialogue action through this static reference,
				// for example to call SendEvent.
				Instance = this;

				_FindDialogueObj();

				// The cursor and count are reset before ReadDialogueData so that re-entering the
				// state starts the dialogue from its first row.
				FirstChatIdx = 0;
				TotalChatCount = 0;
				ReadDialogueData();
				PrintDialogue();
		}

		public override void OnUpdate()
		{
				if( InGameData.bNextBtn ) {
						// A pending press is ignored, and the flag left set, once every row has
						// been shown.
						if( FirstChatIdx.Value < TotalChatCount.Value ) {
								InGameData.bNextBtn = false;

								PrintDialogue();
						}
				}
		}
		/// <summary>
		///Function SendEvent
		/// </summary>
		public void SendEvent()
		{
				if( FinishEvent != null ) {
						Fsm.Event( FinishEvent );
						Finish();
				}
		}
		/// <summary>
		/// Function PrintDialogue
		/// </summary>
		void PrintDialogue()
		{
				// nCount is the number of labels filled on this page; a page ends after three
				// lines, at the end of the rows, or when the next row differs from the previous
				// one in both NPCID and PlayerID.
				int nCount = 0;
				while( true ) {
						strDialgue = DialogData[FirstChatIdx.Value].Chat;
						FirstChatIdx.Value++;

						if( nCount == 0 ) {
								DialoguePrint( strDialgue );
								DialoguePrint1( string.Empty );
								DialoguePrint2( string.Empty );
								++nCount;
						} else if( nCount == 1 ) {
								DialoguePrint1( strDialgue );
								DialoguePrint2( string.Empty );
								++nCount;
						} else if( nCount == 2 ) {
								DialoguePrint2( strDialgue );
								++nCount;
						} else {
								// On the fourth pass, the row just read belongs to the next page,
								// so the cursor is stepped back to it. For example, with five rows
								// from one speaker, the first call prints rows 0 to 2 and leaves
								// the cursor at 3.
								FirstChatIdx.Value--;
								break;
						}

						if( FirstChatIdx.Value >= DialogData.Length ) {
								break;
						}

						if( DialogData[FirstChatIdx.Value].NPCID != DialogData[FirstChatIdx.Value - 1].NPCID &&
								DialogData[FirstChatIdx.Value].PlayerID != DialogData[FirstChatIdx.Value - 1].PlayerID ) {
								break;
						}
				}

				// The portrait and name follow the last row printed on this page.
				_SetCharacterImgae( FirstChatIdx.Value - 1 );

				// When the cursor has reached the total, the Next button is swapped for the Finish
				// button.
				if( FirstChatIdx.Value != TotalChatCount.Value ) {
						NextBtn.SetActive( true );
				} else {
						NextBtn.SetActive( false );
						FinishBtn.SetActive( true );
				}
		}
		/// <summary>
		/// Function ReadDialogueData
		/// </summary>
		void ReadDialogueData()
		{
				// Two passes over the table: the first counts the rows whose ChatID equals
				// DialogueNumber so the array can be sized exactly, and the second copies them in
				// table order.
				int DataCount = 0;
				for( int i = 0; i < DataManager.Instance.DialogData.Length; i++ ) {
						if( DialogueNumber.Value == DataManager.Instance.DialogData[i].ChatID ) {
								DataCount++;
						}
				}

				DialogData = new ChatData[DataCount];

				TotalChatCount.Value = DataCount;

				DataCount = 0;
				for( int i = 0; i < DataManager.Instance.DialogData.Length; i++ ) {
						if( DialogueNumber.Value == DataManager.Instance.DialogData[i].ChatID ) {
								DialogData[DataCount] = DataManager.Instance.DialogData[i];
								DataCount++;
						}
				}
		}

		void _FindDialogueObj()
		{
				UIInGame = GameObject.Find( "UIInGame" );
				goDialogue = UIInGame.transform.FindChild( "Quest_Talk" ).transform.FindChild( "Dialog" ).transform.FindChild( "EventDialog" ).transform.FindChild( "Dialog" ).gameObject;
				goDialogue1 = UIInGame.transform.FindChild( "Quest_Talk" ).transform.FindChild( "Dialog" ).transform.FindChild( "EventDialog" ).transform.FindChild( "Dialog1" ).gameObject;
				goDialogue2 = UIInGame.transform.FindChild( "Quest_Talk" ).transform.FindChild( "Dialog" ).transform.FindChild( "EventDialog" ).transform.FindChild( "Dialog2" ).gameObject;
				goPlayer = UIInGame.transform.FindChild( "Quest_Talk" ).transform.FindChild( "Dialog" ).transform.FindChild( "EventDialog" ).transform.FindChild( "CharacterDialog" ).gameObject;
				goNPC = UIInGame.transform.FindChild( "Quest_Talk" ).transform.FindChild( "Dialog" ).transform.FindChild( "EventDialog" ).transform.FindChild( "NpcDialog" ).gameObject;

				Player[0] = goPlayer.transform.FindChild( "Texture_Jujak" ).gameObject;
				Player[1] = goPlayer.transform.FindChild( "Texture_Sorcerer" ).gameObject;
				Player[2] = goPlayer.transform.FindChild( "Texture_Super" ).gameObject;

				NPC[0] = goNPC.transform.FindChild( "NPC_Akan(kadejen)" ).gameObject;
				NPC[1] = goNPC.transform.FindChild( "NPC_Ashkia(wixard)" ).gameObject;
				NPC[2] = goNPC.transform.FindChild( "NPC_Gracias(Rogue)" ).gameObject;
				NPC[3] = goNPC.transform.FindChild( "NPC_winryger(hammerman)" ).gameObject;

				NextBtn = UIInGame.transform.FindChild( "Quest_Talk" ).transform.FindChild( "Dialog" ).transform.FindChild( "EventDialog" ).transform.FindChild( "NextBtn" ).gameObject;
				FinishBtn = UIInGame.transform.FindChild( "Quest_Talk" ).transform.FindChild( "Dialog" ).transform.FindChild( "EventDialog" ).transform.FindChild( "FinishBtn" ).gameObject;

				// Labels, portraits and both buttons start cleared or hidden, so nothing from an
				// earlier dialogue stays visible before the first page is printed.
				DialogueObjClear();
				_OffNPCImage();
				_OffCharacterImage();
				NextBtn.SetActive( false );
				FinishBtn.SetActive( false );
		}


		/// <summary>
		/// An NPCID of 0 marks a player line, and the portrait follows the player's class code.
		/// Otherwise, a PlayerID of 0 marks an NPC line, and the portrait follows the NPC code.
		/// When both IDs are non-zero, the portraits are left as they are.
		/// </summary>
		void _SetCharacterImgae(int _chatIdx)
		{
				if( 0 == DialogData[_chatIdx].NPCID ) {
						_OffNPCImage();
						switch( InGameData.CharItemInfo.Character.Code ) {                                                          //-- 직업코드에 의한 탭 스위치
								case (int)EClassType.EClassType_Fighter:
										Player[0].SetActive( true );
										Player[1].SetActive( false );
										Player[2].SetActive( false );
										break;
								case (int)EClassType.EClassType_Wizard:
										Player[0].SetActive( false );
										Player[1].SetActive( true );
										Player[2].SetActive( false );
										break;
								case (int)EClassType.EClassType_Ranger:
										Player[0].SetActive( false );
										Player[1].SetActive( false );
										Player[2].SetActive( true );
										break;
						}
						goPlayer.SetActive( true );
						goNPC.SetActive( false );

						goPlayer.GetComponentInChildren<UILabel>().text = DataManager.Instance.GetCharacterNameByCode( InGameData.CharItemInfo.Character.Code );
				} else if( 0 == DialogData[_chatIdx].PlayerID ) {
						_OffCharacterImage();
						switch( DialogData[_chatIdx].NPCID ) {
								case (int)ENPCCode.ENPCCode_Quest10013:
										NPC[0].SetActive( true );
										NPC[1].SetActive( false );
										NPC[2].SetActive( false );
										NPC[3].SetActive( false );
										break;
								case (int)ENPCCode.ENPCCode_Quest10014:
										NPC[0].SetActive( false );
										NPC[1].SetActive( true );
										NPC[2].SetActive( false );
										NPC[3].SetActive( false );
										break;
								case (int)ENPCCode.ENPCCode_Quest10015:
										NPC[0].SetActive( false );
										NPC[1].SetActive( false );
										NPC[2].SetActive( true );
										NPC[3].SetActive( false );
										break;
								case (int)ENPCCode.ENPCCode_Quest10016:
										NPC[0].SetActive( false );
										NPC[1].SetActive( false );
										NPC[2].SetActive( false );
										NPC[3].SetActive( true );
										break;
						}
						goNPC.SetActive( true );
						goPlayer.SetActive( false );

						// FirstChatIdx.Value - 1 is the same row as _chatIdx in the call from
						// PrintDialogue.
						goNPC.GetComponentInChildren<UILabel>().text = DialogData[FirstChatIdx.Value - 1].Name;

				}
		}

		void DialoguePrint(string _str)
		{
				goDialogue.GetComponent<UILabel>().text = _str;
		}

		void DialoguePrint1(string _str)
		{
				goDialogue1.GetComponent<UILabel>().text = _str;
		}

		void DialoguePrint2(string _str)
		{
				goDialogue2.GetComponent<UILabel>().text = _str;
		}

		public void DialogueObjClear()
		{
				goDialogue.GetComponent<UILabel>().text = "";
				goDialogue1.GetComponent<UILabel>().text = "";
				goDialogue2.GetComponent<UILabel>().text = "";
		}

		void _OffNPCImage()
		{
				for( int i = 0; i < NPC.Length; i++ )
						NPC[i].SetActive( false );
		}
		void _OffCharacterImage()
		{
				for( int i = 0; i < Player.Length; i++ )
						Player[i].SetActive( false );
		}
}
