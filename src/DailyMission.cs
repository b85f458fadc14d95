/*
 * Builds and draws the daily mission list. Init reads all mission data, keeps entries of type 1,
 * takes each one's state from the current achievement record and orders the rows. Show and
 * RefreshAchievement call Init, then pass the row count and SetData to the draggable panel as the
 * callback that fills a row from listMission by index. So listMission must be rebuilt before the
 * panel is initialised, and SetData depends on its order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyMission : AbMission
{
    /// <summary>
    /// Cleared and refilled by every Init call. GetListMission returns this same list, so callers
    /// see later rebuilds.
    /// </summary>
    List<sMission> listMission = new List<sMission>();
    
    public DailyMission(GameObject root, UIPanel panel, UICustomDraggablePanel draggablePanel, GameObject tab) :
        base(MissionType.eDailyMission, panel, draggablePanel, tab)
    {
        // The panel is switched on at construction; Show later sets it from isStart.
        m_Panel.gameObject.SetActive(true);
    }

    public override List<sMission> GetListMission()
    {
        return listMission;
    }

	// 데이터 폼 설정
	public void SetData(UIListItem item, int index)
	{
		// 해당 아이템 인덱스의 아이템 정보를 확인 - Mission On SET
        sMission mission = listMission[index];

        // 아이템 폼의 컴포넌트에 설정 값 적용
		UIAcievementPrefab component_Mission = item.Target.GetComponent<UIAcievementPrefab>()	;
		component_Mission.Init();
		component_Mission.Item = item;

        component_Mission.lbMission_Content.text = mission.MissionText;
        component_Mission.lbMission_Title.text = mission.MissionName;          

        component_Mission.lbMission_Type.spriteName = mission.MissionTypeName;

        component_Mission.lbMission_Reward.text = mission.RewardItemCount.ToString();
        component_Mission.nAchievecode = mission.code;
        component_Mission.nState = mission.State;

        // 보상 다이아 / 골드 세팅
        switch (mission.RewardItemCode)
        {
            // Reward codes choose the reward icon, and the three 700x codes here share the gold
            // sprite. Any unlisted code sets no sprite here.
            case 7000100:
                component_Mission.Mission_Reward.spriteName = "_DIAMOND";
                break;
            case 7001400:
                component_Mission.Mission_Reward.spriteName = "_GOLD_FREE";
                break;
            case 7001500:
                component_Mission.Mission_Reward.spriteName = "_GOLD_FREE";
                break;
            case 7001600:
                component_Mission.Mission_Reward.spriteName = "_GOLD_FREE";
                break;
            case 6003100:
                component_Mission.Mission_Reward.spriteName = "_ENERGY";
                break;      
        }

        // State 2 greys the row and hides the claim button. Zero or a negative state hides both,
        // and any other positive state shows the button.
        if (mission.State == 2)
        {
            component_Mission.btnMission_Reward.gameObject.SetActive(false);
            component_Mission.FadeBox.SetActive(true);
        }
        else if (component_Mission.nState <= 0)
        {
            component_Mission.btnMission_Reward.SetActive(false);
            component_Mission.FadeBox.SetActive(false);
        }
        else
        {
            component_Mission.btnMission_Reward.SetActive(true);
            component_Mission.FadeBox.SetActive(false);
        }

        // For the progress area, state 0 hides it and state 1 shows it without the clear mark.
        // Every other value, negative included, shows it with a grey score and the clear mark.
        if (mission.State == 0)
        {
            component_Mission.Mission_Progress.SetActive(false);
            component_Mission.Mission_Progress.transform.FindChild("Mission_Clear").gameObject.SetActive(false);    
        }
        else if (mission .State == 1)
        {
            component_Mission.Mission_Progress.SetActive(true);
            component_Mission.Mission_Progress.transform.FindChild("Mission_Clear").gameObject.SetActive(false);    
        }
        else
        {
            component_Mission.Mission_Progress.SetActive(true);
            UILabel lb = component_Mission.Mission_Progress.transform.FindChild("Mission_Score").GetComponent<UILabel>();
            lb.color = Color.gray;
            component_Mission.Mission_Progress.transform.FindChild("Mission_Clear").gameObject.SetActive(true);   
        }
    }

    void Init()
    {
        listMission.Clear();
        MissionData[] data = DataManager.Instance.GetAllMissionData();

        // As a struct, tmpMission is copied on each Insert or Add, so reusing one variable across
        // iterations does not make rows share data.
        sMission tmpMission = new sMission();
         List<sMission> listTmpMission = new List<sMission>();

        foreach (MissionData item in data)
        {

            CAchievementList dataAch = DummyDataManager.Instance.AchievementList.GetCurrentAchieve(item.Type, item.MissionType2);

            // Only entries whose Type is 1 become daily rows; a missing achievement record counts
            // as state 0.
            if (item.Type == 1)
            {
                if (dataAch == null)
                {
                    tmpMission.State = 0;   
                }
                else
                {
                    tmpMission.State = dataAch.check;
                }

                tmpMission.code = item.Code;
                tmpMission.Type = MissionType.eDailyMission;
                tmpMission.MissionName = item.Name;
                tmpMission.MissionType = item.MissionType2;
                tmpMission.MissionCount = item.Param1;
                tmpMission.MissionText = item.Text;
                tmpMission.MissionTypeName = "m_replay";
                tmpMission.RewardItemCode = item.RwdItem1;
                tmpMission.RewardItemCount = item.ItemCount1;

                // With states 0,1,2,1 in data order, the rows end up as 1 (fourth entry), 1
                // (second entry), 0, then 2. State 1 is inserted at the front, which reverses its
                // order. State 2 waits in listTmpMission, and the rest are appended in order.
                if (tmpMission.State == 1)
                {
                    listMission.Insert(0, tmpMission);
                }
                else if (tmpMission.State == 2)
                {
                    listTmpMission.Add(tmpMission);
                }
                else
                {
                    listMission.Add(tmpMission);
                }             
            }                  
        }

        // Appending the held state 2 rows last places them below every other row.
        foreach(sMission item in listTmpMission)
        {
            listMission.Add(item);   
        }
    }
   
    public override void Show( bool isStart )
	{
        m_Panel.gameObject.SetActive( isStart );
		m_Tab.SetActive( true );
		Init();
		// Init runs first so the count matches the rebuilt list.
		m_DraggablePanel.Init<UIAcievementPrefab>( listMission.Count, SetData );	
	}
	
	public override void Hide()
	{
		m_Panel.gameObject.SetActive( false );
	}

    public override void RefreshAchievement()
    {
        Init();
        // Rebuilds the rows without changing panel or tab visibility.
        m_DraggablePanel.Init<UIAcievementPrefab>(listMission.Count, SetData);
    }  
}
