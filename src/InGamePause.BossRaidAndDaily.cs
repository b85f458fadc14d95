/*
 * Runs the end-of-run flow for boss raid and daily adventure modes inside the pause and result
 * controller. For a boss raid, it shows a result component and stages the reward-box reveal of
 * lights, dust and the reward item. That reveal has a normal path and a skip path, which share
 * bSkipFlag_BossRaid, so once either has set the flag, later skips do nothing. For a daily
 * adventure, a clear or failure sends difficulty, dungeon, playtime and potion count to the game
 * server. The clear response handler copies the server's reward item into RewardItemInfo_Daily and
 * then opens the result popup, whose buttons are pointed back at this object by function name.
 */
using UnityEngine;
using System;
using JsonFx.Json;
using Util;

public partial class InGamePause : MonoBehaviour
{
	/// <summary>
	/// Returns without changes if the object has no BossRaidResult component. Otherwise it hands
	/// this controller to that component and hides the in-game boss raid result and reward panels,
	/// so only the new view remains.
	/// </summary>
	void ShowBossRaidResult(GameObject bossRaidResultObj)
	{
		BossRaidResult bossRaidResult = bossRaidResultObj.GetComponent<BossRaidResult>();
		if(null==bossRaidResult) 
			return;
		bossRaidResult.Show(this);
		InGameBossRaidResult.SetActive(false);
		InGameReward.SetActive(false);
	}
	
