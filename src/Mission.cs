/*
 * Controls the mission window and its three tab slots (Daily, Weekly, Special), each an
 * `AbMission` kept in `MissionSlot` under its `eMissionType` key. `Start` builds the slots from
 * named child objects, then shows the panel. `ShowPage` switches the visible slot by the pressed
 * button's name. Claiming a reward runs from `OnCompleteAchievement` through
 * `SendCompleteAchievement`. That method installs a result callback on `UIShopManager`, sends the
 * server request, and on success advances the local achievement record, refreshes the slot and
 * adds the reward to the user's counters. It can then immediately claim the follow-up achievement
 * as well.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission : MonoBehaviour {
    
	private GameObject root;

    /// <summary>
    /// Key of the slot currently shown. It starts as Daily in `LoadInitializer` and must always be
    /// a key present in `MissionSlot`.
    /// </summary>
    private int CurrentPage;
    private GameObject repeatNewIcon;
    private GameObject dailyNewIcon;
    private GameObject weeklyNewIcon;

	/// <summary>
	/// Filled only by `LoadInitializer`, so `CurrentInventory`, `ShowPage` and the refresh methods
	/// throw `KeyNotFoundException` if used before `Start` runs.
	/// </summary>
	private Dictionary<int, AbMission> MissionSlot = new Dictionary<int, AbMission>();

	private void Awake() {
		root = gameObject;
	}

	private void Start() {
		LoadInitializer();
	}

	private void Show() {
		UITopBar.Instance.IsFadeOut(false);

		GameObject gameObjPanel = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "Mission_Panel");		

		// The panel's `UIPlaySound` is switched off while the `Show` message is delivered and
		// switched back on afterwards. Both steps are skipped when the panel has no such
		// component.
		UIPlaySound tmpScript = gameObjPanel.GetComponent<UIPlaySound>();
		if (tmpScript != null) {
			gameObjPanel.GetComponent<UIPlaySound>().enabled = false;
		}
		gameObjPanel.SendMessage("Show", null, SendMessageOptions.DontRequireReceiver);

		if (tmpScript != null) {
			gameObjPanel.GetComponent<UIPlaySound>().enabled = true;
		}
	}
	
	private void OnApplicationQuit() {
		MissionSlot.Clear();
	}

	public AbMission CurrentInventory {
		get {
			return MissionSlot[CurrentPage];
		}
	}

	public Dictionary<int, AbMission> GetMissionType {
		get { 
			return MissionSlot;
		}
	}

	
	/// <summary>
	/// The old slot is hidden before `CurrentPage` changes, because afterwards the old key is lost.
	/// </summary>
	public void ShowPage(MessageArg _arg) {
		MissionSlot[CurrentPage].Hide();

        // Matching is by substring of the button's object name. The repeat button opens the
        // Special slot.
        if (_arg.gameObject.name.Contains("Mission_Daily_btn")) {
            CurrentPage = (int)eMissionType.Daily;
            MissionSlot[CurrentPage].Show(true);
        }
        else if(_arg.gameObject.name.Contains("Mission_Weekly_btn")) {
			CurrentPage = (int)eMissionType.Weekly;
			MissionSlot[CurrentPage].Show(true);
        }
        else if (_arg.gameObject.name.Contains("Mission_Repeat_btn")) {
			CurrentPage = (int)eMissionType.Special;
            MissionSlot[CurrentPage].Show(true);
		}
		else {
			// Any unrecognized sender falls back to the Daily slot.
			CurrentPage = (int)eMissionType.Daily;
            MissionSlot[CurrentPage].Show(true);
		}
	}

	//업적 완료 요청
	private void SendCompleteAchievement(int nAchievecode) {
		// Looks up the locally held progress record for this code; the success callback later
		// mutates it in place.
		CAchievementList achievelist = DummyDataManager.Instance.AchievementList.GetCurrentAchieveByCode(nAchievecode);
		MissionData missionData = DataManager.Instance.GetMissionData(nAchievecode);
		bool bSurplusAchievement = false;//업적 완료시 바로 연달아 업적을 완료하는지
		bool bLevelAchievement = false;//레벨 업적인지
		bool bChapterAchievement = false;//챕터 업적인지
		
		//레벨 업적 체크
		if(missionData.Type == (int)eMissionType.Special)
		{
			// A Special mission with `MissionType2` below 4 counts as a level achievement tied to
			// one character type. For example, with `MissionType2` 2 and character type 1, an
			// alert is shown and the method returns before any callback or request is set up.
			if(missionData.MissionType2 < 4)
			{
				bLevelAchievement = true;//레벨 업적
				//업적의 클래스를 선택x
				int nClass = GlobalVar.GetCharacterType();
				if(nClass != missionData.MissionType2)
				{
					string str = StringTable.Get(eTextTable.eText_Alram,28);
					MessageBox.Show(string.Empty, str, true, null, MessageBox.PopupDepth.RefPrefab);
					return;
				}
			}
		}
		
		//챕터 업적 
		if(missionData.Type == (int)eMissionType.Special && missionData.MissionType2 == 39)
		{
			// Chapter achievements are Special missions with `MissionType2` 39. Since 39 is not
			// below 4, a mission is never both a level and a chapter achievement.
			bChapterAchievement = true;//챕터 업적
		}
			
		//Callback 구현
		UIShopManager.Instance.CallBackCompleteAchieveMent = 			
			(_nResult) =>
			{
				// Runs when the server answers. A null response is reported as 0, so only a real
				// `SUCCESS` code changes local state.
				if (_nResult == (int)eResult.SUCCESS)
				{				
					//업적이 끝나지 않은 경우(안 끝난 업적 code로 계속요청)
					if(missionData.AfterCode != 0)
					{
						// A nonzero `AfterCode` means the chain continues: the same record is
						// reused for the next code with check and count reset to 0.
						achievelist.code = missionData.AfterCode;
						achievelist.check = 0;
						achievelist.count = 0;
						// For a level chain, the next step is claimed at once when its required
						// level (`Param1`) is already reached. For a chapter chain, `Param2` is
						// compared with the current progressing chapter instead.
						if(bLevelAchievement)
						{				
							//같이 완료처리할수 있는지 체크
							if(DataManager.Instance.GetMissionData(achievelist.code).Param1 <= InGameData.CharItemInfo.Character.Level)
							{
								nAchievecode = achievelist.code;
								bSurplusAchievement = true;							
							}
						}
						if(bChapterAchievement)
						{
							//같이 완료처리할수 있는지 체크
							if(DataManager.Instance.GetMissionData(achievelist.code).Param2 <= DummyDataManager.Instance.GameUser.m_nProgressingChapter)
							{
								nAchievecode = achievelist.code;
								bSurplusAchievement = true;							
							}
						}					
					}
					else
					{
						//업적 완료
						achievelist.check = (int)AchievementEnums.eProceedState.Receipt;					
					}
					// Refresh and reward run before the chained claim, so the list and counters
					// reflect this step first.
					RefreshAchievement(missionData.Type);
					//보상
					RewardAchievement(missionData);				

					//연달아 완료
					if(bSurplusAchievement)
					{
						// The recursive call installs a fresh callback on the shared
						// `UIShopManager` field, replacing this one, and then requests the next
						// code.
						SendCompleteAchievement(nAchievecode);
						bSurplusAchievement = false;
					}
				}
			};
		
		// When this check on the reward item type and count returns true, an alert is shown and no
		// request is sent. The callback installed above stays stored but is not triggered by this
		// call.
		bool bPossible = Util.UtilTime.IsPossibleToReceivedItem((ItemType)DataManager.Instance.GetMissionData(nAchievecode).RwdItem1,DataManager.Instance.GetMissionData(nAchievecode).ItemCount1);
		if(bPossible)
		{
			Util.UtilTime.ShowMessageReceivedAlertBox((ItemType)DataManager.Instance.GetMissionData(nAchievecode).RwdItem1);
			return;
		}
		// The response handler calls whatever callback is stored on `UIShopManager` at answer
		// time, not necessarily the one set in this call.
		HttpGameServer.RequestAchievementReward(nAchievecode, (res) => UIShopManager.Instance.CallBackCompleteAchieveMent(res != null ? res.resultCode : 0));
	}
	
	private void OnCompleteAchievement(MessageArg _arg) {
		// The clicked object's parent carries the row component; its state must be 1 for a claim
		// to be sent.
		UIAcievementPrefab prefab = _arg.gameObject.transform.parent.gameObject.GetComponent<UIAcievementPrefab>();
		if (prefab.nState == 1) {
			//보상요청
			SendCompleteAchievement(prefab.nAchievecode);
		}
	}

	/// <summary>
	/// Shows the given message with an empty title and a do-nothing action.
	/// </summary>
	void showMessageNotRecieved(int resCode, string resMessage) {
		string tilte = "";
		string msg = resMessage;
		bool bSetButton = true;
		System.Action action = () => { };
					
		var msgbox = MessageBox.Show( tilte, msg , bSetButton,action, MessageBox.PopupDepth.RefPrefab);
	}
    
    //진행중인What 미션리스트 전달
    private void GetAchieveList(List<CAchievementList> achieveList)
    {
        // The local list is rebuilt from scratch on each delivery.
        DummyDataManager.Instance.AchievementList.ClearAchieveList();

        foreach (CAchievementList item in achieveList)
        {

            //진행중 퀘스트
            if (item.type == 0)
            {
                // Type 0 entries are not added to the list; they set the progressing quest code,
                // so if several arrive the last one wins.
                DummyDataManager.Instance.GameUser.m_nProgressingQuestCode = item.code;
            }
            else
            {
                // Each entry is copied into a new `CAchievementList` keyed by its code.
                DummyDataManager.Instance.AchievementList.AddAchievement
                    (item.code,new CAchievementList(item.code, item.type, item.missionType, item.count, item.check, item.updateDate));
            }
        }

        //리스트 다 받고 한번만 띄워줌.
        MissionSlot[(int)eMissionType.Daily].Show(true);
		// All three slots are redrawn once after the whole list is stored.
		MissionSlot[(int)eMissionType.Weekly].Show(true);
		MissionSlot[(int)eMissionType.Special].Show(true);
    }
    
    //완료된 미션 받아옴. 받은걸로 다시 갱신
    private void RefreshAchievement(int nType)
    {
        // Maps a mission type to slot keys 1, 2 and 3; any other type refreshes nothing.
        switch (nType)
        {
            case (int)eMissionType.Daily:
                MissionSlot[1].RefreshAchievement();
                break;
            case (int)eMissionType.Weekly:
                MissionSlot[2].RefreshAchievement();
                break;
            case (int)eMissionType.Special:
                MissionSlot[3].RefreshAchievement();
                break;
        }
    }

    private void RewardAchievement(MissionData _missionData) {        
        // The first reward item code selects which user counter receives `ItemCount1`; the
        // matching top bar label is updated from the new total. Codes not listed add nothing here.
        switch (_missionData.RwdItem1) {

            case 7000100:
                DummyDataManager.Instance.GameUser.m_nCrystal += _missionData.ItemCount1;
                UITopBar.Instance.UpdateCrystalLabel(DummyDataManager.Instance.GameUser.m_nCrystal);
                break;
            case 7001400:
                DummyDataManager.Instance.GameUser.m_nGold += _missionData.ItemCount1;
                UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
                break;
            case 7001500:
                DummyDataManager.Instance.GameUser.WpnHeavenStone += _missionData.ItemCount1;
                UITopBar.Instance.UpdateWpnHeavenStoneLabel(DummyDataManager.Instance.GameUser.WpnHeavenStone);
                break;
            case 7001501:
                DummyDataManager.Instance.GameUser.ArmHeavenStone += _missionData.ItemCount1;
                UITopBar.Instance.UpdateArmHeavenStoneLabel(DummyDataManager.Instance.GameUser.ArmHeavenStone);
                break;
            case 7001502:
                DummyDataManager.Instance.GameUser.AccHeavenStone += _missionData.ItemCount1;
                UITopBar.Instance.UpdateAccHeavenStoneLabel(DummyDataManager.Instance.GameUser.AccHeavenStone);
                break;
        }
    }

	private void LoadInitializer() {
		
		// Starts a loading indicator with a 0.25 lifetime while the slots are built.
		IIndicator tmpIndicator = IndicatorManager.StartIndicatorLifeTime(0.25f, string.Empty, false, true);
		
		CurrentPage = (int)eMissionType.Daily;

	    GameObject gameObjPanel = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "btnMissionTab_Daily");
        UIPanel kTapPanel = Util.ObjectFunc.GetComponentInGameObject<UIPanel>(gameObject, "Mission_Scroll_View_List");
        UICustomDraggablePanel kDraggableRepeatPanel = Util.ObjectFunc.GetComponentInGameObject<UICustomDraggablePanel>(gameObject, "Mission_Scroll_View_List");        
        // Each slot gets the window root, the scroll list's `UIPanel` and draggable panel, and its
        // tab object, whose `NewIcon` child is kept for `SetNewIcon`.
        MissionSlot.Add((int)eMissionType.Daily, new DailyMission(root, kTapPanel, kDraggableRepeatPanel, gameObjPanel));
        dailyNewIcon = gameObjPanel.transform.FindChild("NewIcon").gameObject;
		
		gameObjPanel = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "Mission_Panel");
        kTapPanel = Util.ObjectFunc.GetComponentInGameObject<UIPanel>(gameObject, "Mission_Repeat_Scroll_View_List");
        kDraggableRepeatPanel = Util.ObjectFunc.GetComponentInGameObject<UICustomDraggablePanel>(gameObject, "Mission_Repeat_Scroll_View_List");
        // The Special slot uses `Mission_Panel` itself as its tab object, so `repeatNewIcon` is
        // that panel's `NewIcon` child.
        MissionSlot.Add((int)eMissionType.Special, new RepeatMission(root, kTapPanel, kDraggableRepeatPanel, gameObjPanel));
        repeatNewIcon = gameObjPanel.transform.FindChild("NewIcon").gameObject;

        gameObjPanel = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "btnMissionTab_Weekly");
        kTapPanel = Util.ObjectFunc.GetComponentInGameObject<UIPanel>(gameObject, "Mission_Weekly_Scroll_View_List");
        kDraggableRepeatPanel = Util.ObjectFunc.GetComponentInGameObject<UICustomDraggablePanel>(gameObject, "Mission_Weekly_Scroll_View_List");
        MissionSlot.Add((int)eMissionType.Weekly, new WeeklyMission(root, kTapPanel, kDraggableRepeatPanel, gameObjPanel));
        weeklyNewIcon = gameObjPanel.transform.FindChild("NewIcon").gameObject;

        Show();
	}

    /// <summary>
    /// Counts rows in state 1 per slot and shows each tab's `NewIcon` only when that count is above
    /// zero.
    /// </summary>
    private void SetNewIcon() {
        int nRepeatCount = 0;
        int nDailyCount = 0;
        int nWeeklyCount = 0;

        // Reads keys 1 through `MissionSlot.Count`, so it depends on the slot keys being
        // consecutive from 1. Any key other than Daily or Weekly counts toward the repeat icon.
        for (int i = 1; i < MissionSlot.Count + 1; ++i) {
            List<AbMission.sMission> missionList = MissionSlot[i].GetListMission();
            for (int j = 0; j < missionList.Count; ++j) {
                if (missionList[j].State == 1) {
                    if (i == (int)eMissionType.Daily) {
                        ++nDailyCount;
                    }
                    else if(i == (int)eMissionType.Weekly) {
                        ++nWeeklyCount;
                    }
                    else {
                        ++nRepeatCount;
                    }
                }
            }
        }
        if (nRepeatCount <= 0) {
            repeatNewIcon.SetActive(false);
        }
        else {
            repeatNewIcon.SetActive(true);
        }

        if (nDailyCount <= 0) {
            dailyNewIcon.SetActive(false);
        }
        else {
            dailyNewIcon.SetActive(true);
        }

        if (nWeeklyCount <= 0) {
            weeklyNewIcon.SetActive(false);
        }
        else {
            weeklyNewIcon.SetActive(true);
        }
    }

    private void StartMissionTutorial() {
        Coroutine co = StartCoroutine(StartTutorial());
    }

    IEnumerator StartTutorial() {
        // Sends this event to the PlayMaker FSM on the scene object named `Tutorial_Trigger`; the
        // coroutine ends right after sending it.
        string value = "tut_retry_000_open";
        GameObject go = GameObject.Find("Tutorial_Trigger");
        PlayMakerFSM pt = go.GetComponent<PlayMakerFSM>();
        pt.SendEvent(value);
        yield break;
    }
}
