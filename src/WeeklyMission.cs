/*
 * Builds the weekly mission list from the mission table and fills the scroll rows from it. Init
 * keeps only entries of Type 2, reads each one's state from the current achievement record, and
 * orders state 1 first, then the rest, with state 2 last. Show and RefreshAchievement both rebuild
 * the list before starting the draggable panel with its count and SetData. The panel then calls
 * SetData for each row index.
 */
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// 주간 미션 데이터를 가지고 있는 클래스.
/// </summary>
public class WeeklyMission : AbMission
{
#region Mission List.


	#region Weekly list.
	
	// 주간 미션 리스트.
    private System.Collections.Generic.List<AbMission.sMission> listMission = new System.Collections.Generic.List<AbMission.sMission>();


	#endregion //Weekly list.

#endregion //Mission List.


#region override class.

	/// <summary>
	/// The panel is switched on at construction, before any Show.
	/// </summary>
	public WeeklyMission(GameObject root, UIPanel panel, UICustomDraggablePanel draggablePanel, GameObject tab)
		: base(MissionType.eWeeklyMission, panel, draggablePanel, root)
	{
		// panel을 꼭 켜줘야 한다.
		m_Panel.gameObject.SetActive(true);
	}

	public override System.Collections.Generic.List<sMission> GetListMission()
	{
        return listMission;
	}
	
	/// <summary>
	/// 주간 미션 세팅
	/// </summary>
	/// <param name="item">아이템 정보</param>
	/// <param name="index">인덱스</param>
    public void SetData(UIListItem item, int index) {
		
		// The index comes from the draggable panel and must fall below the count that was passed
		// with the last Init.
		sMission mission = listMission[index];

		UIAcievementPrefab prefab = item.Target.GetComponent<UIAcievementPrefab>();

        prefab.Init(); // 스케일 초기화
        prefab.Item = item;
        prefab.lbMission_Content.text = mission.MissionText;
        prefab.lbMission_Title.text = mission.MissionName;
        prefab.lbMission_Type.spriteName = mission.MissionTypeName;
        prefab.lbMission_Reward.text = mission.RewardItemCount.ToString();
        prefab.nAchievecode = mission.code;
        prefab.nState = mission.State;

        // State 2 hides the button and shows the fade box. A state of 0 or below hides both. Any
        // other state, such as 1, shows only the button.
        if (prefab.nState == 2) {		        prefab.btnMission_Reward.SetActive(false);		        prefab.FadeBox.SetActive(true);			} 
        else if (prefab.nState <= 0) {			prefab.btnMission_Reward.SetActive(false);		        prefab.FadeBox.SetActive(false);		} 
        else {														            prefab.btnMission_Reward.SetActive(true);			    prefab.FadeBox.SetActive(false);		}
		
		// Chooses the reward sprite by item code. A code not listed keeps whatever sprite name the
		// row already had.
		switch(mission.RewardItemCode) {
            case 7000100:
                                                     prefab.Mission_Reward.spriteName = "golden_key";      break;
            case 7001400:
                                                     prefab.Mission_Reward.spriteName = "I_18";            break;
            case 7001500:
                                                     prefab.Mission_Reward.spriteName = "bookshelf";       break;
            case 7001600:
                                                     prefab.Mission_Reward.spriteName = "small_nugget";    break;
            case 6003100:
                                                     prefab.Mission_Reward.spriteName = "Quest_item_4";    break;
		}

		// State 0 hides the lock and stamp. State 1 shows the lock with a white label and no
		// stamp. Any other state, including a negative one, shows the lock with a gray label and
		// the stamp.
		if(mission.State == 0) {
			prefab.Mission_Progress.SetActive(false);
			
			GameObject seal_effect_box = prefab.Mission_Progress.transform.FindChild("stamp_Img").gameObject;
			seal_effect_box.SetActive(false);
		}
		else if(mission.State == 1) {
			// 보상받기전
			prefab.Mission_Progress.SetActive(true);
			
			GameObject seal_effect_box = prefab.Mission_Progress.transform.FindChild("stamp_Img").gameObject;
			seal_effect_box.SetActive(false);
			
			UILabel LabelMission_Rank;
			LabelMission_Rank = prefab.Mission_Progress.transform.FindChild("Label").GetComponent<UILabel>();
			LabelMission_Rank.color = new Color32( 255, 255, 255, 255 );
		} else {
			// 보상받기 완료
			UILabel LabelMission_Rank;
			
			prefab.Mission_Progress.SetActive(true);
			LabelMission_Rank = prefab.Mission_Progress.transform.FindChild("Label").GetComponent<UILabel>();
			LabelMission_Rank.color = Color.gray;
			
			GameObject seal_effect_box = prefab.Mission_Progress.transform.FindChild("stamp_Img").gameObject;
			seal_effect_box.SetActive(true);
		}
	}

	// private
	void Init() {
		this.listMission.Clear();
		MissionData[] arrayMissionData = DataManager.Instance.GetAllMissionData();
		
		sMission temp;
		temp = new sMission();
				
		//미션완료리스트
		List<sMission> listSucessMission = new List<sMission>();
				
		// Only entries of Type 2 are kept. An entry with no current achievement record gets state
		// 0.
		foreach (MissionData item in arrayMissionData) {
			if (item.Type == 2) {
				CAchievementList achievementListObject = DummyDataManager.Instance.AchievementList.GetCurrentAchieve(item.Type, item.MissionType2);
				if (achievementListObject != null) {
					temp.State = achievementListObject.check;
				} else {
					temp.State = 0;
				}
				temp.code = item.Code;
				temp.Type = MissionType.eWeeklyMission;
                temp.MissionName = item.Name;
				temp.MissionType = item.MissionType2;
				temp.MissionCount = item.Param1;
				temp.MissionText = item.Text;
				temp.MissionTypeName = "quest_txt";
				temp.RewardItemCode = item.RwdItem1;
				temp.RewardItemCount = item.ItemCount1;
				// 미션 완료 기능 추가
				if(temp.State == 1) {
					listMission.Insert(0, temp);
				} else if(temp.State == 2) {
					listSucessMission.Add(temp);
				} else {
					listMission.Add(temp);
				}
			}
		}

		// Completed missions are appended last, in table order.
		foreach(sMission listScert in listSucessMission) {
            listMission.Add(listScert);
		}
	}
	
	public override void Show( bool isStart ) {
		// 나타난다.
		m_Panel.gameObject.SetActive(isStart);
		m_Tab.SetActive(true);

		// 일단 미션 초기화를 하자.
		Init();

		// 드레그 페널을 초기화 하고,
		m_DraggablePanel.Init<UIAcievementPrefab>(listMission.Count, SetData);
	}
	
	public override void Hide() {
		// 안보인다.
		m_Panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// 갱신 : 교체 되었을 때만 항상 갱신된다.
	/// </summary>
	public override void RefreshAchievement() {
		// Rebuilds the list and resets the panel in the same order as Show, but does not touch
		// panel or tab visibility.
		Init();
		m_DraggablePanel.Init<UIAcievementPrefab>(listMission.Count, SetData);
	}

#endregion //override class.
}
