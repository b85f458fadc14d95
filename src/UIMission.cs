/*
 * Runs an achievement screen with four category tabs and binds the widgets of each scroll row by
 * child path. A page change sets CurrentPage and calls Refresh. Refresh reuses a list it has
 * already fetched, or asks AchievementManager for it and then shows it. processedRefreshList
 * records, for each category, whether its list has been fetched. Claiming a reward marks the
 * current category stale so the next Refresh fetches it again. SetNewIcon turns on the badge of
 * every category that AchievementManager reports as complete.
 */
using System;
using System.Collections.Generic;
using System.Collections;


using UnityEngine;

// 업적 UIScrollItemBase를 상속해야한다
public class UIAcievementPrefab : UIScrollItemBase
{
	#region Mission variable values.

	// 미 완성 Lock
	[HideInInspector]
	public GameObject	Mission_Progress;

	[HideInInspector]
	public GameObject	FadeBox;

	// 내용
	[HideInInspector]
	public UILabel		lbMission_Content;

		// 내용
	[HideInInspector]
	public UILabel		lbMission_Title;
	
	// 타입
	[HideInInspector]
	public UISprite		lbMission_Type;

	// 보상 개수
	[HideInInspector]
	public UILabel		lbMission_Reward;

	// 보상 아이템
	[HideInInspector]
	public UISprite		Mission_Reward;

	// 버튼 이미지
	[HideInInspector]
	public GameObject	btnMission_Reward;

	[HideInInspector]
	public int			nAchievecode;
	
	[HideInInspector]
	public int			nState;

	#endregion //Mission variable values.



	/// <summary>
	/// Must run before any field below is read. Each child is found by a fixed path, and Unity's
	/// Find returns null for a missing child, so the .gameObject or GetComponent that follows then
	/// throws. It also resets the code to -1 and the state to 0.
	/// </summary>
	public void Init() {
		//스케일값 강제 기본화
		this.Item.Target.transform.localScale = Vector3.one;

		Mission_Progress = this.Item.Target.transform.FindChild( "lock" ).gameObject;

		FadeBox = this.Item.Target.transform.FindChild( "Fadebox" ).gameObject;

		//Prefab text settings
		lbMission_Content			= this.Item.Target.transform.FindChild( "MenMBG/Label" ).FindChild( "Text" ).GetComponent<UILabel>();		//미션 내용
		lbMission_Title				= this.Item.Target.transform.FindChild( "MenGBG/Label" ).FindChild( "Text" ).GetComponent<UILabel>();		//미션 제목
		lbMission_Type				= this.Item.Target.transform.FindChild( "MenTBG/Label" ).FindChild( "Type_Text" ).GetComponent<UISprite>();//미션 타입 이미지
		lbMission_Reward			= this.Item.Target.transform.FindChild( "RewardGroup/Label" ).FindChild( "Text" ).GetComponent<UILabel>();		//미션 보상 수량
		
		Mission_Reward				= this.Item.Target.transform.FindChild( "RewardGroup/Label" ).FindChild( "Type_Text" ).GetComponent<UISprite>();		//미션 보상 아이템

		btnMission_Reward			= this.Item.Target.transform.FindChild( "RewardButton" ).gameObject;									//보상받기 버튼

		nAchievecode				= -1;																					//미션 코드
		nState						= 0;
	}
}







public class UIMission : MonoBehaviour
{
    /// <summary>
    /// Starts at the enum's default value. Show opens the Battle tab for any value that is not one
    /// of the four it checks.
    /// </summary>
    private AchievementEnums.eViewType currentPage;
    
    public AchievementEnums.eViewType CurrentPage
    {
		get{	return this.currentPage;		}
		set{	this.currentPage = value;		}
    }



	public UICustomDraggablePanel panel;

	public GameObject BattleTab;
	public GameObject GrowthTab;
	public GameObject EquipTab;
	public GameObject SocialTab;

	public GameObject battleNewIcon;
	public GameObject growthNewIcon;
	public GameObject equipNewIcon;
	public GameObject socialNewIcon;





    #region ####################################
    /// <summary>
    /// Holds true once a category's list has been fetched and false once a reward claim marks it
    /// stale. A missing key also means it has not been fetched.
    /// </summary>
    private SortedList<AchievementEnums.eViewType, bool> processedRefreshList;
    #endregion



    #region Mission class values.

	// 데일리, 위클리 미션 클래스
	private DisplayMissionList		display			= new DisplayMissionList();

	#endregion //Mission class values.
	


	/// <summary>
	/// Refreshes without a display target, so when the data is ready, Show clicks the current
	/// page's tab.
	/// </summary>
	public void SetPage(AchievementEnums.eViewType inType) {
        CurrentPage = inType;
        Refresh(this.panel, this.CurrentPage);
    }
	
    /// <summary>
    /// Chooses the page by a substring of the sender's name, tested in order, so a name containing
    /// both "Battle" and "Grow" counts as Battle. A name that matches none keeps the current page.
    /// </summary>
    public void ShowPage(MessageArg _arg)
	{
        if (_arg.gameObject.name.Contains("Battle"))
		{
            CurrentPage = AchievementEnums.eViewType.Battle;
		} 
		else if (_arg.gameObject.name.Contains("Grow"))
		{
            CurrentPage = AchievementEnums.eViewType.Growth;
		}
        else if (_arg.gameObject.name.Contains("Equip"))
		{
            CurrentPage = AchievementEnums.eViewType.Equipment;
		}
		else if (_arg.gameObject.name.Contains("Affec"))
		{
            CurrentPage = AchievementEnums.eViewType.Social;
		}
		
        Refresh(this.panel, this.CurrentPage, this.display);
    }