	public void OnClearBossRaid()
	{
		// Only raises the clear flag on the shared boss raid manager; no server request is made
		// here.
		GameClient.BossRaidManager.IsBossRaidClear = true;
	}
	/// <summary>
	/// Runs the reveal once the box has opened. It sets the skip flag first, so a later
	/// Skip_OpenBox_Boss returns at once. Delays are staged before the light set is activated: 0.8
	/// s for the set's children and grandchildren, 1.1 s for the spot's sources and rays, and 1.5 s
	/// for the set's own fade.
	/// </summary>
	void Finished_OpenBox_Boss()
	{
		UIInput ui = new UIInput();
		if (ItemBox_BossRaid != null)
		{
			bSkipFlag_BossRaid = true;
			// The light and dust sets are siblings of the box under the same parent and are found
			// by name.
			Transform Light_set = ItemBox_BossRaid.gameObject.transform.parent.FindChild(StringTable.LOCALKEY_OBJECT_LIGHT_SET);
			if(Light_set != null)
			{
				// This value is replaced with 1.5 s below, before activation, so the set's own
				// fade ends up last.
				Light_set.GetComponent<TweenAlpha>().delay = 0.8f;
				// Walks two levels. Each direct child may carry a TweenScale, and each grandchild
				// may carry a TweenAlpha; objects without the component are skipped.
				for(int i = 0 ; i < Light_set.transform.childCount; i++)
				{
					Transform Child =  Light_set.transform.GetChild(i);
					TweenScale Tween = Child.gameObject.GetComponent<TweenScale>();	
					if(Tween != null)
					{
						Tween.delay = 0.8f;
					}
					
					for(int k = 0; k < Child.childCount; k++)
					{
						TweenAlpha Tween_Alpha = Child.GetChild(k).GetComponent<TweenAlpha>();
						if(Tween_Alpha != null)
						{
							Tween_Alpha.delay = 0.8f;
						}
						
					}
				}
				// The spot node and its source and ray children are used without null checks. The
				// light set must contain a spot with at least two source children and three ray
				// children, or these lines throw.
				Transform lightParent = Light_set.FindChild(StringTable.LOCALKEY_OBJECT_SPOT_PUMPKIN);
				// These tweens sit one level deeper than the loop reaches, so they get their own
				// 1.1 s delay, which starts them after the 0.8 s children.
				lightParent.FindChild(StringTable.LOCALKEY_NAME_OBJECT_SRC).GetChild(0).gameObject.GetComponent<TweenAlpha>().delay = 1.1f; // srclight
				lightParent.FindChild(StringTable.LOCALKEY_NAME_OBJECT_SRC).GetChild(1).gameObject.GetComponent<TweenAlpha>().delay = 1.1f; // srclight
				
				lightParent.FindChild(StringTable.LOCALKEY_OBJECT_rays).GetChild(0).gameObject.GetComponent<TweenAlpha>().delay = 1.1f;
				lightParent.FindChild(StringTable.LOCALKEY_OBJECT_rays).GetChild(1).gameObject.GetComponent<TweenAlpha>().delay = 1.1f;
				lightParent.FindChild(StringTable.LOCALKEY_OBJECT_rays).GetChild(2).gameObject.GetComponent<TweenAlpha>().delay = 1.1f;
			}
				
			if(Light_set != null)
			{
				Light_set.gameObject.GetComponent<TweenAlpha>().delay = 1.5f;
				Light_set.gameObject.SetActive(true);
			}
			
			
			// The dust set is not null-checked, so it must exist beside the box.
			Transform Dust_set = ItemBox_BossRaid.gameObject.transform.parent.FindChild(StringTable.LOCALKEY_OBJECT_DUST_SET);
			
			Dust_set.gameObject.SetActive (true);
			
			//reward item
			Transform rewardItem = objRewardItem.transform.parent.FindChild(StringTable.LOCALKEY_OBJECT_ITEM_BOSS_RAID_ITEM);
			// The reward item is looked up beside objRewardItem, not beside the box, and is
			// optional.
			if(rewardItem != null)
				rewardItem.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Acts only while the flag is clear. It hides the box at once and replays the same reveal with
	/// shorter delays: 0 for the children and grandchildren, and 0.3 s for the sources, rays and
	/// the set's own fade. If ItemBox_BossRaid is null, the flag is still set, so all later calls
	/// do nothing.
	/// </summary>
	void Skip_OpenBox_Boss(MessageArg _arg)
	{
		if(bSkipFlag_BossRaid == false)
		{
			bSkipFlag_BossRaid = true;
			
			if (ItemBox_BossRaid != null)
			{
				ItemBox_BossRaid.gameObject.SetActive(false);
			}
			else
				return;
				
			
			Transform Light_set = ItemBox_BossRaid.gameObject.transform.parent.FindChild(StringTable.LOCALKEY_OBJECT_LIGHT_SET);
			if(Light_set != null)
			{
				// Zeroed here, then set to 0.3 s below before the set is activated.
				Light_set.GetComponent<TweenAlpha>().delay = 0;
				for(int i = 0 ; i < Light_set.transform.childCount; i++)
				{
					Transform Child =  Light_set.transform.GetChild(i);
					TweenScale Tween = Child.gameObject.GetComponent<TweenScale>();	
					if(Tween != null)
					{
						Tween.delay = 0;
					}
					
					for(int k = 0; k < Child.childCount; k++)
					{
						TweenAlpha Tween_Alpha = Child.GetChild(k).GetComponent<TweenAlpha>();
						if(Tween_Alpha != null)
						{
							Tween_Alpha.delay = 0;
						}
						
					}
					
				}
				Transform lightParent = Light_set.FindChild(StringTable.LOCALKEY_OBJECT_SPOT_PUMPKIN);
				lightParent.FindChild(StringTable.LOCALKEY_NAME_OBJECT_SRC).GetChild(0).gameObject.GetComponent<TweenAlpha>().delay = 0.3f; // srclight
				lightParent.FindChild(StringTable.LOCALKEY_NAME_OBJECT_SRC).GetChild(1).gameObject.GetComponent<TweenAlpha>().delay = 0.3f; // srclight
				
				lightParent.FindChild(StringTable.LOCALKEY_OBJECT_rays).GetChild(0).gameObject.GetComponent<TweenAlpha>().delay = 0.3f;
				lightParent.FindChild(StringTable.LOCALKEY_OBJECT_rays).GetChild(1).gameObject.GetComponent<TweenAlpha>().delay = 0.3f;
				lightParent.FindChild(StringTable.LOCALKEY_OBJECT_rays).GetChild(2).gameObject.GetComponent<TweenAlpha>().delay = 0.3f;
				
			}
				
			if(Light_set != null)
			{
				Light_set.gameObject.GetComponent<TweenAlpha>().delay = 0.3f;
				Light_set.gameObject.SetActive(true);
			}
			
			Transform Dust_set = ItemBox_BossRaid.gameObject.transform.parent.FindChild(StringTable.LOCALKEY_OBJECT_DUST_SET);
			
			Dust_set.gameObject.SetActive (true);
			
			//reward item
			Transform rewardItem = objRewardItem.transform.parent.FindChild(StringTable.LOCALKEY_OBJECT_ITEM_BOSS_RAID_ITEM);
			if(rewardItem != null)
				rewardItem.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The property and GetClickAdventureBtn read the same backing field; InitClickAdventureBtn
	/// resets it.
	/// </summary>
	public int M_iClickAdventureBtn
	{
		set { m_iClickAdventureBtn = value; }
		get { return m_iClickAdventureBtn; }
	}
	
	public int GetClickAdventureBtn()
	{
		return m_iClickAdventureBtn;
	}
	
	public void InitClickAdventureBtn()
	{
		m_iClickAdventureBtn = 3;
	}
	
	/// <summary>
	/// A null response returns without opening the popup; any other response opens it at the end.
	/// When a reward item is present, result code 4 only sets bPostFlag_Daily. Any other code
	/// replaces RewardItemInfo_Daily with a new object filled from the server item and submits the
	/// item to GameCenterController.
	/// </summary>
	public void RequestProtocolClearWeeklyDungeon(HttpGameServer.ProtocolClearWeeklyDungeon.Res cRes)
	{
		if (cRes == null)
			return;
		
		if (cRes.rwdItemInfo != null)
		{
			if (cRes.resultCode == 4)
			{
				bPostFlag_Daily = true;
			}
			else
			{		
				// A fresh object is built on each response, so no fields from an earlier reward
				// carry over.
				RewardItemInfo_Daily = new CRewardInfo();
			
				RewardItemInfo_Daily.Init();
						
				RewardItemInfo_Daily.giveISN = cRes.rwdItemInfo.giveISN;
				RewardItemInfo_Daily.giveItemCode = cRes.rwdItemInfo.itemCode;
				RewardItemInfo_Daily.giveCnt = cRes.rwdItemInfo.itemCnt;
				RewardItemInfo_Daily.onlyCharIdx = cRes.rwdItemInfo.onlyCharIdx;
						
				RewardItemInfo_Daily.level = cRes.rwdItemInfo.level;
				RewardItemInfo_Daily.maxLv = cRes.rwdItemInfo.maxLv;
				RewardItemInfo_Daily.exp = cRes.rwdItemInfo.exp;
				RewardItemInfo_Daily.enhanceLv = cRes.rwdItemInfo.enhanceLv;		
						
				RewardItemInfo_Daily.postGiveItem = cRes.rwdItemInfo.postGiveItem;
						
				// The server sends three flat option type and value pairs. They are packed into a
				// fixed three-element array, and each raw type is cast to OptionType without
				// checking that it is a defined member.
				ItemOptionData[] itemOptionArray = new ItemOptionData[3];
				for(int i = 0; i< itemOptionArray.Length;i++)
				{
					itemOptionArray[i] = new ItemOptionData();
				}
						
				itemOptionArray[0].OptionDataType = (OptionType)cRes.rwdItemInfo.optionType1;
				itemOptionArray[0].OptionDataValue = cRes.rwdItemInfo.optionValue1;
						
				itemOptionArray[1].OptionDataType = (OptionType)cRes.rwdItemInfo.optionType2;
				itemOptionArray[1].OptionDataValue = cRes.rwdItemInfo.optionValue2;
						
				itemOptionArray[2].OptionDataType = (OptionType)cRes.rwdItemInfo.optionType3;
				itemOptionArray[2].OptionDataValue = cRes.rwdItemInfo.optionValue3;
						
				RewardItemInfo_Daily.OptionDataArray = itemOptionArray;
							
				GameCenterController.Instance.SubmitScoreItem(cRes.rwdItemInfo.giveISN, cRes.rwdItemInfo.itemCode, cRes.rwdItemInfo.itemCnt);
			}
		}
		
		// Also runs when rwdItemInfo is null or the code is 4, so the popup shows whatever
		// RewardItemInfo_Daily already held.
		OnResultPopupDailyAdventure();
	}
	

	/// <summary>
	/// The flag is set just before the check, so the result sent is always Success. Playtime and
	/// potion count are truncated to int, so a playtime of 93.7 is sent as 93.
	/// </summary>
	public void OnClearDailyAdventure()
	{
		bDailyAdventureClear = true;
		
		HttpGameServer.GameEndResult clearResult = HttpGameServer.GameEndResult.Fail;
		if(bDailyAdventureClear == true)
			clearResult = HttpGameServer.GameEndResult.Success;
		HttpGameServer.RequestProtocolClearWeeklyDungeon((int)InGameData.m_eDailyAdventureDifficulty, bDailyAdventureClear, (int)InGameData.m_eDailyAdventure, 
		                                                                (int)(InGameData.fGamePlaytime), (int)(InGameData.nPotionUseCnt), clearResult, OnClearWeeklyDungeonResponse);
	}
	
	/// <summary>
	/// Mirrors the clear path with the flag cleared, so the result sent is always Fail. Completion
	/// goes to OnClearWeeklyDungeonReply rather than the clear path's callback.
	/// </summary>
	public void OnFailDailyAdventure()
	{
		bDailyAdventureClear = false;
		
		HttpGameServer.GameEndResult clearResult = HttpGameServer.GameEndResult.Fail;
		if(bDailyAdventureClear == true)
			clearResult = HttpGameServer.GameEndResult.Success;
		HttpGameServer.RequestProtocolClearWeeklyDungeon((int)InGameData.m_eDailyAdventureDifficulty, bDailyAdventureClear, (int)InGameData.m_eDailyAdventure, 
		                                                                (int)(InGameData.fGamePlaytime), (int)(InGameData.nPotionUseCnt), clearResult, OnClearWeeklyDungeonReply);
	}
	
	/// <summary>
	/// Instantiates the background and mode-name prefabs, plays the coming animation on each, and
	/// parents both under ModePopUp at a scale of 40 on x and y. The name is placed at z -10 and
	/// rotated. Sound plays only when the effects option is on.
	/// </summary>
	void DailyAdventurePopup()
	{
		Complet_BG = Instantiate(UIManager.Instance.Complete_BG.Load()) as GameObject;
		ModeName = Instantiate(UIManager.Instance.Arcade_Complete.Load()) as GameObject;
		
			bool play = Complet_BG.animation.Play(StringTable.LOCALKEY_ANI_INGAME_POPUP_COMING);
			// Scale and position are set after parenting, so they are relative to ModePopUp.
			Complet_BG.transform.parent = ModePopUp.transform;
			Complet_BG.transform.localScale = new Vector3(40,40,1);
			Complet_BG.transform.localPosition = Vector3.zero;
		
			bool play2 = ModeName.animation.Play(StringTable.LOCALKEY_ANI_INGAME_POPUP_COMING);
			ModeName.transform.parent = ModePopUp.transform;
			ModeName.transform.localScale = new Vector3(40,40,1);
			ModeName.transform.localPosition = new Vector3(0,0,-10);
			ModeName.transform.localRotation = new Quaternion(0,180,0,1);
			
		if(OptionManager.Instance._isEnabledEffect == true) 
		{
			ModePopUp.GetComponent<AudioSource>().enabled = true;
			ModePopUp.GetComponent<AudioSource>().Play();
		}
		
	}
	void UpdateResultWindow_Daily()
	{
		Transform textSrc = InGameStoryResult.transform.parent.FindChild(StringTable.LOCALKEY_OBJECT_LABEL_COINCOUNT);
		if (textSrc == null) 
			return;
	}
	
	/// <summary>
	/// Prepares the daily result popup. It hides the one-more, show-map, rank-up, information and
	/// Halloween buttons, and shows the collection index button. It points that button and the
	/// upgrade button at this object's handlers, then wires the three fail-variant buttons. Missing
	/// buttons are skipped, but a button's label child is used unguarded when the button exists.
	/// </summary>
	void OnResultPopupDailyBtn(GameObject inResultPopup)
	{
		Transform adventureOneMore = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_ADVENTURE_ONEMORE);
		if(null != adventureOneMore)
			adventureOneMore.gameObject.SetActive(false);
		
		Transform adventureShowMap = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_ADVENTURE_SHOWMAP);
		if(null != adventureShowMap)
			adventureShowMap.gameObject.SetActive(false);
		
		Transform adventureRankup = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_ADVENTURE_RANKUP);
		if(null != adventureRankup)
			adventureRankup.gameObject.SetActive(false);
		
		Transform adventureCollindex = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_ADVENTURE_COLLINDEX);
		Transform adventureCollindexText = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_LABEL_COLLINDEX);
		if(null != adventureCollindex)
		{
			adventureCollindex.gameObject.SetActive(true);
			adventureCollindex.GetComponent<Raven_ButtonMessage>().target = this.gameObject;
			adventureCollindex.GetComponent<Raven_ButtonMessage>().functionName = StringTable.LOCALKEY_FUNCTION_ON_BUTTON_CLICK_COLLIND_INDEX;
			// The collection index label gets text looked up now, while the upgrade label below is
			// given a localize key instead.
			adventureCollindexText.gameObject.GetComponent<UILabel>().text = StringTable.Get(StringTable.LOCALKEY_UI_INGAMERESULT_ADVENTURE_COLLINDEX);
		}
		
