/*
 * Runs the period mission screen with Daily, Weekly and Monthly tabs. On Start it updates the
 * new-mission icons and sends a click to the tab for CurrentPage. ShowPage picks the page from the
 * name of the object in its MessageArg, switches between the normal and period panels, and for
 * Daily and Weekly fills the summary bar for that period's single overall achievement. Refresh
 * requests the period achievement list once per page, caching that in processedRefreshList, and
 * then redraws; the reward handlers clear or reuse that cache after a reward response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIMission_Period : MonoBehaviour
{
    /// <summary>
    /// Passed as target to Refresh from ShowPage, so the list is drawn with target.Show instead of
    /// by re-clicking a tab.
    /// </summary>
    DisplayMissionList display = new DisplayMissionList();

    AchievementEnums.eTimeLimit currentPage;
    public AchievementEnums.eTimeLimit CurrentPage
    {
        get { return currentPage; }
        set { currentPage = value; }
    }

    public UICustomDraggablePanel panel;
    public UICustomDraggablePanel panel_period;

    public GameObject objPanel;
    public GameObject objPanel_Period;

    public GameObject MissionList_BG;
    public GameObject PeriodRate;

    public GameObject ObjReward_Btn;

    public GameObject DailyTab;
    public GameObject WeeklyTab;
    public GameObject MonthlyTab;

    public GameObject dailyNewIcon;
    public GameObject weeklyNewIcon;
    public GameObject monthlyNewIcon;

    public GameObject RewardButton;
    public UILabel PeriodName;
    public UILabel RewardAmount;
    public UILabel ProgressExplain;

    public UISlider MissionProgress;
    public UISprite MissionProgress_img;
    public UISprite RewardImage;

    public int m_nCompleteMission = 0;
    public int m_nListCount = 0;
    /// <summary>
    /// Set by SetPeriodMission to the overall Daily or Weekly achievement; receiveReward_Period
    /// requests the reward for this code.
    /// </summary>
    public int m_AchievementCode = 0;

    /// <summary>
    /// Per page, true once the period list has been loaded; a false or missing entry makes Refresh
    /// request the list again.
    /// </summary>
    SortedList<AchievementEnums.eTimeLimit, bool> processedRefreshList;

    void Awake()
    {
        processedRefreshList = new SortedList<AchievementEnums.eTimeLimit, bool>();
        processedRefreshList.Clear();

        m_nCompleteMission = 0;
        m_nListCount = 0;
    }

    void Start()
    {
        LoadInitializer();
    }

    void LoadInitializer()
    {
        // The returned indicator is not kept; the call starts an indicator with lifetime 0.25.
        IIndicator indicator = IndicatorManager.StartIndicatorLifeTime(0.25f);
     
        SetNewIcon();
        Show();
    }

    public void SetPage(AchievementEnums.eTimeLimit inType)
    {
        CurrentPage = inType;
        Refresh(panel, CurrentPage);
    }

    private void Show()
    {
        // Sends OnClick to the tab object matching CurrentPage so the tab's own click handling
        // runs; DontRequireReceiver avoids an error when nothing handles it. Any other page value
        // falls back to the Daily tab.
        if (CurrentPage == AchievementEnums.eTimeLimit.Daily)
        {
            DailyTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
        else if (CurrentPage == AchievementEnums.eTimeLimit.Weekly)
        {
            WeeklyTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
        else if (CurrentPage == AchievementEnums.eTimeLimit.Monthly)
        {
            MonthlyTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            DailyTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ShowPage(MessageArg _arg)
    {
        // Names are checked in order with Contains, so a name holding both Daily and Weekly counts
        // as Daily, and a name with none leaves CurrentPage unchanged. Monthly does not set
        // PeriodName.
        if (_arg.gameObject.name.Contains("Daily"))
        {
            CurrentPage = AchievementEnums.eTimeLimit.Daily;
            PeriodName.text = StringTable.Get(StringKey.e_MissionPeriod_Normal_Title);
        }
        else if (_arg.gameObject.name.Contains("Weekly"))
        {
            CurrentPage = AchievementEnums.eTimeLimit.Weekly;
            PeriodName.text = StringTable.Get(StringKey.e_MissionPeriod_Weekly_Title);
        }
        else if (_arg.gameObject.name.Contains("Monthly"))
        {
            CurrentPage = AchievementEnums.eTimeLimit.Monthly;
        }


        // Monthly shows only the period panel without the rate bar; Daily and Weekly show the
        // normal panel and first refresh the summary bar.
        if (currentPage == AchievementEnums.eTimeLimit.Monthly)
        {
            objPanel.SetActive(false);
            objPanel_Period.SetActive(true);

            PeriodRate.SetActive(false);
            MissionList_BG.SetActive(false);

            Refresh(panel_period, CurrentPage, display);
        }
        else
        {
            objPanel.SetActive(true);
            objPanel_Period.SetActive(false);

            PeriodRate.SetActive(true);
            MissionList_BG.SetActive(true);

            SetPeriodMission();
            Refresh(panel, CurrentPage, display);  
        }
    }

    private void SetPeriodMission()
    {
       int count;

        switch (currentPage)
        {
            case AchievementEnums.eTimeLimit.Daily:
                // WeekDay 1 to 7 maps to code 33002 + day, so WeekDay 3 gives 33005; any other
                // value keeps 33003.
                count = AchievementManager.Instance.WeekDay;
                PeriodName.text = StringTable.Get(StringKey.e_MissionPeriod_Normal_Title);

                m_AchievementCode = 33003;
                switch (count)
                {
                    case 1:
                        m_AchievementCode = 33003;
                        break;
                    case 2:
                        m_AchievementCode = 33004;
                        break;
                    case 3:
                        m_AchievementCode = 33005;
                        break;
                    case 4:
                        m_AchievementCode = 33006;
                        break;
                    case 5:
                        m_AchievementCode = 33007;
                        break;
                    case 6:
                        m_AchievementCode = 33008;
                        break;
                    case 7:
                        m_AchievementCode = 33009;
                        break;
                }
                break;

            case AchievementEnums.eTimeLimit.Weekly:
                // WeekIdx 1 to 5 maps to 34003 to 34007, e.g. 2 gives 34004; any other value keeps
                // 34003.
                count = AchievementManager.Instance.WeekIdx;
                PeriodName.text = StringTable.Get(StringKey.e_MissionPeriod_Weekly_Title);

                m_AchievementCode = 34003;
                switch (count)
                {
                    case 1:
                        m_AchievementCode = 34003;
                        break;
                    case 2:
                        m_AchievementCode = 34004;
                        break;
                    case 3:
                        m_AchievementCode = 34005;
                        break;
                    case 4:
                        m_AchievementCode = 34006;
                        break;
                    case 5:
                        m_AchievementCode = 34007;
                        break;
                }
                break;

            default:
                // Monthly and any other page have no summary achievement, so the method stops here
                // with the code at -1.
                m_AchievementCode = -1;
                return;

        }
        if (m_AchievementCode < 0)
        {
            return;
        }
       
        AchievementPresent present = AchievementManager.Instance.GetAchievementPresent(m_AchievementCode);
        AchievementReward rewardinfo = present.RewardInfo;

        // The button is disabled and shows its Normal child while the mission is in progress or
        // its reward is already received; any other state, such as Complete, leaves it clickable.
        if (present.State == AchievementEnums.eProceedState.Receipt || present.State == AchievementEnums.eProceedState.Progress)
        {
            ObjReward_Btn.GetComponent<BoxCollider>().enabled = false;
            ObjReward_Btn.transform.FindChild("Button").gameObject.SetActive(false);
            ObjReward_Btn.transform.FindChild("Normal").gameObject.SetActive(true);
        }
        else
        {
            ObjReward_Btn.GetComponent<BoxCollider>().enabled = true;
            ObjReward_Btn.transform.FindChild("Button").gameObject.SetActive(true);
            ObjReward_Btn.transform.FindChild("Normal").gameObject.SetActive(false);
        }

        if (present.State == AchievementEnums.eProceedState.Receipt)
        {
            RewardAmount.text = StringTable.Get(StringKey.e_Achievement_Reward_Completed_String);
            ProgressExplain.text = string.Empty;
            MissionProgress_img.color = Color.grey;
            RewardImage.spriteName = string.Empty;
        }
        else
        {
            GlobalEnums.eShowItmeLabelType type = DataManager.Instance.GetItemShowLabelType(present.RewardInfo.ItemCode);
            // Show types other than these two leave RewardAmount unchanged. Amounts above 1 get an
            // x prefix, so 3 shows as x3 with group formatting.
            switch (type)
            {
                case GlobalEnums.eShowItmeLabelType.eItemName:
                    RewardAmount.text = DataManager.Instance.GetItemNameFromPostTable(present.RewardInfo.ItemCode);
                    break;
                case GlobalEnums.eShowItmeLabelType.eItemCount:
                    if (rewardinfo.Amount > 1)
                    {
                        RewardAmount.text = "x" + rewardinfo.Amount.ToString(StringKey.f_Misc_NumGroup);
                    }
                    else
                    {
                        RewardAmount.text = rewardinfo.Amount.ToString(StringKey.f_Misc_NumGroup);
                    }
                    break;
            }
            
            RewardImage.spriteName = rewardinfo.ItemIcon;
            ProgressExplain.text = string.Format("{0} / {1}", present.Count, present.CheckCount);
        }

        // Float division: a Count of 3 out of a CheckCount of 5 gives 0.6; a CheckCount of 0 gives
        // infinity or NaN instead of an exception.
        MissionProgress.value = (float)present.Count / present.CheckCount;

    }

    //일일, 주간, 월간 모두
    void receiveReward(MessageArg _arg)
    {
        // The clicked button's parent must carry the UIAchievementPrefab; otherwise nothing is
        // requested.
        UIAchievementPrefab prefab = _arg.gameObject.transform.parent.GetComponent<UIAchievementPrefab>();
        if (prefab == null)
        {
            return;
        }

        AchievementManager.Instance.RequestAchievementReward(prefab.achievementPresent.SteppedCode, delegate (ResponseReward res)
         {
             // Marks the current page stale so the Refresh below requests the list again; a page
             // never loaded has no entry and is requested anyway.
             if (processedRefreshList.ContainsKey(CurrentPage))
             {
                 processedRefreshList[CurrentPage] = false;
             }
             // No target is passed, so after loading Refresh calls Show, which sends a click to
             // the current tab again.
             Refresh(panel, CurrentPage);
         });
    }

    //일일, 주간미션 만 ㅋㅋ
    void receiveReward_Period(MessageArg _arg)
    {
        AchievementManager.Instance.RequestAchievementReward(m_AchievementCode, delegate (ResponseReward res)
         {
             // Sets the summary bar to its received look right away, matching the Receipt branch
             // of SetPeriodMission; the cache flag for CurrentPage is not cleared here, so the
             // Refresh below takes its no-request branch if this page has already loaded.
             ObjReward_Btn.GetComponent<BoxCollider>().enabled = false;
             ObjReward_Btn.transform.FindChild("Button").gameObject.SetActive(false);
             ObjReward_Btn.transform.FindChild("Normal").gameObject.SetActive(true);

             RewardAmount.text = StringTable.Get(StringKey.e_Achievement_Reward_Completed_String);
             ProgressExplain.text = string.Empty;
             MissionProgress_img.color = Color.grey;
             RewardImage.spriteName = string.Empty;

             //업적 리스트에서 업적(m_AchievementCode)을 다시 검색하도록 함
             Refresh(panel, CurrentPage);

             return;
         });
    }

    void Refresh(UICustomDraggablePanel inPanel, AchievementEnums.eTimeLimit inType, DisplayMissionList target = null)
    {
        // A page already loaded is redrawn from current data without a new request.
        if (processedRefreshList.ContainsKey(inType))
        {
            if (processedRefreshList[inType])
            {
                if (target == null)
                {
                    Show();
                }
                else
                {
                    target.Show(inPanel, inType);
                }

                SetNewIcon();

                return;
            }
        }

        // The request always asks for the Period view type; inType only selects which page is
        // drawn and flagged afterwards.
        AchievementManager.Instance.RequestAchievementProceedList(AchievementEnums.eViewType.Period,

            delegate ()
            {

                if (target == null)
                {
                    Show();
                }
                else
                {
                    target.Show(inPanel, inType);
                }

                SetNewIcon();

                // Add is used only when the key is absent because SortedList.Add throws on a
                // duplicate key.
                if (!processedRefreshList.ContainsKey(inType))
                {
                    processedRefreshList.Add(inType, true);
                }
                else
                {
                    processedRefreshList[inType] = true;
                }
        }); 
        
    }

    void SetNewIcon()
    {
        // Only entries in Complete state count as new.
        List<AchievementPresent> data = AchievementManager.Instance.GetAchievementPresent(AchievementEnums.eViewType.Period, true, true);
        List<AchievementPresent> periodNewMission = data.FindAll(present =>
        {
            return present.State == AchievementEnums.eProceedState.Complete;
        });

        // All three icons are cleared first, so each ends on only if at least one Complete entry
        // with that time limit exists.
        dailyNewIcon.SetActive(false);
        weeklyNewIcon.SetActive(false);
        monthlyNewIcon.SetActive(false);

        for (int i = 0; i < periodNewMission.Count; i++)
        {
            if (periodNewMission[i].TimeLimit == AchievementEnums.eTimeLimit.Daily)
            {
                dailyNewIcon.SetActive(true);
            }
            else if (periodNewMission[i].TimeLimit == AchievementEnums.eTimeLimit.Weekly)
            {
                weeklyNewIcon.SetActive(true);
            }
            else if (periodNewMission[i].TimeLimit == AchievementEnums.eTimeLimit.Monthly)
            {
                monthlyNewIcon.SetActive(true);
            }
        }
    }
}
