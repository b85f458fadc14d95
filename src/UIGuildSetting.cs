/*
 * Drives a guild screen's tab bar and action buttons, switching between the info/search panel and
 * the management panel that UIManager holds. Start finds the child objects and simulates a click
 * on the info tab. ShowPage picks a page by the name of the object in its argument, hides the
 * previous page's panel through DeleteAnotherTab, then records the new page in currentTab.
 * SetMyGuildInfoMode and SetOtherGuildInfoMode choose which guild is shown, then
 * SetDependentButton shows only the tabs and buttons that fit that mode and the player's member
 * grade.
 */
using UnityEngine;

public class UIGuildSetting : MonoBehaviour {
	public enum GuildTab {
		e_First,
		e_Info,
		e_Mission,
		e_Shop,
		e_Management,
		e_Search
	};
	
	/// <summary>
	/// Page whose panel is currently open; DeleteAnotherTab reads it to know what to hide, so every
	/// switch must update it.
	/// </summary>
	GuildTab currentTab;
	GameObject infoTab;
	GameObject missionTab;
	GameObject shopTab;
	GameObject managementTab;	
	GameObject SearchButton;
	GameObject GuildWarButton;
	GameObject GoAdventureButton;
	GameObject GuildSearchTab;
	
	bool bIsMyGuildInfoMode = false;
	
	/// <summary>
	/// Stays -1 until SetOtherGuildInfoMode sets it; ShowPage passes it to UpdateOtherGuildInfo.
	/// </summary>
	int OtherGuildID = -1;

	// Use this for initialization
	void Start () {		
		InitObject();
	}	
	
	/// <summary>
	/// Hides both shared panels so they do not stay visible after this screen is gone, and returns
	/// early if UIManager's instance no longer exists.
	/// </summary>
	void OnDestroy()
	{
		if(UIManager.Instance == null)
		{
			return;
		}
		
		if(UIManager.Instance.Guild_Info != null)
		{
			UIManager.Instance.Guild_Info.Show(false);
		}
		
		if(UIManager.Instance.Guild_Management != null)
		{
			UIManager.Instance.Guild_Management.Show(false);
		}
	}
	