		Transform upgradeZero = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_UPGRADEZERO);
		Transform upgradeZeroText = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_LABEL_UPGRADEZERO);
		if(null != upgradeZero)
		{
			upgradeZero.GetComponent<Raven_ButtonMessage>().target = this.gameObject;
			upgradeZero.GetComponent<Raven_ButtonMessage>().functionName = StringTable.LOCALKEY_FUNCTION_ON_BUTTON_CLICK_UPGRADEZERO;
			UILocalizeText text = upgradeZeroText.gameObject.GetComponent<UILocalizeText>();
			text.Auto_KeyChange =StringTable.LOCALKEY_UI_GLOBAL_TO_EVOLUTION;	
		}
		
		
		Transform adventureInformation = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_ADVENTURE_INFORMATION);
		if(null != adventureInformation)
		{
			adventureInformation.gameObject.SetActive(false);
		}
		
		Transform adventureHalloweenRankup = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_ADVENTURE_HALLOWEENRANKUP);
		if(null != adventureHalloweenRankup)
		{
			adventureHalloweenRankup.gameObject.SetActive(false);
		}
		
		Transform adventureHalloweenPage = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_ADVENTURE_HALLOWEENPAGE);
		if(null != adventureHalloweenPage)
		{
			adventureHalloweenPage.gameObject.SetActive(false);
		}
		
		Transform adventureHalloweenPlay = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_ADVENTURE_HALLOWENPLAY);
		Transform adventureHalloweenPlayText = inResultPopup.transform.FindChild(StringTable.LOCALKEY_OBJECT_LABEL_HALLOWENOPLAY);
		if(null != adventureHalloweenPlay)
		{
			adventureHalloweenPlay.gameObject.SetActive(false);
		}
		
		
		
		SetFailMessageFunc(inResultPopup, StringTable.LOCALKEY_OBJECT_ADVENTURE_ONEMORE_FAIL);
		SetFailMessageFunc(inResultPopup, StringTable.LOCALKEY_OBJECT_ADVENTURE_SHOWMAP_FAIL);
		SetFailMessageFunc(inResultPopup, StringTable.LOCALKEY_OBJECT_ADVENTURE_COLLINDEX_FAIL);
	}
	
	/// <summary>
	/// Points one named popup child at the shared fail-adventure handler on this object. A missing
	/// child is skipped, so callers may pass names that a given popup lacks.
	/// </summary>
	public void SetFailMessageFunc(GameObject inResultPopup, string cName)
	{
		Transform adventureOneMoreFail = inResultPopup.transform.FindChild(cName);
		if(null != adventureOneMoreFail)
		{
			adventureOneMoreFail.GetComponent<Raven_ButtonMessage>().target = this.gameObject;
			adventureOneMoreFail.GetComponent<Raven_ButtonMessage>().functionName = StringTable.LOCALKEY_FUNCTION_ON_BUTTON_CLICK_FAIL_ADVENTURE;
		}
	}
	
	public void setRewardItem_Fail(GameObject objResultPopup) {
		
	}
		
}
