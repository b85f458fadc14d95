/*
 * Fills the scrolling list of achievement rows. A `Show` overload loads presentation data from
 * `AchievementManager` into `achievementList`, optionally filters it, resets the panel's scroll
 * position and hands the panel a row count plus `SetData`. The panel then calls `SetData` for each
 * visible row index. `SetData` copies that entry's name, description, icons, reward label,
 * claim-button state and progress gauge onto the row's `UIAchievementPrefab`. Rows are read by
 * index from the shared list, so the list must not change between `Init` and the row callbacks.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class DisplayMissionList {
    private AchievementEnums.eViewType currentPage;
    private List<AchievementPresent> achievementList = new List<AchievementPresent>();

    public DisplayMissionList() {
    }

    #region [UICustomDraggablePanel]
    /// <summary>
    /// Called back by the draggable panel with a row item and its index into `achievementList`. The
    /// prefab is re-initialized and then overwritten field by field, so anything not set here keeps
    /// the value from `Init` or from the row's earlier use.
    /// </summary>
    public void SetData(UIListItem item, int index) {
        UIAchievementPrefab prefab = item.Target.GetComponent<UIAchievementPrefab>();
        prefab.Item = item;
        prefab.Init();
        prefab.achievementPresent = achievementList[index];
        prefab.spMission_Type.spriteName = achievementList[index].TimeLimitIconName;
        prefab.lbMission_Description.text = achievementList[index].Description;

        prefab.lbMission_Title.text = achievementList[index].Name;          // 업적이름
        prefab.spMission_Reward.spriteName = achievementList[index].RewardInfo.ItemIcon;

        // The reward item code picks the label style: either the item name from the post table, or
        // the amount with a fixed suffix. Any other label type leaves the label text untouched.
        switch (DataManager.Instance.GetItemShowLabelType(achievementList[index].RewardInfo.ItemCode)) {
            case GlobalEnums.eShowItmeLabelType.eItemName:
                prefab.lbMission_Reward.text = DataManager.Instance.GetItemNameFromPostTable(achievementList[index].RewardInfo.ItemCode);   // 이름
                break;
            case GlobalEnums.eShowItmeLabelType.eItemCount:
                prefab.lbMission_Reward.text = achievementList[index].RewardInfo.Amount.ToString() + "\u0020\u0045\u0041";  // 갯수 + EA
                break;
        }

        #region [업적상태]
        // A received reward greys the gauge, hides its text and the reward icon, and shows the
        // completed label. It replaces the reward text with string 33 of the mission table and
        // turns off the button collider so the row can no longer be clicked.
        if (achievementList[index].State == AchievementEnums.eProceedState.Receipt) {
            prefab.btnMission_Reward.transform.FindChild("lbReady").gameObject.SetActive(false);
            prefab.btnMission_Reward.transform.FindChild("lbComplete").gameObject.SetActive(true);
            prefab.spMission_Reward.gameObject.SetActive(false);
            prefab.lbMission_Reward.text = StringTable.Get(eTextTable.eText_MissionTable, 33);
            prefab.btnMission_Reward.transform.FindChild("spBG_Reward").gameObject.SetActive(false);
            prefab.btnMission_Reward.GetComponent<BoxCollider>().enabled = false;

            // 수치
            prefab.spMission_Progress_Guage.color = Color.grey;
            prefab.lbMission_Progress_Guage.enabled = false;
        }
        else if (achievementList[index].State == AchievementEnums.eProceedState.Progress) {
            // In progress shows the same completed label as a received reward, but keeps the
            // reward icon and a green gauge. The collider stays off because nothing can be claimed
            // yet.
            prefab.spMission_Reward.gameObject.SetActive(true);
            prefab.btnMission_Reward.transform.FindChild("lbReady").gameObject.SetActive(false);
            prefab.btnMission_Reward.transform.FindChild("lbComplete").gameObject.SetActive(true);
            prefab.btnMission_Reward.transform.FindChild("spBG_Reward").gameObject.SetActive(false);
            prefab.btnMission_Reward.GetComponent<BoxCollider>().enabled = false;

            // 수치
            prefab.spMission_Progress_Guage.color = GlobalVar.StatusGreen;
            prefab.lbMission_Progress_Guage.enabled = true;
        }
        else if (achievementList[index].State == AchievementEnums.eProceedState.Complete) {
            prefab.spMission_Reward.gameObject.SetActive(true);
            prefab.btnMission_Reward.transform.FindChild("lbReady").gameObject.SetActive(true);
            prefab.btnMission_Reward.transform.FindChild("lbComplete").gameObject.SetActive(false);    // 완료된 업적
            prefab.btnMission_Reward.transform.FindChild("spBG_Reward").gameObject.SetActive(false);
            prefab.btnMission_Reward.GetComponent<BoxCollider>().enabled = true;         // 보상받기

            // 수치
            prefab.spMission_Progress_Guage.color = GlobalVar.StatusGreen;
            prefab.lbMission_Progress_Guage.enabled = true;
        }
        #endregion

        #region [info]
        // The gauge text is a tab, then `Count`, a separator, then `CheckCount`;
        // `ToString(string.Empty)` uses the default number format.
        StringBuilder sb = new StringBuilder();
        sb.Append("\t");
        sb.Append(achievementList[index].Count.ToString(string.Empty));
        sb.Append("\u0020\u002F\u0020");
        sb.Append(achievementList[index].CheckCount.ToString(string.Empty));
        sb.Append("");
        prefab.lbMission_Progress_Guage.text = sb.ToString();
        // The slider fill is `Count` divided by `CheckCount` as floats; for example, 3 of 10 gives
        // 0.3.
        prefab.slMission_Progress_Guage.value = ((float)achievementList[index].Count / (float)achievementList[index].CheckCount);
        #endregion
    }

    /// <summary>
    /// Shows every achievement of one view type without filtering. The scroll position is reset
    /// first so the new list starts at the top.
    /// </summary>
    public void Show(UICustomDraggablePanel inPanel, AchievementEnums.eViewType inType) {
        currentPage = inType;

        inPanel.relativePositionOnReset = new Vector2(0, 0);
        inPanel.ResetPosition();

        achievementList.Clear();
        achievementList = AchievementManager.Instance.GetAchievementPresent(currentPage, true, true);

        // `Init` receives the count of the new list, so `SetData` indexes stay within range.
        inPanel.Init<UIAchievementPrefab>(achievementList.Count, SetData);
    }
    /// <summary>
    /// Shows only Period-view achievements whose `TimeLimit` equals `inType`. `currentPage` is
    /// forced to Period regardless of the earlier page.
    /// </summary>
    public void Show(UICustomDraggablePanel inPanel, AchievementEnums.eTimeLimit inType) {
        currentPage = AchievementEnums.eViewType.Period;

        inPanel.relativePositionOnReset = new Vector2(0, 0);
        inPanel.ResetPosition();

        achievementList.Clear();
        achievementList = AchievementManager.Instance.GetAchievementPresent(currentPage, true, true);

        // 타입별 분류
        List<AchievementPresent> achievementFiltering = achievementList.FindAll(
            delegate(AchievementPresent Data) {
                // Entries with another time limit are rejected here. For Daily and Weekly, the
                // listed codes are also dropped, so a Daily entry with code 33003 is hidden while
                // one with code 33010 is kept. Other time limits keep every matching entry.
                if (Data.TimeLimit == inType) {
                    switch (inType) {
                        case AchievementEnums.eTimeLimit.Daily:
                            if (Data.Code == 33003) return false; // 매일매일 상자
                            if (Data.Code == 33004) return false; // 무기 배치 성공
                            if (Data.Code == 33005) return false; // 장비 배치 성공
                            if (Data.Code == 33006) return false; // 악세서리 배치 성공
                            if (Data.Code == 33007) return false; // 무기 10회 강화 성공
                            if (Data.Code == 33008) return false; // 장비 10회 강화 성공
                            if (Data.Code == 33009) return false; // 악세서리 10회 강화 성공
                            break;
                        case AchievementEnums.eTimeLimit.Weekly:
                            if (Data.Code == 34003) return false; // 주간 전사			
                            if (Data.Code == 34004) return false; // 주간 창병			
                            if (Data.Code == 34005) return false; // 주간 궁수			
                            if (Data.Code == 34006) return false; // 주간 마법사			
                            if (Data.Code == 34007) return false; // 주간 도적
                            break;
                    }
                    return true;
                }

                return false;
            }
        );

        // The filtered list replaces the stored one, because `SetData` reads rows from
        // `achievementList`.
        achievementList = achievementFiltering;
        inPanel.Init<UIAchievementPrefab>(achievementList.Count, SetData);
    }
    #endregion
}