	private void InitObject()
	{
        infoTab = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "TapGroup/Tab_Info");
        missionTab = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "TapGroup/Tab_Mission");
        shopTab = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "TapGroup/Tab_Shop");
        managementTab = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "TapGroup/Tab_Management");
        GuildWarButton = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "BtnGroup/OnGuildBattle");
        GoAdventureButton = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "BtnGroup/OnStoryMode");
        GuildSearchTab = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "TapGroup/Tab_Search");
		
		// The click sound is switched off around the simulated click, so opening the screen makes
		// no sound.
		UIPlaySound infoTabSound = infoTab.GetComponent<UIPlaySound>();	
		if(infoTabSound != null)
		infoTab.GetComponent<UIPlaySound>().enabled = false;
		// currentTab is still e_First here, so if this click reaches ShowPage, it passes the info
		// guard and DeleteAnotherTab hides nothing.
		infoTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		if(infoTabSound != null)
		infoTab.GetComponent<UIPlaySound>().enabled = true;
		
		currentTab = GuildTab.e_Info;
	}
	
	public void SetDependentButton(bool bAutoJoinFlag = false)
	{
		// A null missionTab means InitObject has not run yet, because this method can be called
		// before Start.
		if(missionTab == null)
		{
			InitObject();
		}
		
		// The flag can only switch own-guild mode on. Passing false keeps whatever mode was
		// already set.
		if(bAutoJoinFlag == true)
		{
			bIsMyGuildInfoMode = true;
		}
		
		if(bIsMyGuildInfoMode == false)
		{
			missionTab.SetActive(false);
			shopTab.SetActive(false);
			managementTab.SetActive(false);
			
			GuildWarButton.SetActive(false);
			GoAdventureButton.SetActive(false);	

			// The search tab is about to be hidden, so an open search page is swapped back to info
			// first, while currentTab still says e_Search.
			if(currentTab == GuildTab.e_Search)
			{
				infoTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				currentTab = GuildTab.e_Info;
			}	
			GuildSearchTab.SetActive(false);
		}
		else
		{
			missionTab.SetActive(true);
			GuildSearchTab.SetActive(true);
			GuildWarButton.SetActive(true);
			GoAdventureButton.SetActive(true);
			
			// A chairman gets shop and management, a vice chairman gets management only, and a
			// member gets neither. Any other grade leaves both tabs as they were.
			switch(GameClient.MyGuildManager.MyMemberGrade)
			{
			case Guild.GuildMemberClass.CHAIRMAN:
				shopTab.SetActive(true);
				managementTab.SetActive(true);
				break;
			case Guild.GuildMemberClass.VICE_CHAIRMAN:
				shopTab.SetActive(false);
				managementTab.SetActive(true);
				break;
			case Guild.GuildMemberClass.MEMBER:
				shopTab.SetActive(false);
				managementTab.SetActive(false);
				break;
			}
			
			// 퀘스트가 완료 안되었을때만 튜토리얼 시작
			if(TutorialManager.Instance.IsCompleteTutorial(200011) == false)
			{
				TutorialManager.Instance.StartGuildBattleTutorial();
			}
		}
	}
	
	public void SetMyGuildInfoMode()
	{
		bIsMyGuildInfoMode = true;
		// -1 marks that no other guild is being visited.
		InGameData.VisitGuildID = -1;
		
		SetDependentButton(false);
	}
	
	public void SetOtherGuildInfoMode(int inOtherGuildID)
	{
		bIsMyGuildInfoMode = false;
		OtherGuildID = inOtherGuildID;
		InGameData.VisitGuildID = inOtherGuildID;
		
		SetDependentButton(false);
	}
	
	void ShowPage(MessageArg _arg)
	{
		if("Tab_Info" == _arg.gameObject.name)
		{
			if(currentTab == GuildTab.e_Info)
				return;		
	
			DeleteAnotherTab();
			UIManager.Instance.Guild_Info.Show(true);
			// Info and search share this viewer. After Init, only the member or search sub-tab is
			// left active.
			UIGuildInfoViewer viewer = UIManager.Instance.Guild_Info.obj.GetComponent<UIGuildInfoViewer>();
			viewer.Init();
			viewer.MemberTab.SetActive(true);
			viewer.SearchTab.SetActive(false);
		
			if(bIsMyGuildInfoMode == true)
				viewer.UpdateMyGuildInfo(GuildTab.e_Info);
			else
				viewer.UpdateOtherGuildInfo(OtherGuildID);
			
			currentTab = GuildTab.e_Info;
		}
		else if("Tab_Mission" == _arg.gameObject.name)
		{
			if(currentTab == GuildTab.e_Mission)
				return;

			DeleteAnotherTab();
			currentTab = GuildTab.e_Mission;
		}
		else if("Tab_Shop" == _arg.gameObject.name)
		{
			if(currentTab == GuildTab.e_Shop)
				return;
		
			DeleteAnotherTab();
			currentTab = GuildTab.e_Shop;
		}
		else if("Tab_Management" == _arg.gameObject.name)
		{
			if(currentTab == GuildTab.e_Management)
				return;
			
			DeleteAnotherTab();
			// Management hides the war and adventure buttons, and search shows them again. The
			// info branch leaves them as they were last set.
			GuildWarButton.SetActive(false);
			GoAdventureButton.SetActive(false);
			UIManager.Instance.Guild_Management.Show(true);
			currentTab = GuildTab.e_Management;
		}
		else if("Tab_Search" == _arg.gameObject.name)
		{
			if(currentTab == GuildTab.e_Search)
				return;
			
			DeleteAnotherTab();
			GuildWarButton.SetActive(true);
			GoAdventureButton.SetActive(true);
			UIManager.Instance.Guild_Info.Show(true);
			
			UIGuildInfoViewer viewer = UIManager.Instance.Guild_Info.obj.GetComponent<UIGuildInfoViewer>();
			viewer.Init();
			viewer.MemberTab.SetActive(false);
			viewer.SearchTab.SetActive(true);
			
			viewer.UpdateMyGuildInfo(GuildTab.e_Search);
			currentTab = GuildTab.e_Search;
		}
	}
	
	/// <summary>
	/// Info and search both close Guild_Info. Mission, shop and e_First have no panel to hide.
	/// </summary>
	private void DeleteAnotherTab()
	{
		switch(currentTab)
		{
		case GuildTab.e_Info:
			UIManager.Instance.Guild_Info.Show(false);
			break;
		case GuildTab.e_Mission:
			break;
		case GuildTab.e_Shop:
			break;
		case GuildTab.e_Management:
			UIManager.Instance.Guild_Management.Show(false);
			break;
		case GuildTab.e_Search:
			UIManager.Instance.Guild_Info.Show(false);
			break;
		}
	}
	
	private void DownGuildWarButton()
	{
		// The game mode is set before the guild war search stage is pushed.
		GlobalVar.GameMode = EGameMode.E_GM_GUILD_WAR;
		GameClient.Instance.PushStage(UIStats.e_UIGUILDWAR_SERACH);		
	}
	
	private void DownAdventureButton()
	{
		// The current stage is saved as PrevStage before the stage map is pushed over it.
		GameClient.Instance.PrevStage = GameClient.Instance.CurrentStage;
		GameClient.Instance.PushStage(UIStats.e_STAGEMAP);
		
		GlobalVar.GameMode = EGameMode.E_GM_STORY;
		
		UITopBar.Instance.ChangeStaminaUI(0);
	}
}
