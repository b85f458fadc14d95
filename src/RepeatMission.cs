/*
 * Builds and displays the scrolling list of repeat missions. Init scans every mission data row
 * with Type 3, decides each row's state from the player's current achievement progress, and orders
 * the result so claimable missions come first and received ones last. Show and RefreshAchievement
 * rebuild that list and hand its count plus SetData to the draggable panel, which calls SetData
 * per row to fill a UIAcievementPrefab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class RepeatMission : AbMission
{
    /// <summary>
    /// Rebuilt by every Init; SetData indexes into it, so the panel must be reinitialized whenever
    /// it changes.
    /// </summary>
    List<AbMission.sMission> listMission = new List<sMission>();

    

    public RepeatMission(GameObject root,UIPanel panel,UICustomDraggablePanel draggablePanel,GameObject tab) : base(MissionType.eWeeklyMission, panel, draggablePanel, root)
    {
        m_Panel.gameObject.SetActive(true);
        
    }

    public override List<sMission> GetListMission()
    {
        return listMission;
    }

    public void SetData(UIListItem item, int index)
    {
        // index comes from the draggable panel and must be below the listMission.Count passed to
        // its Init.
        sMission mission = (sMission)listMission[index];
        UIAcievementPrefab acievementPrefab = item.Target.GetComponent<UIAcievementPrefab>();

        acievementPrefab.Init();
        acievementPrefab.Item = item;
        acievementPrefab.lbMission_Content.text = mission.MissionText;
        acievementPrefab.lbMission_Title.text = mission.MissionName;
        acievementPrefab.lbMission_Type.spriteName = mission.MissionTypeName;
        acievementPrefab.lbMission_Reward.text = mission.RewardItemCount.ToString();
        acievementPrefab.nAchievecode = mission.code;
        acievementPrefab.nState = mission.State;

        // Renames the row whose local y is exactly 0 to a fixed object name.
        if (item.Target.transform.localPosition.y == 0)
        {
            acievementPrefab.name = "First_RepeatMission";
        }
        //0이면 진행중 1이면 보상 수령 가능 2면 수령이 끝난
        if (acievementPrefab.nState == 2)
        {
            // Any state above 0 other than 2 shows the reward button; negative states are handled
            // like 0.
            acievementPrefab.btnMission_Reward.SetActive(false);
            acievementPrefab.FadeBox.SetActive(true);
        }
        else if(acievementPrefab.nState <= 0)
        {
            acievementPrefab.btnMission_Reward.SetActive(false);
            acievementPrefab.FadeBox.SetActive(false);
        }
        else
        {
            acievementPrefab.btnMission_Reward.SetActive(true);
            acievementPrefab.FadeBox.SetActive(false);
        }
        // Picks the reward icon sprite by reward item code; codes not listed leave the sprite
        // unchanged.
        switch (mission.RewardItemCode)
        {
            case 7000100:
                acievementPrefab.Mission_Reward.spriteName = "hunt_Mission_Money"; break;
            case 7001400:
                acievementPrefab.Mission_Reward.spriteName = "t_star"; break;
            case 7001500:
                acievementPrefab.Mission_Reward.spriteName = "gem_blue"; break;
            case 7001600:
                acievementPrefab.Mission_Reward.spriteName = "t_mileage"; break;
            case 6003100:
                acievementPrefab.Mission_Reward.spriteName = "item_boss_key"; break;
        }
        // Unlike the button logic above, this block treats every state other than 0 and 1 as
        // received, graying the count and showing the AlreadyGotMission child.
        if(mission.State == 0)
        {
            acievementPrefab.Mission_Progress.SetActive(false);
            acievementPrefab.Mission_Progress.transform.FindChild("AlreadyGotMission").gameObject.SetActive(false);
        }
        else if(mission.State == 1)
        {
            acievementPrefab.Mission_Progress.SetActive(true);
            acievementPrefab.Mission_Progress.transform.FindChild("AlreadyGotMission").gameObject.SetActive(false);
        }
        else
        {
            acievementPrefab.Mission_Progress.SetActive(true);
            UILabel missioncount = acievementPrefab.Mission_Progress.transform.FindChild("MissionCount").GetComponent<UILabel>();
            missioncount.color = Color.gray; //회색색으로
            acievementPrefab.Mission_Progress.transform.FindChild("AlreadyGotMission").gameObject.SetActive(true);
        }
    }

    void Init()
    {
        // Cleared first so repeated Show or RefreshAchievement calls do not append duplicates.
        listMission.Clear();
        MissionData[] MData = DataManager.Instance.GetAllMissionData();
        AbMission.sMission temp = new sMission();
        List<AbMission.sMission> ClearedMissionList = new List<sMission>();

        foreach (MissionData mData in MData)
        {
            if(mData.Type != 3){ continue; }
            // Progress is looked up per group (Type, MissionType2), giving the one achievement the
            // player is currently on in that chain.
            CAchievementList achieveData = DummyDataManager.Instance.AchievementList.GetCurrentAchieve(mData.Type, mData.MissionType2);

            if (achieveData == null)
            { 
                // With no progress for the group, only the first row of a chain (PreCode 0) is
                // shown, as in progress; later rows are skipped.
                if (mData.PreCode != 0)
                {
                    continue;
                }
                else
                {
                    temp.State = 0;
                }
            }
            else if(mData.MissionType2 == 40)
            {
                // Rows with MissionType2 40 take their state from their own code instead of from
                // their position in the chain; no progress record means state 0.
                var achieveData2 = DummyDataManager.Instance.AchievementList.GetCurrentAchieveByCode(mData.Code);
                if (achieveData2 == null)
                    temp.State = 0;
                else
                    temp.State = achieveData2.check;
            }
            else if(mData.Code < achieveData.code)
            {
                // Example: if the group's current code is 5002, row 5001 is already passed and
                // gets state 2, row 5002 uses the check value, and row 5003 reaches the continue
                // below and is hidden.
                temp.State = 2;
            }
            else if(mData.Code == achieveData.code)
            {
                temp.State = achieveData.check;
            }
            else
            {
                continue;
            }
            temp.code = mData.Code;
            temp.Type = MissionType.eRepeatMission;
            temp.MissionName = mData.Name;
            temp.MissionType = mData.MissionType2;
            temp.MissionCount = mData.Param1;
            temp.MissionText = mData.Text;
            temp.MissionTypeName = "hunt_Mission_Repeating_violet";
            temp.RewardItemCode = mData.RwdItem1;
            temp.RewardItemCount = mData.ItemCount1;

           // 받을 수 있는 미션 상위로 끌어 올림.
            if (temp.State == 1)
                listMission.Insert(0,temp);

            // 완료한 미션은 따로 모아줌.
            else if(temp.State == 2)
                ClearedMissionList.Add(temp);
            
            else
                listMission.Add(temp);
        }
        // 이제 존재하는 진행중인 미션(받을수 있는 미션 포함)이랑 완료한 미션들을 합체
        foreach (var v in ClearedMissionList)
        {
            // Cleared missions are appended last; claimable ones were each inserted at index 0, so
            // they sit at the top in reverse of table order, with in-progress ones between.
            listMission.Add(v);
        }

    }

    public override void Show(bool isStart)
    {
        m_Panel.gameObject.SetActive(isStart);
        // The tab object is activated even when isStart is false.
        m_Tab.SetActive(true);

        // Rebuilds the list before the panel init so the count passed matches listMission.
        Init();
        m_DraggablePanel.Init<UIAcievementPrefab>(listMission.Count, SetData);
    }

    public override void Hide()
    {
        m_Panel.gameObject.SetActive(false);
    }

    public override void RefreshAchievement()
    {
        Init();
        m_DraggablePanel.Init<UIAcievementPrefab>(listMission.Count, SetData);
    }
}
