/*
 * Builds the end-of-game result screens for the daily adventure and 1vs1 PvP modes, and credits
 * any reward item to the local user data. For daily adventures, one path or the other opens the
 * reward box and reveals the exit buttons. bSkipFlag_Daily stops the manual open from running
 * again after the finish path has already opened the box. For PvP, PVPModePopup updates the match
 * record and sends the battle-end request. The ShowPVPResult coroutine fills the result labels and
 * rank icon, and its GainItem call decodes the reward and adds it to the inventory through
 * Receiving_Item. The OnPVPResult handlers record the player's choice in pvpResult, which
 * GetPVPResult exposes, and then leave through UIMainShop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InGamePause : MonoBehaviour
{
	#region Daily-Adventure

	/// <summary>
	/// Opens the daily reward box without user input: shows the button object and sets
	/// bSkipFlag_Daily so that a later OpenDailyAdventureResultBox does nothing. The 0.8 second
	/// TweenAlpha delay fades in BtnShowResult after the box appears, whereas the manual path uses
	/// 0.
	/// </summary>
	void OpenDailyAdventureFinishResultBox()
	{
		if (ItemBox_Daily != null)
		{
			ItemBox_Daily.parent.FindChild(strButtonObj).gameObject.SetActive(true);

			bSkipFlag_Daily = true;

			// If BtnShowResult is missing, the method stops here with the skip flag already set,
			// so the manual open is blocked from now on.
			Transform objTween = ItemBox_Daily.gameObject.transform.parent.FindChild("Visual/Visual/BtnShowResult");
			if (objTween == null)
				return;

			objTween.gameObject.GetComponent<TweenAlpha>().delay = 0.8f;
			objTween.gameObject.SetActive(true);

			Transform ItemBox = ItemBox_Daily.gameObject.transform.parent.FindChild("Visual/Visual/ItemBox");
			ItemBox.gameObject.SetActive(true);

			// All four win/lose labels are hidden so that only the item box and buttons stay
			// visible.
			ItemBox_Daily.gameObject.transform.parent.FindChild("Visual/Visual/LabelWinResult").gameObject.SetActive(false);
			ItemBox_Daily.gameObject.transform.parent.FindChild("Visual/Visual/LabelWinResult_En").gameObject.SetActive(false);
			ItemBox_Daily.gameObject.transform.parent.FindChild("Visual/Visual/LabelLoseResult").gameObject.SetActive(false);
			ItemBox_Daily.gameObject.transform.parent.FindChild("Visual/Visual/LabelLoseResult_En").gameObject.SetActive(false);

			// Looks for the button group named by ActiveButton first and falls back to
			// strButtonObj. If neither exists, the method stops here, so ItemBox_Daily stays
			// active.
			Transform buttons = InGameStoryResult.transform.parent.FindChild(ActiveButton);
			if (buttons == null)
			{
				buttons = InGameStoryResult.transform.parent.FindChild(strButtonObj);
				if (buttons == null)
				{
					return;
				}
			}

			// When postGiveItem is 4, a notice box with an empty callback replaces the buttons.
			// Receiving_Item also returns false for this value without granting anything.
			if (RewardItemInfo_Daily.postGiveItem == 4)
			{
				MessageBox messageBox = MessageBox.Show(
					string.Empty,
					StringTable.Get(StringCategory.CommonNotice, eStringTable.eText_Notice_2897),
					true,
					delegate ()
					{
					},
					MessageBox.PopupDepth.RefPrefab
				);
			}
			else
				buttons.gameObject.SetActive(true);

			ItemBox_Daily.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Handler for the player tapping the box. It runs only while bSkipFlag_Daily is false, so it
	/// has no effect once the finish path has opened the box.
	/// </summary>
	void OpenDailyAdventureResultBox(MessageArg _arg)
	{
		if (!bSkipFlag_Daily)
		{
			if (BoxDropEffect_Daily != null)
				BoxDropEffect_Daily.gameObject.SetActive(false);
			ItemBox_Daily.transform.parent.FindChild("Visual/Visual/ItemBox").gameObject.SetActive(true);

			Transform objTween = _arg.gameObject.transform.parent.FindChild("Visual/Visual/BtnShowResult");
			if (objTween == null)
				return;

			objTween.gameObject.GetComponent<TweenAlpha>().delay = 0f;
			objTween.gameObject.SetActive(true);

			// Of the three plus buttons, only PotionPlus is left visible. The lookups are not
			// null-checked, so all three children must exist under the sender's parent.
			Transform UIBtnStaminaP = _arg.gameObject.transform.parent.FindChild("Visual/Visual/MaxStaminaPlus");
			Transform UIBtnHealthP = _arg.gameObject.transform.parent.FindChild("Visual/Visual/MaxHealthPlus");
			Transform UIBtnPotionP = _arg.gameObject.transform.parent.FindChild("Visual/Visual/PotionPlus");
			UIBtnStaminaP.gameObject.SetActive(false);
			UIBtnHealthP.gameObject.SetActive(false);
			UIBtnPotionP.gameObject.SetActive(true);

			_arg.gameObject.transform.parent.FindChild("Visual/Visual/LabelWinResult").gameObject.SetActive(false);
			_arg.gameObject.transform.parent.FindChild("Visual/Visual/LabelWinResult_En").gameObject.SetActive(false);
			_arg.gameObject.transform.parent.FindChild("Visual/Visual/LabelLoseResult").gameObject.SetActive(false);
			_arg.gameObject.transform.parent.FindChild("Visual/Visual/LabelLoseResult_En").gameObject.SetActive(false);

			Transform buttons = InGameStoryResult.transform.parent.FindChild(ActiveButton);
			if (buttons == null)
			{
				buttons = InGameStoryResult.transform.parent.FindChild(strButtonObj);
				if (buttons == null)
				{
					return;
				}
			}

			if (RewardItemInfo_Daily.postGiveItem == 4)
			{
				MessageBox messageBox = MessageBox.Show(
					string.Empty,
					StringTable.Get(StringCategory.CommonNotice, eStringTable.eText_Notice_2897),
					true,
					delegate ()
					{
					},
					MessageBox.PopupDepth.RefPrefab
				);
			}
			else
				buttons.gameObject.SetActive(true);

			// Hides the object that sent the message, which is the tapped box itself.
			_arg.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Switches the given result object from the LabelWinResult child to the LabelWinResult_En
	/// child, then shows the first button group it finds.
	/// </summary>
	void ShowDailyadventureBox(GameObject cGameObject)
	{
		Transform WinResult = cGameObject.transform.FindChild("Visual/Visual/LabelWinResult");
		Transform WinResultEn = cGameObject.transform.FindChild("Visual/Visual/LabelWinResult_En");
		WinResult.gameObject.SetActive(false);
		WinResultEn.gameObject.SetActive(true);

		Transform buttons = InGameStoryResult.transform.parent.FindChild(ActiveButton);
		if (buttons == null)
		{
			buttons = InGameStoryResult.transform.parent.FindChild(strButtonObj);
			if (buttons == null)
			{
				return;
			}
		}

		buttons.gameObject.SetActive(true);
	}


	/// <summary>
	/// The three button handlers differ only in the value stored in m_iClickAdventureBtn before
	/// Reload(true): 0 for main, 1 for confirm, 2 for inventory.
	/// </summary>
	public void OnDailyAdventureConfirm(MessageArg _arg)
	{
		m_iClickAdventureBtn = 1;

		Reload(true);
	}

	void OnDailyAdventureMain(MessageArg _arg)
	{
		m_iClickAdventureBtn = 0;

		Reload(true);
	}

	void OnDailyAdventureInven(MessageArg _arg)
	{
		m_iClickAdventureBtn = 2;

		Reload(true);
	}

	void UpdateResultWindow_DailyAdventure()
	{
		// The LabelWinResult_En child of the story result's parent serves as the root for every
		// child path below. If it is missing, nothing is updated.
		var InGameHUDResult = InGameStoryResult.transform.parent.FindChild("Visual/Visual/LabelWinResult_En");
		if (InGameHUDResult == null)
		{
			return;
		}

		var InGameResult = InGameHUDResult.gameObject;

		UILabel nickName = InGameResult.transform.FindChild("Visual/Visual/CharacterInfoBase/NickNameUI/Text_NickName").GetComponent<UILabel>();
		if (nickName == null)
		{
			return;
		}
		nickName.text = DummyDataManager.Instance.DefalutUserInfo.nickName;

		// UpdateResult runs before the experience bar is filled, and CoNewGetExp_Daily then sets
		// the nickname a second time from the same source.
		UpdateResult(InGameResult);
		CoNewGetExp_Daily(InGameResult);
	}

	/// <summary>
	/// Fills ExpAmount with the fraction of the current level already earned at stage start. For
	/// example, with level-up points of 100 at the start level, 300 at the next level and
	/// StageStartExp of 150, the result is (150-100)/(300-100) = 0.25, shown as "25 %". The
	/// percentage is truncated by the int cast, so 0.999 shows as 99.
	/// </summary>
	void CoNewGetExp_Daily(GameObject inResultPopup)
	{
		UILabel lvInfo = inResultPopup.transform.FindChild("Visual/Visual/ResultLevel").GetComponent<UILabel>();
		lvInfo.text = "Lv." + InGameData.StageStartLevel.ToString();

		UILabel nickName = inResultPopup.transform.FindChild("Visual/Visual/CharacterInfoBase/NickNameUI/Text_NickName").GetComponent<UILabel>();

		nickName.text = DummyDataManager.Instance.DefalutUserInfo.nickName;
		CharacterData_TorraLor startLevel_data = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, InGameData.StageStartLevel);
		// If the character table has no row for the start level or for the next one, the method
		// stops with only the level and nickname labels set.
		if (startLevel_data == null)
		{
			return;
		}

		CharacterData_TorraLor nextLevel_data = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, InGameData.StageStartLevel + 1);
		if (nextLevel_data == null)
		{
			return;
		}

		float startLevelExpPoint = startLevel_data.LevelUpExpPoint;
		float nextLevelExpPoint = nextLevel_data.LevelUpExpPoint;

		float gainedExp = InGameData.StageStartExp - startLevelExpPoint;
		float levelExpRange = nextLevelExpPoint - startLevelExpPoint;
		float beforeAmount = 1.0f;

		// A zero range leaves the bar full at 1.0 and avoids a division by zero.
		if (levelExpRange != 0)
		{
			beforeAmount = gainedExp / levelExpRange;
		}

		UILabel ExpLabel = inResultPopup.transform.FindChild("Visual/Visual/ResultInfo/PlayerInfo/LabelAchievementALL").GetComponent<UILabel>();
		ExpAmount.fillAmount = beforeAmount;

		ExpLabel.text = ((int)(ExpAmount.fillAmount * 100)).ToString() + " %";

		// At or above the level cap, the percentage is replaced by a full bar and a fixed text.
		if (InGameData.StageStartLevel >= GlobalVar.MaxCharacterLevel)
		{
			ExpAmount.fillAmount = 1f;
			ExpLabel.text = StringTable.Get(StringCategory.Common, eStringTable.eText_Common_1735);
		}
	}

	void StartDisplayStarPoint_Dailyadventure()
	{
		// Falls back to LabelNoneResult when the English win label is absent and does nothing if
		// neither is found.
		Transform hudGameResult = InGameStoryResult.transform.parent.FindChild("Visual/Visual/LabelWinResult_En");

		if (hudGameResult == null)
		{
			hudGameResult = InGameStoryResult.transform.parent.FindChild("Visual/Visual/LabelNoneResult");
			if (hudGameResult == null)
			{
				return;
			}
		}

		// A dead player is routed to the fail window; otherwise the star tween starts and the
		// stored objRewardInfo is handed to the reward completion step.
		if (global::PlayerActor.playerDead == true)
		{
			MoveFailWindow();
		}
		else
		{
			GameObject obj = hudGameResult.FindChild("StarImage").gameObject;
			obj.GetComponent<TweenPosition>().PlayForward();

			setRewardItem_Complete(objRewardInfo);
		}
	}
	#endregion

	public PVPResult GetPVPResult()
	{
		return pvpResult;
	}

	/// <summary>
	/// Completes the PvP match record kept on GameClient: play time in whole seconds, Result 1 for
	/// a win and 2 otherwise, and the player's own info. The battle-end request is sent only in
	/// 1vs1 mode.
	/// </summary>
	private void PVPModePopup()
	{
		// 서버에 결과 보내기.
		PVPGameMode matchInfo = GameClient.Instance.pvpGameModeInfo;
		if (matchInfo == null)
			return;

		bool battleResult = matchInfo.PlayResultSucces();

		matchInfo.PlayTime = (int)InGameData.fGamePlaytime;
		matchInfo.Result = battleResult ? 1 : 2;

		// 내 정보 셋팅.
		matchInfo.SetPVPMyInfo();

		// 승수 변경
		int winCount = matchInfo.WinCount;
		// A win extends the streak by one, and any loss resets it to 0. For example, WinCount 3
		// becomes 4 after a win and 0 after a loss.
		winCount = battleResult == true ? winCount + 1 : 0;
		matchInfo.WinCount = winCount;

		// 전투 결과 전송.
		if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
		{
			long lGSNTemp = matchInfo.Gsn; // unique index ..
			long lUSNTemp;
			// The opponent's user number is kept as a string. If it does not parse as a long, the
			// game exits without sending a result.
			if (!long.TryParse(matchInfo.MatchKakaoUSN, out lUSNTemp))
			{
				Exit();
				return;
			}

			int nHoleResult = matchInfo.Result;

			int nHoleTime = matchInfo.PlayTime;

			InGameData.bFristPvP1vs1 = true;

			HttpGameServer.GameEndResult GameResult = HttpGameServer.GameEndResult.Lose;
			if (matchInfo.Result == 1)
				GameResult = HttpGameServer.GameEndResult.Win;

			// OnBattleEndResponse receives the server reply; this file does not show how that
			// reply reaches ShowPVPResult.
			var callback = new System.Action<HttpGameServer.ProtocolBattleEnd.Res>(OnBattleEndResponse);

			HttpGameServer.RequestBattleEnd(lGSNTemp, lUSNTemp, InGameData.nPotionUseCnt, nHoleResult, nHoleTime, GameResult, callback);
		}
	}

	/// <summary>
	/// Coroutine with no yield return, so all of its work happens on the first step. It reads the
	/// labels under the PvP result prefab and fills score, streak, rank and reward. bBreakTimeFlag
	/// replaces the gained score and the streak values with a fading "X".
	/// </summary>
	IEnumerator ShowPVPResult(bool result, int befScore, int gainScore, int totalScore, int winstreakPoint, int winstreakCount, HttpGameServer.ProtocolBattleEnd.WinStreakRewardItem gainItem, bool bBreakTimeFlag = false)
	{
		var InGameHUDPVPResult = InGamePVPResult.transform.FindChild("InGamePVPResult/Visual_P/ClearUI");
		if (InGameHUDPVPResult == null)
			yield break;

		UILabel Nickname = InGamePVPResult.transform.FindChild("Visual/Visual_P/CharacterInfoBase/NickNameUI/Text_NickName").GetComponent<UILabel>();
		UILabel label_win_result_win = InGameHUDPVPResult.transform.FindChild("Background/Backgroundwin/PVPResultType").GetComponent<UILabel>();

		UILabel label_win_result_lose = InGameHUDPVPResult.transform.FindChild("Background/Backgroundlose/PVPResultType").GetComponent<UILabel>();

		Nickname.text = DummyDataManager.Instance.DefalutUserInfo.nickName;

		UILabel ExpLabel = InGamePVPResult.transform.FindChild("Visual/Visual_P/ClearUI/Background/CharacterInfoBase/LevelBar/FG/LevelUpGauge").GetComponent<UILabel>();
		UILabel ScoreLabel = InGameHUDPVPResult.transform.FindChild("Score_Table/bg/Result_Score").GetComponent<UILabel>();
		UILabel Score_AddLabel = InGameHUDPVPResult.transform.FindChild("Score_Table/bg/Score_Add").GetComponent<UILabel>();
		UILabel winstreakPointLabel = InGameHUDPVPResult.transform.FindChild("Score_Table/Score_Table_PVPResultiteration/WinningStreakIncreasePoints").GetComponent<UILabel>();
		UILabel winstreakCountLabel = InGameHUDPVPResult.transform.FindChild("Score_Table/Score_Table_PVPResultiteration/WinningCount").GetComponent<UILabel>();
		UILabel getItemLabel = InGameHUDPVPResult.transform.FindChild("Score_Table/Score_Table_PVPResultgift/ItemNameGaint").GetComponent<UILabel>();

		//get item icon
		UISprite iconGetItemSprite = InGameHUDPVPResult.transform.FindChild("Score_Table/Score_Table_PVPResultgift/Icon_Winning/Icon").GetComponent<UISprite>();
		UISprite iconGetItemSpriteUnderFrame = InGameHUDPVPResult.transform.FindChild("Score_Table/Score_Table_PVPResultgift/Icon_Winning/Icon_Frame_Under").GetComponent<UISprite>();
		UISprite iconGetItemSpriteUpFrame = InGameHUDPVPResult.transform.FindChild("Score_Table/Score_Table_PVPResultgift/Icon_Winning/Icon_Frame_Up").GetComponent<UISprite>();
		UISprite iconGetItemSpriteAbility = InGameHUDPVPResult.transform.FindChild("Score_Table/Score_Table_PVPResultgift/Icon_Winning/Ability").GetComponent<UISprite>();
		string strGetItemName = string.Empty;
		string strGetItemIconName = string.Empty;
		// Clearing m_bGiveItem here means ButtonDisplay later shows OkButton unless something sets
		// the flag again.
		m_bGiveItem = false;

		//Score Add
		string getItemName;
		string getItemIconName;
		// GainItem has already added the reward to the inventory at this point, even when
		// bBreakTimeFlag later blanks its name and icon on screen.
		GainItem(gainItem, out getItemName, out getItemIconName);
		strGetItemName = getItemName;
		strGetItemIconName = getItemIconName;

		if (bBreakTimeFlag == true)
		{
			Score_AddLabel.text = "X";
			Score_AddLabel.GetComponentInChildren<TweenAlpha>().enabled = true;

			strGetItemName = string.Empty;
			strGetItemIconName = string.Empty;
		}
		else
			Score_AddLabel.text = gainScore.ToString();

		// The log uses the name and icon from GainItem, so it records them even when
		// bBreakTimeFlag has cleared the displayed copies.
		MessageBox.SetErrorLog(track: 1,
								item_name: getItemName,
								icon_name: getItemIconName,
								winstreak_count: winstreakCount,
								winstreak_point: winstreakPoint,
								gain_point: gainScore,
								total_point: totalScore
								);

		if (result)
		{
			//winstreak
			if (bBreakTimeFlag == true)
			{
				winstreakPointLabel.text = "X";
				winstreakPointLabel.GetComponentInChildren<TweenAlpha>().enabled = true;
				winstreakCountLabel.text = "X";
				winstreakCountLabel.GetComponentInChildren<TweenAlpha>().enabled = true;
			}
			else
			{
				winstreakPointLabel.text = string.Format(StringTable.Get(StringCategory.Result, eStringTable.eText_Result_1021), winstreakPoint); // "+{0} pt";

				// A streak count of 0 or 1 shows the fixed streak text; 2 or more is formatted
				// with the count.
				if (winstreakCount == 0 || winstreakCount == 1)
					winstreakCountLabel.text = StringTable.Get(StringCategory.Result, eStringTable.eText_Result_1020); // "연승";

				else
					winstreakCountLabel.text = string.Format(StringTable.Get(StringCategory.Common, eStringTable.eText_Common_1384), winstreakCount);
			}
		}
		else
		{
			//winstreak
			if (bBreakTimeFlag == true)
			{
				winstreakPointLabel.text = "X";
				winstreakPointLabel.GetComponentInChildren<TweenAlpha>().enabled = true;
				winstreakCountLabel.text = "X";
				winstreakCountLabel.GetComponentInChildren<TweenAlpha>().enabled = true;
			}
			else
			{
				//winstreak
				int iPVP_WinningStreakReqWinCount = DataManager.Instance.PVP_WinningStreakReqWinCount;
				// After a loss, a required win count of 0 shows the same streak labels as a win.
				// Any other value shows "+0 pt" together with the number of wins required.
				if (0 == iPVP_WinningStreakReqWinCount)
				{
					winstreakPointLabel.text = string.Format(StringTable.Get(StringCategory.Result, eStringTable.eText_Result_1021), winstreakPoint); // "+{0} pt";
					if (winstreakCount == 0 || winstreakCount == 1)
						winstreakCountLabel.text = StringTable.Get(StringCategory.Result, eStringTable.eText_Result_1020); // "연승";
					else
						winstreakCountLabel.text = string.Format(StringTable.Get(StringCategory.Common, eStringTable.eText_Common_1384), winstreakCount);
				}
				else
				{
					winstreakPointLabel.text = "+0" + " pt";
					winstreakCountLabel.text = string.Format(StringTable.Get(StringCategory.Result, eStringTable.eText_Result_1022), iPVP_WinningStreakReqWinCount); // "{0} 승";
				}
			}
		}

		ScoreLabel.text = totalScore.ToString();
		//Rank
		UISprite Rank = InGameHUDPVPResult.transform.FindChild("Icon_Rank/Icon_Rank_01").GetComponent<UISprite>();
		UISprite RankEffect = InGameHUDPVPResult.transform.FindChild("Icon_Rank/Icon_Rank_01/Viewspot_Newrank01/Viewspot_Newrank02").GetComponent<UISprite>();
		UILabel RankScore = InGameHUDPVPResult.transform.FindChild("Icon_Rank/Icon_Rank_01/Viewspot_Newrank01/Score").GetComponent<UILabel>();
		UITable RankTable = InGameHUDPVPResult.transform.FindChild("Icon_Rank/Icon_Rank_01/Viewspot_Newrank01/Table").GetComponent<UITable>();

		// The rank icon starts as the normal sprite and changes only after a win without break
		// time.
		Rank.spriteName = "Rank_icon_Normal";

		SimpleSprite DeathHood = InGamePVPResult.transform.FindChild("Visual/Visual_P/ClearUI/Background/Backgroundwin/CharacterInfoBase02/rankbg01/rankchartertera").GetComponent<SimpleSprite>();
		SimpleSprite DeathHood1 = InGamePVPResult.transform.FindChild("Visual/Visual_P/ClearUI/Background/Backgroundlose/CharacterInfoBase02/rankbg01/rankchartertera").GetComponent<SimpleSprite>();

		if (result)
		{
			if (bBreakTimeFlag == false)
			{
				RankEffect.gameObject.SetActive(true);

				// Takes the first MyRankInfo entry whose Score is above totalScore, so the list
				// order decides the result. With totalScore 1200 and entries scored 1000, 1500 and
				// 2000 in that order, the 1500 entry is chosen. If no entry scores higher, both
				// rank backgrounds keep their current sprites.
				for (int rankcnt = 0; rankcnt < InGameData.MyRankInfo.Count; rankcnt++)
				{
					if (InGameData.MyRankInfo[rankcnt].Score > totalScore)
					{
						Rank.spriteName = "Rank_icon_" + InGameData.MyRankInfo[rankcnt].RankChannelValue;

						DeathHood.spriteName = "rankchartera_" + InGameData.MyRankInfo[rankcnt].RankChannelValue;
						DeathHood1.spriteName = "rankchartera_" + InGameData.MyRankInfo[rankcnt].RankChannelValue;

						break;
					}
				}
			}
		}

		RankScore.text = string.Format(StringTable.Get(StringCategory.PVP, eStringTable.eText_PVP_411), DataManager.Instance.PVP_TotalPoint - 1); // "{0}점";
		//item sprite
		if (result == true && bBreakTimeFlag == false)
		{
			//get item icon set
			getItemRender_sprite(iconGetItemSprite, iconGetItemSpriteUpFrame, strGetItemName, strGetItemIconName, false);
			RankTable.Reposition();
		}
		else
		{
			// On a loss or during break time, the item icon is cleared. An empty name is replaced
			// by the fixed no-box text, but a non-empty name from GainItem is still shown.
			if (strGetItemName == string.Empty)
			{
				strGetItemName = StringTable.Get(StringCategory.PVP, eStringTable.eText_PVP_410); // "상자 없음";
			}

			getItemRender_sprite(iconGetItemSprite, iconGetItemSpriteUpFrame, null, null, false);
		}

		//item name
		getItemLabel.text = strGetItemName;

		// UpdateResult receives the ClearUI object, not the whole PvP result window.
		UpdateResult(InGameHUDPVPResult.gameObject);
	}

	/// <summary>
	/// Turns the server's streak reward into a CRewardInfo and credits it through Receiving_Item.
	/// It then returns the icon and display name, or two empty strings when gainItem is null.
	/// </summary>
	private void GainItem(HttpGameServer.ProtocolBattleEnd.WinStreakRewardItem gainItem, out string ItemName, out string IconName)
	{
		ItemName = string.Empty;
		IconName = string.Empty;

		if (gainItem != null)
		{
			CRewardInfo rewardInfo = new CRewardInfo();
			rewardInfo.enhanceLv = gainItem.enhanceLv;
			rewardInfo.exp = gainItem.exp;
			rewardInfo.giveCnt = gainItem.giveItemCnt;
			rewardInfo.giveISN = gainItem.giveISN;
			rewardInfo.giveItemCode = gainItem.giveItemCode;
			rewardInfo.level = gainItem.level;
			rewardInfo.maxLv = gainItem.maxLv;
			rewardInfo.onlyCharIdx = gainItem.onlyCharIdx;

			// The three option slots are always created, even when the server values are empty, so
			// OptionDataArray always holds 3 entries.
			ItemOptionData[] options = new ItemOptionData[3];
			for (int i = 0; i < 3; i++)
			{
				options[i] = new ItemOptionData();
			}

			options[0].OptionDataType = (OptionType)gainItem.optionType1;
			options[0].OptionDataValue = gainItem.optionValue1;
			options[1].OptionDataType = (OptionType)gainItem.optionType2;
			options[1].OptionDataValue = gainItem.optionValue2;
			options[2].OptionDataType = (OptionType)gainItem.optionType3;
			options[2].OptionDataValue = gainItem.optionValue3;

			rewardInfo.OptionDataArray = options;
			// postGiveItem -1 keeps Receiving_Item from taking its "value 4" early exit, so the
			// reward is always granted.
			rewardInfo.postGiveItem = -1;

			Receiving_Item(rewardInfo);

			// The item category comes from the millions digit minus 2. For example, code 2001234
			// gives 2 - 2 = 0 (weapon), and 7001400 gives 7 - 2 = 5 (goods).
			int nType = gainItem.giveItemCode / 1000000 - 2;
			sItemInfoSet iconInfo = GetRewardIconName(nType, gainItem.giveItemCode);

			IconName = iconInfo.sName;
			ItemName = string.Format(GetRewardItemName(nType, rewardInfo.giveItemCode, 0));
		}
	}

	/// <summary>
	/// Shows ReceiveButton when m_bGiveItem is set and OkButton otherwise; the else branch covers
	/// every case the first branch does not.
	/// </summary>
	private void ButtonDisplay()
	{
		if (m_bGiveItem)
		{
			GameObject gItem = InGamePVPResult.transform.FindChild("Visual/ItemOptionBase/ButtonVisual/ReceiveButton").gameObject;
			gItem.SetActive(true);
		}
		else if (m_bGiveItem == false)
		{
			Transform oItem = InGamePVPResult.transform.FindChild("Visual/Visual_P/OkButton");

			if (oItem != null)
				oItem.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the confirm and OK buttons and hides the cancel button. Each FindChild(...).gameObject
	/// call needs its path to exist.
	/// </summary>
	public void OnGainItem()
	{
		GameObject gainButtonObj = InGamePVPResult.transform.FindChild("Visual/Visual_P/Confirm_Button").gameObject;
		if (gainButtonObj != null)
		{
			gainButtonObj.SetActive(true);
		}

		GameObject noItemButtonObj = InGamePVPResult.transform.FindChild("Visual/Visual_P/Cancel_Button").gameObject;
		if (noItemButtonObj != null)
		{
			noItemButtonObj.SetActive(false);
		}

		Transform cObj = InGamePVPResult.transform.FindChild("Visual/Visual_P/OkButton");
		if (cObj != null)
		{
			cObj.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Each result handler stores the choice in pvpResult before UIMainShop, so code reading
	/// GetPVPResult later sees which button was used.
	/// </summary>
	public void OnPVPResultOK()
	{
		pvpResult = PVPResult.OK;
		UIMainShop(new MessageArg());
	}

	private void OnPVPResultEnemyInfo()
	{
		pvpResult = PVPResult.EnemyInfo;
		// Only the enemy-info choice also sets CurrentStage to the PvP ready stage.
		GameClient.Instance.CurrentStage = UIStats.e_PVP_READY;
		UIMainShop(new MessageArg());
	}

	private void OnPVPResultRepeat()
	{
		pvpResult = PVPResult.Repeat;
		UIMainShop(new MessageArg());
	}

	#region ItemBox
	/// <summary>
	/// Sprite names for a reward slot: icon, grade, frame and ability. Because this is a struct,
	/// getGoodsIcon takes it by ref to change the caller's copy, and any field not set stays null.
	/// </summary>
	public struct sItemInfoSet
	{
		public string sName;
		public string sGrade;
		public string sFrame;
		public string sAblity;
	};

	/// <summary>
	/// Selects sprite names from the category computed as code / 1000000 - 2. Weapons, armor and
	/// accessories read their own data tables, category 5 goes to getGoodsIcon, and every other
	/// category gets the Mystery_box sprites.
	/// </summary>
	public sItemInfoSet GetRewardIconName(int nType, int nItemCode)
	{
		sItemInfoSet s = new sItemInfoSet();
		switch (nType)
		{
			case 0:
				s.sName = DataManager.Instance.GetWeaponData_Code(nItemCode).IconName;
				s.sGrade = ((eItemClass)DataManager.Instance.GetWeaponData_Code(nItemCode).Class).ToString();
				s.sFrame = "Item_red_frame_" + ((eItemClass)DataManager.Instance.GetWeaponData_Code(nItemCode).Class).ToString();
				WeaponData_TorraLor weapondata = DataManager.Instance.GetWeaponData_Code(nItemCode);
				// Weapons whose Class is not 1 take their ability icon from the weapon property
				// table; if no property row exists, sAblity stays null. Class 1 uses the fixed
				// sprite.
				if (weapondata.Class != 1)
				{
					int propcode = DataManager.Instance.GetWeaponAblilty(weapondata.Code);

					WeaponPropData weapon_meltadex = DataManager.Instance.GetWeaponPropData(propcode);
					if (weapon_meltadex != null)
						s.sAblity = weapon_meltadex.IconName;
				}
				else
					s.sAblity = "Legend_aturibute";
				break;
			case 1:
				s.sName = DataManager.Instance.GetArmorData_Code(nItemCode).IconName;
				s.sGrade = ((eItemClass)DataManager.Instance.GetArmorData_Code(nItemCode).Class).ToString();
				s.sFrame = "Item_red_frame_" + ((eItemClass)DataManager.Instance.GetArmorData_Code(nItemCode).Class).ToString();
				s.sAblity = "Legend_aturibute";
				break;
			case 2:
				s.sName = DataManager.Instance.GetAccessoryData_Code(nItemCode).IconName;
				s.sGrade = ((eItemClass)DataManager.Instance.GetAccessoryData_Code(nItemCode).Class).ToString();
				s.sFrame = "Item_red_frame_" + ((eItemClass)DataManager.Instance.GetAccessoryData_Code(nItemCode).Class).ToString();
				s.sAblity = "Legend_aturibute";
				break;
			case 5:
				getGoodsIcon(nItemCode, ref s);
				break;
			default:
				s.sName = "Mystery_box";
				s.sGrade = string.Empty;
				s.sFrame = "Mystery_box";
				s.sAblity = "Mystery_box";
				break;
		}

		return s;
	}

	public void getGoodsIcon(int itemCode, ref sItemInfoSet Item)
	{
		string iconName = string.Empty;

		// Leaves every field null when WhatType_Post reports eNone for the code.
		ItemType iItemType = DataManager.Instance.WhatType_Post(itemCode);
		if (iItemType != ItemType.eNone)
		{
			Item.sName = DataManager.Instance.GetIconNameFromItemCode(itemCode);
			Item.sGrade = string.Empty;
			Item.sFrame = "Mystery_box";
			Item.sAblity = "Mystery_box";
		}
	}

	/// <summary>
	/// Adds a reward to the local user data. It returns false for null or for postGiveItem 4, and
	/// true otherwise, even when the category matches no case and nothing is added.
	/// </summary>
	public bool Receiving_Item(CRewardInfo rewardItem)
	{
		if (rewardItem == null)
		{
			return false;
		}

		if (rewardItem.postGiveItem != 4) // 4단계는 끝
		{
			int nType;
			int nCnt = 0;

			nType = rewardItem.giveItemCode / 1000000 - 2;
			switch (nType)
			{
				case 0:
				case 1:
				case 2:
					CItem item;
					// Weapons, armor and accessories go into the inventory. An item acquire
					// message is then sent for story, boss raid and daily adventure modes only;
					// any other game mode sends none.
					PushItemData(nType, rewardItem, out item);

					if (item != null)
					{
						switch (GlobalVar.GameMode)
						{
							case EGameMode.E_GM_STORY:
								GameClient.TcpChatGameServer.ReqItemAcquireMessage(item, Chat_Funtor.EItemFromType._Adventure);
								break;
							case EGameMode.E_GM_BOSSRAID:
								GameClient.TcpChatGameServer.ReqItemAcquireMessage(item, Chat_Funtor.EItemFromType._Raid);
								break;
							case EGameMode.E_GM_DAILY_ADVENTURE:
								GameClient.TcpChatGameServer.ReqItemAcquireMessage(item, Chat_Funtor.EItemFromType._DailyAdventure);
								break;
						}
					}

					break;
				case 5:
					if (rewardItem.postGiveItem != 4)
					{
						// Category 5 rewards are matched on exact item codes. Each matched code
						// adds giveCnt to one currency and refreshes its top-bar label when
						// UITopManager exists. Code 7002200 changes the potion count without
						// refreshing any label, and unmatched codes change nothing.
						if (rewardItem.giveItemCode == 7001400)
						{
							nCnt = rewardItem.giveCnt;
							DummyDataManager.Instance.GameUser.m_nGold += nCnt;

							if (UITopManager.Instance != null)
							{
								UITopManager.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
							}
						}
						else if (rewardItem.giveItemCode == 7001500)
						{
							nCnt = rewardItem.giveCnt;
							DummyDataManager.Instance.GameUser.WpnHeavenStone += nCnt;

							if (UITopManager.Instance != null)
							{
								UITopManager.Instance.UpdateWpnHeavenStoneLabel(DummyDataManager.Instance.GameUser.WpnHeavenStone);
							}
						}
						else if (rewardItem.giveItemCode == 7001501)
						{
							nCnt = rewardItem.giveCnt;
							DummyDataManager.Instance.GameUser.ArmHeavenStone += nCnt;

							if (UITopManager.Instance != null)
							{
								UITopManager.Instance.UpdateArmHeavenStoneLabel(DummyDataManager.Instance.GameUser.ArmHeavenStone);
							}
						}
						else if (rewardItem.giveItemCode == 7001502)
						{
							nCnt = rewardItem.giveCnt;
							DummyDataManager.Instance.GameUser.AccHeavenStone += nCnt;

							if (UITopManager.Instance != null)
							{
								UITopManager.Instance.UpdateAccHeavenStoneLabel(DummyDataManager.Instance.GameUser.AccHeavenStone);
							}
						}
						else if (rewardItem.giveItemCode == 7002200)
						{
							nCnt = rewardItem.giveCnt;
							DummyDataManager.Instance.GameUser.m_nHealthPotion += nCnt;
						}
					}

					break;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Builds the inventory object for categories 0 to 2 with its class taken from the item data
	/// table, then stores it under giveISN. For any other category, item stays null.
	/// </summary>
	public void PushItemData(int nType, CRewardInfo reward, out CItem item)
	{
		item = null;
		switch (nType)
		{
			case 0:
				CWeaponItem weaponItem = new CWeaponItem(
										reward.giveISN,
										reward.giveItemCode,
										DataManager.Instance.GetWeaponData_Code(reward.giveItemCode).Class,
										reward.level,
										reward.maxLv,
										reward.exp,
										reward.enhanceLv,
										0,
										(int)reward.onlyCharIdx,
										RegistType.eNone,
										reward.OptionDataArray,
										true
										);

				DummyDataManager.Instance.GameUser.AddWeapon(reward.giveISN, weaponItem);

				item = weaponItem;
				break;
			case 1:
				CArmorItem armorItem = new CArmorItem(
										reward.giveISN,
										reward.giveItemCode,
										DataManager.Instance.GetArmorData_Code(reward.giveItemCode).Class,
										reward.level,
										reward.maxLv,
										reward.exp,
										reward.enhanceLv,
										0,
										(int)reward.onlyCharIdx,
										RegistType.eNone,
										reward.OptionDataArray,
										true
										);

				DummyDataManager.Instance.GameUser.AddArmor(reward.giveISN, armorItem);
				item = armorItem;
				break;
			case 2:
				CAccessoryItem accessoryItem = new CAccessoryItem(
										reward.giveISN,
										reward.giveItemCode,
										DataManager.Instance.GetAccessoryData_Code(reward.giveItemCode).Class,
										reward.level,
										reward.maxLv,
										reward.exp,
										reward.enhanceLv,
										0,
										(int)reward.onlyCharIdx,
										RegistType.eNone,
										reward.OptionDataArray,
										true
										);

				DummyDataManager.Instance.GameUser.AddAccessory(reward.giveISN, accessoryItem);
				item = accessoryItem;
				break;
		}
	}

	/// <summary>
	/// Looks up the display name by category. Category 5 reads postItemData_LookUp only when the
	/// code is present, and unknown codes or categories return an empty string.
	/// </summary>
	public string GetRewardItemName(int nType, int nItemCode, int itemname)
	{
		string strRewardName = string.Empty;

		switch (nType)
		{
			case 0:
				strRewardName = DataManager.Instance.GetWeaponData_Code(nItemCode).Name;
				break;
			case 1:
				strRewardName = DataManager.Instance.GetArmorData_Code(nItemCode).Name;
				break;
			case 2:
				strRewardName = DataManager.Instance.GetAccessoryData_Code(nItemCode).Name;
				break;
			case 5:
				if(DataManager.Instance.postItemData_LookUp.ContainsKey(nItemCode))
					strRewardName = DataManager.Instance.postItemData_LookUp[nItemCode].name;
				break;
		}

		return strRewardName;
	}
	#endregion

	/// <summary>
	/// A null response shows a notice and skips Reload, so the screen stays as it is.
	/// </summary>
	void OnClearAdventureResponse(HttpGameServer.ProtocolClearAdventure.Res res)
	{
		if (res == null)
		{
			MessageBox messageBox = MessageBox.Show(
				null,
				StringTable.Get(StringCategory.Tutorial, eStringTable.eText_Tutorial_3000),
				true,
				delegate ()
				{
				},
				MessageBox.PopupDepth.RefPrefab
			);

			return;
		}

		Reload(true);
	}

	/// <summary>
	/// A null quest response is ignored without reloading.
	/// </summary>
	void OnClearQuestResponse(HttpGameServer.ProtocolClearQuest.Res questRes)
	{
		if (questRes == null)
			return;

		Reload(true);
	}

	void OnBossRaidClearResponse(HttpGameServer.ProtocolBossRaidClear.Res res)
	{
		if (res == null)
			return;

		// The raid count from the server is stored before Reload(true), so the reload sees the new
		// value.
		DummyDataManager.Instance.GameUser.m_RaidCount = res.raidCnt;

		Reload(true);
	}
}
