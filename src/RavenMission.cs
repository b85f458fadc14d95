/*
 * Drives a ten-slot mission board for one achievement chain. Awake fetches the chain and its data
 * list, binds each slot's widgets, and then requests the proceed list with
 * AssignDataInMissionBoard as the callback. That callback works out the district and the current
 * slot from SteppedCode and fills every slot. A reward claim requests the list again so the board
 * redraws, and receiptedCode carries the claimed code into that redraw.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class RavenMission : MonoBehaviour
{
    /// <summary>
    /// Holds the widget references for one board slot, filled by Initialize_AssignUI; its methods
    /// only toggle and fill these widgets.
    /// </summary>
    private class MissionFrame
    {
        public GameObject frame;
        public GameObject mission;
        public GameObject missionText;
        public GameObject reward;
        public GameObject rewardText;
        public GameObject rewardIcon;
        public GameObject activate;
        public GameObject guage;
        public GameObject rewardButton;
        public GameObject rewardButtonDisable;
        public GameObject stamp;
        public UISlider missionGuageSlider;
        public UILabel missionTextLabel;
        public UILabel rewardTextLabel;
        public UILabel missionGuageLabel;

        /// <summary>
        /// The frame is activated whatever the argument, so a hidden slot still shows its empty
        /// frame; only the children follow active.
        /// </summary>
        public void SetActiveBasicInfo(bool active)
        {
            frame.SetActive(true);
            mission.SetActive(active);
            missionText.SetActive(active);
            reward.SetActive(active);
            rewardText.SetActive(active);
            rewardIcon.SetActive(active);
            activate.SetActive(active);
            guage.SetActive(active);
        }

        /// <summary>
        /// Progress shows the disabled button, Complete shows the claim button, and Receipt shows
        /// only the stamp and hides the activation line. Any other state changes nothing.
        /// </summary>
        public void SetActiveStateCondition(AchievementEnums.eProceedState state, bool stampAction = false)
        {
            switch (state)
            {
                case AchievementEnums.eProceedState.Progress:
                    {
                        rewardButton.SetActive(false);
                        rewardButtonDisable.SetActive(true);
                        activate.SetActive(true);
                        stamp.SetActive(false);
                        guage.SetActive(true);

                        return;
                    }

                case AchievementEnums.eProceedState.Complete:
                    {
                        rewardButton.SetActive(true);
                        rewardButtonDisable.SetActive(false);
                        activate.SetActive(true);
                        stamp.SetActive(false);
                        guage.SetActive(true);

                        return;
                    }

                case AchievementEnums.eProceedState.Receipt:
                    {
                        rewardButton.SetActive(false);
                        rewardButtonDisable.SetActive(false);
                        activate.SetActive(false);
                        stamp.SetActive(true);
                        guage.SetActive(true);

                        // The tweens are enabled and played only when stampAction is true;
                        // otherwise the stamp appears without animation.
                        stamp.GetComponent<TweenScale>().enabled = stampAction;
                        stamp.GetComponent<TweenAlpha>().enabled = stampAction;

                        if (stampAction)
                        {
                            stamp.GetComponent<TweenScale>().Play();
                            stamp.GetComponent<TweenAlpha>().Play();
                        }

                        return;
                    }
            }
        }

        /// <summary>
        /// Progress writes the count as text, while Complete and Receipt show the completion
        /// string; all three set the slider to the ratio, e.g. 3 of 10 gives 0.3.
        /// </summary>
        public void ShowPrograss(AchievementEnums.eProceedState state, int nCount, int nCheckCount)
        {
            switch (state)
            {
                case AchievementEnums.eProceedState.Progress:
                    {
                        missionGuageLabel.text = string.Format("{0}/{1}", nCount, nCheckCount);
                        missionGuageSlider.value = (float)nCount / (float)nCheckCount;

                        return;
                    }
                case AchievementEnums.eProceedState.Complete:
                    {
                        missionGuageLabel.text = StringTable.Get(STRING_DEFINE.ACHIEVE_COMPLETE);
                        missionGuageSlider.value = (float)nCount / (float)nCheckCount;

                        return;
                    }

                case AchievementEnums.eProceedState.Receipt:
                    {
                        missionGuageLabel.text = StringTable.Get(STRING_DEFINE.ACHIEVE_COMPLETE);
                        missionGuageSlider.value = (float)nCount / (float)nCheckCount;

                        return;
                    }
                default:
                    return;
            }

        }

        public void SetInactiveState(int nCount, int nCheckCount)
        {
            rewardButton.SetActive(false);
            rewardButtonDisable.SetActive(false);
            stamp.SetActive(false);
            activate.SetActive(false);

            // When nCount is not below nCheckCount, the label and slider keep whatever they showed
            // before.
            if (nCount >= nCheckCount) return;
            else
            {
                missionGuageLabel.text = string.Format("{0}/{1}", nCount, nCheckCount);
                missionGuageSlider.value = (float)nCount / (float)nCheckCount;
            }
        }

        public void SetInactiveAll()
        {
            SetActiveBasicInfo(false);

            rewardButton.SetActive(false);
            rewardButtonDisable.SetActive(false);
            stamp.SetActive(false);
        }
    }

    private static int ravenMissionCode;
    private static int missionFrameMax;
    
    private AchievementPresent  ravenMission;
    private List<AchievementData> ravenMissionDatas;

    private MissionFrame[] missionFrames;
    private UILabel centerLabel;

    /// <summary>
    /// Code of the reward just claimed; the next AssignDataInMissionBoard animates that slot's
    /// stamp and resets this to -1, so the animation plays on one redraw only.
    /// </summary>
    private int receiptedCode = -1;

    /// <summary>
    /// Order matters: ravenMission must be set before Initialize_AssignData reads its ViewType, and
    /// the slots must be bound before the callback fills them.
    /// </summary>
    void Awake()
    {
        ravenMission = AchievementManager.Instance.GetAchievementPresent(100001);               // 최초 레이븐의 임무 미션
        ravenMissionDatas = ravenMission.GetContainAchievementDatas();                          // 로드된 모든 데이터
        centerLabel = gameObject.transform.FindChild("Input_Code").GetComponent<UILabel>();     // 중앙 소재지 및 단계 라벨

        Initialize_AssignUI();
        Initialize_AssignData();
        
    }

    #region Unity Function

    void Start()
    {
        
    }

    void Update()
    {
    }

    #endregion

    # region Initialize Function

    /// <summary>
    /// Binds children RavenMission_1 to RavenMission_10 under PatternMild/Doc_Kings; every path
    /// below must exist in that hierarchy.
    /// </summary>
    private void Initialize_AssignUI()
    {
        missionFrames = new MissionFrame[10];

        string frameName = "RavenMission";

        for (int i = 0; i < 10; i++)
        {
            MissionFrame missionFrame = missionFrames[i] = new MissionFrame();

            missionFrame.frame = gameObject.transform.FindChild(
                string.Format(@"PatternMild/Doc_Kings/{0}_{1}",frameName, (i + 1))).gameObject;

            missionFrame.mission = missionFrame.frame.transform.FindChild(@"Title").gameObject;
            missionFrame.missionText = missionFrame.frame.transform.FindChild(@"Label_Title").gameObject;
            missionFrame.reward = missionFrame.frame.transform.FindChild(@"Thumb_Reward").gameObject;
            missionFrame.rewardText = missionFrame.frame.transform.FindChild(@"Label_Reward").gameObject;
            missionFrame.rewardIcon = missionFrame.reward.transform.FindChild(@"T_Icon").gameObject;
            missionFrame.activate = missionFrame.frame.transform.FindChild(@"Line").gameObject;
            missionFrame.guage = missionFrame.frame.transform.FindChild(@"Doc_Ink").gameObject;
            missionFrame.rewardButton = missionFrame.frame.transform.FindChild(@"Button_ClaimReward").gameObject;
            missionFrame.rewardButtonDisable = missionFrame.frame.transform.FindChild("Button_ClaimReward_Disable").gameObject;
            missionFrame.stamp = missionFrame.frame.transform.FindChild("Stamp").gameObject;

            missionFrame.missionGuageSlider = missionFrame.frame.transform.FindChild(@"PrographBar").GetComponent<UISlider>();
            missionFrame.missionGuageLabel = missionFrame.frame.transform.FindChild(@"Label_PrographBar").GetComponent<UILabel>();

            missionFrame.missionTextLabel = missionFrame.missionText.GetComponent<UILabel>();
            missionFrame.rewardTextLabel = missionFrame.rewardText.GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// Also serves as the refresh after a claim; the board redraws when the manager calls back.
    /// </summary>
    private void Initialize_AssignData()
    {
        AchievementManager.Instance.RequestAchievementProceedList(ravenMission.ViewType, AssignDataInMissionBoard);
    }

    #endregion

      #region Event Function

    private void OnClick_CloseRavenMission()
    {
        // The top bar's post icon is refreshed before the board is hidden.
        UITopBar.Instance.CheckPostNewIcon();
        UIManager.Instance.RavenMission.Show(false);
    }

      // 보상버튼 클릭
    private void OnClick_Reward()
    {
        // Claims only in Complete, the state in which the claim button is shown.
        if (ravenMission.State != AchievementEnums.eProceedState.Complete)return;

        receiptedCode = ravenMission.SteppedCode;       // 얻고자 하는 목표 업적의 진행코드로 접근
        // Read before the request, so the callback uses this proceed's Code and Step.
        AchievementProceed proceed = AchievementManager.Instance.GetAchievementProceed(ravenMission.SteppedCode);

        // 업적 보상 요구
        AchievementManager.Instance.RequestAchievementReward(ravenMission.SteppedCode, (ResponseReward res) =>
        {
            // 업적 갱신
            Initialize_AssignData();

            if (proceed != null)
            {
                AchievementPresent currentPresnt = AchievementManager.Instance.GetAchievementPresent(proceed.Code);

                if (currentPresnt != null)
                {
                    bool isUnlockAchievement = GameCenterController.Instance.UnlockAchievement(proceed.Code, (int)proceed.Step, currentPresnt.isFinalReceipted);
                }
            }
        });
    }

    /// <summary>
    /// Forces the current step to Complete and redraws, so the claim button appears without the
    /// goal being met.
    /// </summary>
    private void Test()         // 테스트 함수
    {
        AchievementPresent parentAchievement = AchievementManager.Instance.GetAchievementPresent(100001);
        AchievementProceed parentProceed = AchievementManager.Instance.GetAchievementProceed(parentAchievement.SteppedCode);

        // 목표 달성이 되었을 경우 보상해주는 형식으로 갱신
        parentProceed.State = AchievementEnums.eProceedState.Complete;

        Initialize_AssignData();
    }

    #endregion

    // 데이타 셋팅 함수
    private void AssignDataInMissionBoard()
    {
        // Tens give the district and units the current slot: 22 gives district 2, slot 2.
        int iCenterMissionCount = ravenMission.SteppedCode - 100001; // ex) 100023 - 100001 = 22
        int iCenterMissionStep = iCenterMissionCount / 10;

        // The district number is formatted into a key, which is then looked up in the string
        // table; district 2 is shown as 3.
        centerLabel.text = StringTable.Get(string.Format(STRING_DEFINE.ACHIEVE_DISTRICT, (iCenterMissionStep + 1)));

        for (int i = 0; i < 10; i++)
        {
            // For district 2 the slots read entries 20 to 29, so the data list must hold (district
            // + 1) * 10 entries.
            int nLogicCode = (iCenterMissionStep * 10 + i);
    
		    MissionFrame missionFrame = missionFrames[i];

            // Slots up to the current one and the last slot are shown; with offset 22, slots 0 to
            // 2 and slot 9 are filled, and slots 3 to 8 are hidden.
            if ((i <= iCenterMissionCount % 10) || ( i == 9)   )
            {
                missionFrame.SetActiveBasicInfo(true);

                SortedList<int, CatalogueInfo> catalogueInfos = AchievementManager.Instance.GetCatalogueInfo((eCharacterCode)(InGameData.CharItemInfo.Character.Code));
                int catalogueID = ravenMissionDatas[nLogicCode].CatalogueID;

                // When the reward item is not in the catalogue, the slot stays active but keeps
                // its earlier texts, icon and state.
                if (!catalogueInfos.ContainsKey(catalogueID)) continue;

                missionFrame.missionTextLabel.text = ravenMissionDatas[nLogicCode].Description;

                // For these two item codes the item name is used as a format string and filled
                // with the mission's Amount.
                if (catalogueInfos[catalogueID].ItemCode == 7000100 ||
                    catalogueInfos[catalogueID].ItemCode == 7001400)
                {
                    missionFrame.rewardTextLabel.text = string.Format(catalogueInfos[catalogueID].ItemName, ravenMissionDatas[nLogicCode].Amount);
                }
                else
                {
                    missionFrame.rewardTextLabel.text = catalogueInfos[catalogueID].ItemName;
                }

                UISprite sprite = missionFrame.rewardIcon.GetComponent<UISprite>();
                sprite.spriteName = catalogueInfos[catalogueID].ItemIcon;

                // The current slot follows the live state and count, and its stamp animates
                // whenever that state is Receipt.
                if (i == (iCenterMissionCount % 10))
                {
                    missionFrame.SetActiveStateCondition(ravenMission.State, true);
                    missionFrame.ShowPrograss(ravenMission.State, ravenMission.Count, ravenMission.CheckCount);
                }
                else if (i == 9)
                {
                    // Passes the current slot index against 9: with current slot 2, the label
                    // shows 2/9 and the slider about 0.22.
                    missionFrame.SetInactiveState(iCenterMissionCount % 10, 9);
                }
                else
                {
                    // Earlier slots show as received; only the slot whose Code matches
                    // receiptedCode animates.
                    missionFrame.SetActiveStateCondition(AchievementEnums.eProceedState.Receipt, receiptedCode == ravenMissionDatas[nLogicCode].Code);
                }
            }
            else
            {
                missionFrame.SetInactiveAll();
            }
        }

        receiptedCode = -1;
    }
}