	private void LoadInitializer()
	{
		// Runs from Start, after Awake has created the cache. Badges are set before Show clicks
		// the current tab.
		IIndicator indicator = (IndicatorManager.StartIndicatorLifeTime(0.25F));
        SetNewIcon();
		this.Show ();
	}

	
    

    /// <summary>
    /// Creates the cache before Start, because every Refresh reads it.
    /// </summary>
    private void Awake() {
        processedRefreshList = new SortedList<AchievementEnums.eViewType, bool>();
        processedRefreshList.Clear();
    }

    // Use this for initialization
	void Start () {
        LoadInitializer();
	}

	private void Show() {
        // DontRequireReceiver keeps SendMessage from logging an error when the tab has no OnClick
        // handler.
        if (CurrentPage == AchievementEnums.eViewType.Battle) 			{			this.BattleTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);			}
		else if (CurrentPage == AchievementEnums.eViewType.Growth)		{			this.GrowthTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);			}
		else if (CurrentPage == AchievementEnums.eViewType.Equipment)	{			this.EquipTab.SendMessage("OnClick",  null, SendMessageOptions.DontRequireReceiver);			}
		else if (CurrentPage == AchievementEnums.eViewType.Social)		{			this.SocialTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);			}
		else															{			this.BattleTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);			}
	}



	/// <summary>
	/// 보상받기시 이쪽으로 포워딩 된다.
	/// </summary>
	/// <param name="_arg"></param>
	private void receiveReward(MessageArg _arg) {

		// Goes from the clicked button to its parent row and stops if that row has no prefab
		// component.
		UIAchievementPrefab prefab = _arg.gameObject.transform.parent.GetComponent<UIAchievementPrefab>();
		if(prefab == null) {
			return;
		}

		// Stops before any request when no progress record exists for the row's code.
		AchievementProceed proceed = AchievementManager.Instance.GetAchievementProceed(prefab.achievementPresent.SteppedCode);
		if(proceed == null) {
			return;
		}



		AchievementManager.Instance.RequestAchievementReward(prefab.achievementPresent.SteppedCode, (res) =>		{
            // Runs whether or not res is null. It marks the current page stale so the Refresh
            // below fetches it again instead of reusing it.
            if(this.processedRefreshList.ContainsKey(this.CurrentPage)) {		this.processedRefreshList[this.CurrentPage] = false;	    }
            this.Refresh (this.panel, this.CurrentPage);

			if(res != null) {
				GameCenterController.Instance.SubmitScoreItem(res.itemCode, res.amount);
				bool success = GameCenterController.Instance.UnlockAchievement(proceed.Code, (int)proceed.Step, prefab.achievementPresent.isFinalReceipted);
			}
		});
	}

	/// <summary>
	/// 선택된 타입의 목록을 갱신한다.
	/// </summary>
	/// <param name="inType"></param>
    private void Refresh(UICustomDraggablePanel inPanel, AchievementEnums.eViewType inType, DisplayMissionList target = null) {
        // On a cached category no request is made, and the list and badges are redrawn at once.
        if (this.processedRefreshList.ContainsKey(inType)) {
            if (this.processedRefreshList[inType] == true) {
                if (target == null) {			this.Show();															}
                else 				{			target.Show(inPanel, inType);											}
                this.SetNewIcon();
                return;
            }
        }

        
        AchievementManager.Instance.RequestAchievementProceedList(inType, () => {
            if (target == null) {			this.Show();															}
            else 				{			target.Show(inPanel, inType);											}
            this.SetNewIcon();
            // The category is marked fetched only when the response arrives. Add is used only for
            // a new key, because SortedList.Add throws on a duplicate.
            if (!processedRefreshList.ContainsKey(inType))		{		processedRefreshList.Add(inType, true);			}
            else												{		processedRefreshList[inType] = true;			}
		});
	}

    /// <summary>
    /// 루트 UI's is root newIcon
    /// </summary>
    private void SetNewIcon() {
        // Turns all four badges off first, then turns on those listed, so a category that is no
        // longer complete loses its badge. A type listed twice does no harm.
        var completedTypes = AchievementManager.Instance.GetCompleteViewTypes();
        this.battleNewIcon.SetActive(false);
        this.growthNewIcon.SetActive(false);
        this.equipNewIcon.SetActive(false);
        this.socialNewIcon.SetActive(false);
        for (int i = 0; i < completedTypes.Count; ++i) {
            switch (completedTypes[i]) {
                case AchievementEnums.eViewType.Battle: this.battleNewIcon.SetActive(true); break;
                case AchievementEnums.eViewType.Growth: this.growthNewIcon.SetActive(true); break;
                case AchievementEnums.eViewType.Equipment: this.equipNewIcon.SetActive(true); break;
                case AchievementEnums.eViewType.Social: this.socialNewIcon.SetActive(true); break;
            }
        }
    }
}
