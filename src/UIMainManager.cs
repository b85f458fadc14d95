/*
 * Runs the out-of-game main menu scene. Awake registers the component as the static Instance,
 * removes layer 0 from the main and shop UI cameras, and spawns the utility and dialog prefabs.
 * Start, a coroutine, puts layer 0 back, lays out the scene, loads the top-bar and popup scenes
 * additively, then replays whatever menu InGameData.eResultButton asks for. Three UI roots (main,
 * shop, loading) are switched by parking the unused ones at vecOutWnd and enabling one UICamera,
 * tracked in currentCamera. Story play goes from the world map to one of five local maps, whose
 * stage buttons unlock from the user's progressing chapter and stage. Game modes are chosen by
 * matching the sending GameObject's name, and most map methods need InitWorldMap to have cached
 * their objects first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using StaticHolders;

/// <summary>
/// Awake overwrites the static Instance on every load, so the newest component is the one other
/// code reaches.
/// </summary>
public class UIMainManager : MonoBehaviour 
{
	/// <summary>
	/// Values 0 to 4 are stored in Storyidx by ShowLocalMap and compared as ints in OnMapSelect;
	/// each value goes with the InGameData.currentChapter of the same number.
	/// </summary>
	public enum estoryidx
	{
		E_STORY_NORTHLAND=0,
		E_STORY_EASTLAND,
		E_STORY_ICELAND,
		E_STORY_FALAMELAND,
		E_STORY_SKYLAND
	};
	
	#region instance
	/// <summary>
	/// Set in Awake, before any Start runs. Other components, and CurrentLocalMapidx here, reach
	/// this manager through it.
	/// </summary>
	[HideInInspector] public static UIMainManager	Instance;
	/// <summary>
	/// Assigned in Start. Code can poll these to learn whether the additive top-bar and popup
	/// scenes have finished loading.
	/// </summary>
	[HideInInspector] public AsyncOperation syncTopUi;
	[HideInInspector] public AsyncOperation syncPopupUi;
	/// <summary>
	/// Written only by ChangeSceneCamera, so it names the root last switched in, not one that was
	/// moved by other means.
	/// </summary>
	[HideInInspector] public ESceneState CurrentScene;
		
	#endregion
	
	#region Instance GameObject
	public GameObject	UiMain;
	public GameObject	UiShop;
	public GameObject	UiLoading;
	public GameObject	UiMainPanel;
	
	public GameObject	PVPbtn;
	public GameObject	ArcadeBtn;
	public GameObject	StoryBtn;	
	
	public GameObject	Rank_Popup;
	public GameObject	Ready_Popup;
	public GameObject	Helper_Popup;
	public GameObject	Achieve_Popup;
	public GameObject	Chat;
	/// <summary>
	/// Copied from UITopManager's FadeOut in Start, so it stays null until the top-bar scene has
	/// loaded.
	/// </summary>
	[HideInInspector] public TweenAlpha		MainFadeOut;
	
	/// <summary>
	/// Hidden by InitScene and shown with tweens by QuestIconBlink; the three quest objects always
	/// change together.
	/// </summary>
	public GameObject	QuestFrontLight;
	public GameObject	QuestBackLight;
	public GameObject	QuestIcon;
	
	private GameObject		Initializer;	
	private GameObject		InGameUI;	
	private GameObject		Utility;
	private GameObject		Dialog;
	private GameObject		uiTop;
	private GameObject		uiShop;
	private GameObject		uiShopManager;	
	/// <summary>
	/// Plain Camera components of the main and shop roots. They are used to take layer 0 out of the
	/// culling mask in Awake and put it back in Start.
	/// </summary>
	private Camera UIMainCamera;
	private Camera UIShopCaemra;
	/// <summary>
	/// Camera of the MainUIRoot found under UI_Root in the additively loaded top-bar scene.
	/// Entering E_SS_LOADING destroys its parent.
	/// </summary>
	private Camera			topCamera;
	/// <summary>
	/// Found in InitScene. ChangeSceneCamera keeps exactly one of these three enabled and copies it
	/// into currentCamera.
	/// </summary>
	private UICamera		mainCamera;		
	private UICamera		shopCamera;
	private UICamera		loadingCamera;
	private UICamera		currentCamera;
		
	/// <summary>
	/// The camera now taking input. OnFriendReqPopup parents its popup under this camera's
	/// UI_NGUI_2D child.
	/// </summary>
	public UICamera CurrentCam { get { return currentCamera; } }
	#endregion
	
	#region storyd
	private GameObject		Chat01;
	private GameObject		Chat02;
	private GameObject		Chat03;
	
	/// <summary>
	/// Filled at the end of Start from the OutGame_Tutorial instance, so SendFinishEventToFSM only
	/// works after that point.
	/// </summary>
	[HideInInspector] public PlayMakerFSM fsm;
	#endregion
		
	#region storyboard event etcol
	public GameObject		StoryBoard;
		
	/// <summary>
	/// These references are looked up once by InitWorldMap. They are then shown and hidden by
	/// ShowWorldMap, ShowLocalMap, ShowBossRade and the boss branch of onReadyPopup.
	/// </summary>
	private GameObject goLocalMapList;
	private GameObject goLocalMap1;
	private GameObject goLocalMap2;
	private GameObject goLocalMap3;
	private GameObject goLocalMap4;
	private GameObject goLocalMap5;
	private GameObject goWorldMap;
	private GameObject goWorldMap_Button;
	private GameObject goBossMap;
	private GameObject LocalMapCharacterImage;	
	
	/// <summary>
	/// Zero-based index of the stage SetStageInfo draws as in progress. IsCompletedChapter sets it
	/// for the open chapter, and SetStageInfo sets it to the stage count for a completed one.
	/// </summary>
	private int ProgressingStage;
	/// <summary>
	/// True when the clicked chapter is behind the open chapter. It is reset on every
	/// IsCompletedChapter call and read by SetStageInfo.
	/// </summary>
	private bool bCompleted;
	
	#endregion
	
	#region storyroad
	//스토리로드
	public GameObject		NorthLand;
	public GameObject		EastLand;
	public GameObject		ICELand;
	public GameObject		FrameLand;
	public GameObject		SkyLand;
	
	public GameObject		PVELand;
	public GameObject		BossRaid;
	
	public GameObject		Loading_TEXT;	
	public GameObject		Loading_Run;	
	
	public GameObject		goPvP;	
	public GameObject		Arcade;
	public GameObject		goPvpReadyPopup;
	public GameObject		Shop_Btn;	
	private GameObject		CurrentModel;
	
	/// <summary>
	/// Integer keys map to UI objects. Test123 adds an entry only when its key is absent, so
	/// calling it again cannot make Dictionary.Add throw.
	/// </summary>
	[HideInInspector] public Dictionary<int, GameObject> TargetList	= new Dictionary<int, GameObject>(); //하이라이트 타겟 리스트
	#endregion 
	#region Tutorial
	public GameObject		TutorialList;
	public GameObject		HighLight;	
	public GameObject		Cupon;
	#endregion
	
	#region outgameTutorial
	public GameObject		OutGame_Tutorial;
	[HideInInspector] public GameObject		OutGame_Arcade;
	[HideInInspector] public GameObject		OutGame_PvP;
	/// <summary>
	/// Holds the estoryidx of the last local map that opened past its lock check. InitWorldMap
	/// resets it to 0, and OnMapSelect reads it to pick map IDs.
	/// </summary>
	private int	Storyidx;
	#endregion

	/// <summary>
	/// Set to 1 or 3 by the PvP branches of OnSelectGameMode.
	/// </summary>
	private int nPVPNumber;

	/// <summary>
	/// Off-screen parking spot for the inactive UI roots. It stays zero until InitScene sets y to
	/// 5, so ChangeSceneCamera only parks roots away after InitScene.
	/// </summary>
	private Vector3 vecOutWnd = Vector3.zero;
	
	/// <summary>
	/// The work here runs before any Start coroutine, so Instance and the dialog and utility
	/// objects exist for every later setup step.
	/// </summary>
	void Awake( )
	{
		Instance = this;
		
		UIMainCamera = UiMain.transform.FindChild("MainUIRoot").GetComponent<Camera>();
		UIShopCaemra = UiShop.transform.FindChild("MainUIRoot").GetComponent<Camera>();
		
		// Clears bit 0, Unity's Default layer, from both UI cameras. Default-layer objects stay
		// undrawn until Start sets the bit again after CoInicator.
		UIMainCamera.cullingMask &= ~(1<<0);
		UIShopCaemra.cullingMask &= ~(1<<0); 
		
		// Both prefabs are spawned from resource paths. InitUtilityMgr then turns off chosen
		// children of the utility object.
		Utility = Instantiate(Resources.Load(GlobalVar.Utility)) as GameObject;	
		Dialog  = Instantiate(Resources.Load(GlobalVar.Dialog)) as GameObject;
		// The dialog starts at the origin at 1.5 scale. Start re-parents it under the top-bar root
		// and sets the scale again, because the parent setter keeps the world scale.
		Dialog.transform.localPosition = Vector3.zero;		
		Dialog.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);	
		InitUtilityMgr( );									//툴바관련
		
		GameClient.HelperManager.RefreshGameAndKakao();
		// The out-of-game tutorial instance. Start takes its FSM component.
		OutGame_Tutorial = Instantiate(UIManager.Instance.OutGame_Tutorial_Quest.Load()) as GameObject;
		
		// The created object is not stored, so only the work its constructor does has any effect
		// here.
		new MissionPopup2();
	}
	
	/// <summary>
	/// When Shop.nShopCount has reached 12 or more it is reset to 0 and the coroutine ends at once.
	/// Otherwise it yields once, so Start resumes a frame later. A count of 12 becomes 0 with no
	/// wait; a count of 5 is left as it is and costs one frame.
	/// </summary>
	private IEnumerator CoInicator()
	{				
		if(Shop.nShopCount >= 12) {
			Shop.nShopCount = 0;
			yield break;
		}
				
		yield return 0;
	}
		
	/// <summary>
	/// Looks up fixed UI objects by name paths and records them in TargetList under numeric keys.
	/// Keys already present keep their old object. Each FindChild chain needs every step to exist:
	/// a missing one throws, and the entries after it are not added.
	/// </summary>
	void Test123( )
	{
		GameObject goTarget;
		
		goTarget	= GameObject.Find("OutGame_Quest_UI").transform.FindChild(StringLookup.GetString2(179366)).gameObject;
		
		if(!TargetList.ContainsKey(6))
			TargetList.Add(6, goTarget);
		
		goTarget	= GameObject.Find("U_Main").transform.FindChild("UI_Panel").FindChild("Mode_Quest").FindChild(StringLookup.GetString2(182400)).gameObject;
		
		if(!TargetList.ContainsKey(0))
			TargetList.Add(0, goTarget);
			
		goTarget	= GameObject.Find("U_Main").transform.FindChild("UI_Panel").FindChild(StringLookup.GetString2(182419)).FindChild(StringLookup.GetString2(182440)).gameObject;
		
		if(!TargetList.ContainsKey(10))
			TargetList.Add(10, goTarget);
			
		goTarget	= GameObject.Find("U_Main").transform.FindChild("UI_Panel").FindChild(StringLookup.GetString2(179456)).FindChild(StringLookup.GetString2(179465)).gameObject;
		
		if(!TargetList.ContainsKey(2))
			TargetList.Add(2, goTarget);
			
		goTarget	= GameObject.Find("U_Main").transform.FindChild("UI_Panel").FindChild("Mode_Shop").FindChild("Mode_Arcade").gameObject;
		
		if(!TargetList.ContainsKey(16))
			TargetList.Add(16, goTarget);
			
		goTarget	= GameObject.Find(StringLookup.GetString2(64260)).transform.FindChild(StringLookup.GetString2(64281)).FindChild("NorthLand").FindChild(StringLookup.GetString2(64351)).gameObject;
		
		if(!TargetList.ContainsKey(11))
			TargetList.Add(11, goTarget);
		
		goTarget	= GameObject.Find("U_Main").transform.FindChild("UI_Panel").FindChild(StringLookup.GetString2(182490)).FindChild(StringLookup.GetString2(182519)).gameObject;
					
		if(!TargetList.ContainsKey(15))
			TargetList.Add(15, goTarget);
		
		goTarget	= GameObject.Find("U_Main").transform.FindChild("UI_Panel").FindChild(StringLookup.GetString2(182490)).FindChild(StringLookup.GetString2(182538)).gameObject;
					
		if(!TargetList.ContainsKey(20))
			TargetList.Add(20, goTarget);
			
		// This entry is reached through the goPvP inspector field rather than a scene search, so
		// it needs that field assigned.
		goTarget	= goPvP.transform.FindChild("Mode_PVP_3vs3").FindChild("Mode_PVP_3vs3").gameObject;
		
		if(!TargetList.ContainsKey(17))
			TargetList.Add(17, goTarget);
			
		goTarget	= GameObject.Find("U_Main").transform.FindChild("UI_Panel").FindChild(StringLookup.GetString2(182564)).FindChild(StringLookup.GetString2(182587)).gameObject;
		
		if(!TargetList.ContainsKey(24))
			TargetList.Add(24, goTarget);
			
		goTarget	= GameObject.Find("U_Main").transform.FindChild("UI_Panel").FindChild(StringLookup.GetString2(81929)).FindChild(StringLookup.GetString2(182618)).gameObject;
		
		if(!TargetList.ContainsKey(26))
			TargetList.Add(26, goTarget);
			
		goTarget	= GameObject.Find("U_Main").transform.FindChild("UI_Panel").FindChild("Mode_Boss").FindChild(StringLookup.GetString2(64726)).gameObject;
		
		if(!TargetList.ContainsKey(36))
			TargetList.Add(36, goTarget);
			
		goTarget	= GameObject.Find(StringLookup.GetString2(64260)).transform.FindChild(StringLookup.GetString2(64281)).FindChild(StringLookup.GetString2(64832)).FindChild(StringLookup.GetString2(64857)).gameObject;
		
		if(!TargetList.ContainsKey(37))
			TargetList.Add(37, goTarget);
			
		goTarget	= GameObject.Find("U_Main").transform.FindChild("UI_Panel").FindChild(StringLookup.GetString2(182490)).FindChild(StringLookup.GetString2(182639)).gameObject;
		
		if(!TargetList.ContainsKey(39))
			TargetList.Add(39, goTarget);
	}
	
	/// <summary>
	/// The order of steps matters. Layer 0 comes back only after CoInicator, the local setup runs
	/// before the additive loads, and the top-bar-dependent calls run after both loads complete.
	/// </summary>
	IEnumerator Start( )
	{
		yield return StartCoroutine(CoInicator());
		
		#region ui camera cullingmask set
		UIMainCamera.cullingMask |=  (1<<0);
		UIShopCaemra.cullingMask |=  (1<<0);
		#endregion
		
		// On the first menu visit whose login step is not "GameTutorialEnd", a helper effect is
		// spawned under the 2D root. The step is then marked so later visits skip it.
		if(DummyDataManager.Instance.DefalutUserInfo.LoginStep != "GameTutorialEnd")
		{
			GameObject LoginEffect = Instantiate(Resources.Load("Prefabs/InGameUI/OutGame_Tutorial/Prefabs/Tutorial_Start_Helper2")) as GameObject;				
			LoginEffect.SetActive(true);
			LoginEffect.transform.parent = UiMain.transform.FindChild("MainUIRoot").FindChild("UI_NGUI_2D");
			LoginEffect.transform.localScale = Vector3.one;
			LoginEffect.transform.localPosition = Vector3.zero;
			DummyDataManager.Instance.DefalutUserInfo.LoginStep = "GameTutorialEnd";
		}
		
				
		// InitScene must come first, because it sets currentCamera, vecOutWnd and the UICamera
		// fields that later calls use.
		InitScene( );
		OnRankWeek( );
		InitGameMode( );
		
		// If the selected character's level is 0, the selection falls back to index 0.
		if(InGameData.CharacterLevels[InGameData.CurrentCharacterIndex] == 0)
		{
			InGameData.CurrentCharacterIndex = 	0;
		}
		
		// Caches the map objects before AutoChangeMenu, which can open world or local maps.
		InitWorldMap();
		
		// Each additive load is polled once per frame until isDone is true, so the two scenes load
		// one after the other.
		syncTopUi = Application.LoadLevelAdditiveAsync("NGUI_2D_TopUI");
		while (!syncTopUi.isDone)
		{
			yield return null;
		}
		// After the top-bar scene exists, the main root's Camera component is switched off. Its
		// UICamera keeps the state InitScene gave it.
		UIMainCamera.enabled = false;
		syncPopupUi = Application.LoadLevelAdditiveAsync("NGUI_2D_Popup");
		while (!syncPopupUi.isDone)
		{
			yield return null;
		}
				
		// UI_Root comes from the additive scene. If it is found, the dialog moves under its 2D
		// root and the 1.5 scale is set again after re-parenting.
		GameObject DialogHost = GameObject.Find("UI_Root");
		if (null != DialogHost)
		{			
			Dialog.transform.parent 		= DialogHost.transform.FindChild("MainUIRoot").transform.FindChild("UI_NGUI_2D");
			Dialog.transform.localScale 	= new Vector3( 1.5f, 1.5f, 1.5f );			
		}
		
		// The friend-request popup is offered only when no result action is waiting to be
		// replayed.
		if(InGameData.eResultButton == E_RESULT_BUTTON.e_Nothing)
			OnFriendReqPopup();
		// Replays the action chosen on the previous result screen. It runs only once both additive
		// scenes have finished loading.
		AutoChangeMenu();
		
		UITopManager.Instance.UpdatePortalLabel();
		UITopManager.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
		UITopManager.Instance.UpdateCrystalLabel(DummyDataManager.Instance.GameUser.m_nCrystal);
		UITopManager.Instance.UpdateWpnHeavenStoneLabel(DummyDataManager.Instance.GameUser.WpnHeavenStone);
		// The portrait sprite is the EName of the level-1 data for the equipped character code.
		UITopManager.Instance.Char_Img.spriteName = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, 1).EName;
		UITopManager.Instance.Char_Level.text = InGameData.CharItemInfo.Character.Level.ToString();
		MainFadeOut = UITopManager.Instance.FadeOut;
		
		// 레벨 갱신
		UITopManager.Instance.Char_Level.text = InGameData.CharItemInfo.Character.Level.ToString();
			
		topCamera = GameObject.Find("UI_Root").transform.FindChild("MainUIRoot").GetComponent<Camera>();	
		// Sets the quest and achievement alert badges for the current user state.
		DisableObject();
		fsm = UIMainManager.Instance.OutGame_Tutorial.GetComponent<PlayMakerFSM>();
		// 리소스 언로드
		yield return StartCoroutine(AssetBundleManager.Instance.UnLoadOutGame_AllForChar_BundlesProc(false));
		yield break;
	}
	
	/// <summary>
	/// Caches the story-board objects by their child paths, then hides the story board and the
	/// local-map parts. It must run before ShowLocalMap, LocalMapActivate, IsActiveLocalMap,
	/// ShowBossRade and onReadyPopup's boss branch.
	/// </summary>
	public void InitWorldMap()
	{
		goLocalMapList		= StoryBoard.transform.FindChild(StringLookup.GetString2(64260)).gameObject;
		goLocalMap1			= StoryBoard.transform.FindChild(StringLookup.GetString2(64260)).FindChild(StringLookup.GetString2(64281)).FindChild("NorthLand").gameObject;
		goLocalMap2			= StoryBoard.transform.FindChild(StringLookup.GetString2(64260)).FindChild(StringLookup.GetString2(64281)).FindChild("EastLand").gameObject;
		goLocalMap3			= StoryBoard.transform.FindChild(StringLookup.GetString2(64260)).FindChild(StringLookup.GetString2(64281)).FindChild("IceLand").gameObject;
		goLocalMap4			= StoryBoard.transform.FindChild(StringLookup.GetString2(64260)).FindChild(StringLookup.GetString2(64281)).FindChild("FalameLand").gameObject;
		goLocalMap5			= StoryBoard.transform.FindChild(StringLookup.GetString2(64260)).FindChild(StringLookup.GetString2(64281)).FindChild("SkyLand").gameObject;
		goWorldMap			= StoryBoard.transform.FindChild("WorldMap").gameObject;
		goWorldMap_Button	= StoryBoard.transform.FindChild(StringLookup.GetString2(182773)).gameObject;
		goBossMap			= StoryBoard.transform.FindChild(StringLookup.GetString2(64260)).FindChild(StringLookup.GetString2(64281)).FindChild(StringLookup.GetString2(64832)).gameObject;
		
		Storyidx = 0;
		StoryBoard.SetActive(false);
		LocalMapActivate(false);
	}
	
	public bool IsActiveLocalMap()
	{
		// Reads only the list object's own active flag, not whether its parents are active.
		return goLocalMapList.activeSelf;
	}
	
	/// <summary>
	/// Switches the local-map list, world map, return button and event board together. The five
	/// per-region maps keep their own state.
	/// </summary>
	public void LocalMapActivate(bool bActive)
	{
		goLocalMapList.SetActive(bActive);
		goWorldMap.SetActive(bActive);
		goWorldMap_Button.SetActive(bActive);
		StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(bActive);
	}
	
	/// <summary>
	/// Loads the top-bar scene synchronously, waits a fixed second, then looks up its camera.
	/// </summary>
	private IEnumerator CoLoadUiTop( )
	{
		Application.LoadLevelAdditive("NGUI_2D_TopUI");
		yield return new WaitForSeconds(1f);
		topCamera = GameObject.Find("UI_Root").transform.FindChild("MainUIRoot").GetComponent<Camera>();		
	}
	
	
	
	
	/// <summary>
	/// GetComponentsInChildren without includeInactive collects only active objects, the root
	/// included. A child switched off mid-loop stays in the array, so its descendants are still
	/// checked.
	/// </summary>
	private void InitUtilityMgr( )
	{
		Transform[] childTransList 		= Utility.GetComponentsInChildren< Transform >( );
				
		foreach( Transform child in childTransList )
		{
			if( child.name.Contains( "UtilityManager" ) )
				child.gameObject.SetActive( false );
						
			if( child.name.Contains( "FacebookManager" ) )
				child.gameObject.SetActive( false );					
			
			if( child.name.Contains( StringLookup.GetString2(83287) ) )
				child.gameObject.SetActive( false );
		}	
	}
	
	
	/// <summary>
	/// Spawns at most one FriendReq popup, for the first friend in the equip list whose recommand
	/// is 1. It is placed under currentCamera's UI_NGUI_2D at z -600, so currentCamera must already
	/// be set.
	/// </summary>
	public void OnFriendReqPopup()
	{
		if(InGameData.listFriendsEquip.Count > 0)
		{
			foreach(InGameFriendData data in InGameData.listFriendsEquip)
			{
				if(data.recommand == 1)
				{
					GameObject obj = Instantiate(Resources.Load("Prefabs/IngameUI/FriendReq")) as GameObject;					
					obj.transform.parent = currentCamera.transform.FindChild("UI_NGUI_2D");
					obj.transform.localPosition = new Vector3(0, 0, -600f);
					obj.transform.localScale = Vector3.one;
					obj.SetActive(true);					
					break;
				}
			}
		}		
	}

	/// <summary>
	/// E_GM_MAX marks that no mode has been picked yet.
	/// </summary>
	private void InitGameMode( )
	{
		GlobalVar.GameMode			= EGameMode.E_GM_MAX;
		SetGameModeButton( );
	}
		
	
	/// <summary>
	/// Hides the quest lights, plays their alpha tweens backward, parks the shop and loading roots,
	/// and makes the main root's UICamera the only enabled one. A missing root or component leaves
	/// the matching camera field null.
	/// </summary>
	private void InitScene( )
	{
		QuestFrontLight.SetActive(false);
		QuestBackLight.SetActive(false);
		QuestIcon.SetActive(false);
		
		QuestFrontLight.GetComponent<TweenAlpha>().Play(false);
		QuestBackLight.GetComponent<TweenAlpha>().Play(false);
				
		// Only y is set, so the parking spot is (0, 5, 0).
		vecOutWnd.y						= 5.0f;
		
		UiShop.transform.position		= vecOutWnd;
		UiLoading.transform.position	= vecOutWnd;
		
		Transform uiRoot 				= UiMain.transform.FindChild( "MainUIRoot" );
		
		if( uiRoot )
		{
			mainCamera					= uiRoot.GetComponent<UICamera>( );
			
			if( mainCamera )
			{
				mainCamera.enabled		= true;
				currentCamera			= mainCamera;
			}
			
			
		}
		
		Transform shopUiRoot			= UiShop.transform.FindChild( "MainUIRoot" );
		
		if( shopUiRoot )
		{
			shopCamera					= shopUiRoot.GetComponent<UICamera>( );
			
			if( shopCamera )
			{
				shopCamera.enabled		= false;
			}
			
			
		}
		
		Transform loadingUiRoot 		= UiLoading.transform.FindChild( "MainUIRoot" );
		
		if( loadingUiRoot )
		{
			loadingCamera				= loadingUiRoot.GetComponent<UICamera>( );
			
			if( loadingCamera )
			{
				loadingCamera.enabled	= false;
			}		
		}
		
		initHighLight( );
	}
	
	
	/// <summary>
	/// Puts one UI root at the origin, parks the others at vecOutWnd and enables only the matching
	/// UICamera. E_SS_LOADING also destroys the parents of the top, main and shop cameras, so
	/// afterwards those three fields refer to destroyed objects.
	/// </summary>
	public void ChangeSceneCamera( ESceneState _eState )
	{
		switch( _eState )
		{
		case ESceneState.E_SS_MAIN:		//메인에서 각 모드별로 들어가기 페이지
			CurrentScene					= ESceneState.E_SS_MAIN;
			
			UiMain.transform.position		= Vector3.zero;
			UiShop.transform.position		= vecOutWnd;
			UiLoading.transform.position	= vecOutWnd;
			
			mainCamera.enabled 				= true;
			shopCamera.enabled				= false;
			loadingCamera.enabled			= false;
			
			currentCamera					= mainCamera;
			// Coming back to the main page refreshes the quest and achievement alert badges.
			DisableObject();
			break;
			
		case ESceneState.E_SS_SHOP:		//상점
			CurrentScene						= ESceneState.E_SS_SHOP;
			
			UiMain.transform.position			= vecOutWnd;
			UiShop.transform.position			= Vector3.zero;
			UiLoading.transform.position		= vecOutWnd;
			
			mainCamera.enabled					= false;
			shopCamera.enabled					= true;
			loadingCamera.enabled				= false;
			
			currentCamera						= shopCamera;
			
			// The shop shows the top bar's back button and hides the photo button.
			UITopManager.Instance.BackBtn.SetActive(true); 
			UITopManager.Instance.PhotoBtn.SetActive(false); 
			break;
			
		case ESceneState.E_SS_LOADING:	//로딩
			CurrentScene						= ESceneState.E_SS_LOADING;
			
			// The casts only reach each camera's parent transform so the whole UI root object can
			// be destroyed.
			Destroy( ( (Transform)topCamera.transform.parent ).gameObject );
			Destroy( ( (Transform)mainCamera.transform.parent ).gameObject );
			Destroy( ( (Transform)shopCamera.transform.parent ).gameObject );
			
			UiMain.transform.position			= vecOutWnd;
			UiShop.transform.position			= vecOutWnd;
			UiLoading.transform.position		= Vector3.zero;
			
			loadingCamera.enabled				= true;
			currentCamera						= loadingCamera;
			
			break;
		}
		
		
	}
	
	private void SetGameModeButton( )
	{
	}
	
	/// <summary>
	/// Matches substrings of the sender's name in order, and the first match wins. A name with
	/// "Button_Arcade" enters story mode and opens a local map. "Button_Quest" sets arcade mode and
	/// does nothing else. The PvP names show Rank_Popup and record the team size.
	/// </summary>
	public void OnSelectGameMode( MessageArg _arg )
	{		
		if(_arg.gameObject.name.Contains("Button_Arcade"))
		{
			GlobalVar.GameMode = EGameMode.E_GM_STORY;
			DungeonEnter();
			// Quest code 10051004 forces the chapter-0 local map; any other code opens the map for
			// InGameData.currentChapter.
			if(InGameData.nOutGmaeQuestCode == 10051004) // 3-8 모험 퀘스트
				CurrentLocalMapidx(0);
			else
				CurrentLocalMapidx(InGameData.currentChapter);
		}
		else if(_arg.gameObject.name.Contains("Button_Quest"))
		{
			GlobalVar.GameMode = EGameMode.E_GM_ARCADE;
		}
		else if(_arg.gameObject.name.Contains("Mode_Shop")) //상점
		{
			// Switches to the shop root and shows the PvP panel.
			ChangeSceneCamera( ESceneState.E_SS_SHOP );
			int curTab = 0;
			goPvP.SetActive(true);
		}
		else if(_arg.gameObject.name.Contains("Mode_PVP_3vs3"))
		{
			GlobalVar.GameMode	= EGameMode.E_GM_PVP_3vs3; 
			Rank_Popup.SetActive(true);	
			nPVPNumber			= 3;
			DungeonEnter( );
		}
		else if(_arg.gameObject.name.Contains("Mode_PVP_1vs1"))
		{
			GlobalVar.GameMode	= EGameMode.E_GM_PVP_1vs1; 
			Rank_Popup.SetActive(true);	
			nPVPNumber			= 1;
			DungeonEnter( );
		}
		else if(_arg.gameObject.name.Contains("Mode_Boss"))
		{
			GlobalVar.GameMode = EGameMode.E_GM_BOSSRAID; 
			DungeonEnter( );
		}
	}
	
	/// <summary>
	/// Message handler that only switches to the shop root.
	/// </summary>
	void OnMoveShop( MessageArg _arg )
	{
		
		//show shop page
		
		ChangeSceneCamera( ESceneState.E_SS_SHOP );
		
	}

	/// <summary>
	/// If the player died or no enemies were spawned (a total of 0 or less), only the death flag is
	/// cleared. Otherwise the loading root's Camera is enabled, the main panel is shown, and the
	/// flag is cleared. Both paths leave playerDead false.
	/// </summary>
	void OnRankWeek( )
	{
		if( PlayerActor.playerDead || 0 >= InGameData.EnemySpawnTotalCount)
		{
			PlayerActor.playerDead = false;
		}
		else
		{			
			Camera camera 					= null;
			Transform loadingUiRoot 		= UiLoading.transform.FindChild( "MainUIRoot" );
			
			if( loadingUiRoot )
			{
				camera						= loadingUiRoot.GetComponent<Camera>( );
				
				if( camera )
				{
					camera.enabled			= true;
				}		
			}
			
			UiMainPanel.SetActive( true );
			PlayerActor.playerDead 			= false;			
		}
		
	}
	
	/// <summary>
	/// Reverses what InitScene hides: it shows the quest lights and icon and plays their alpha and
	/// scale tweens forward.
	/// </summary>
	private void QuestIconBlink( )
	{
		QuestFrontLight.SetActive(true);
		QuestBackLight.SetActive(true);
		QuestIcon.SetActive(true);
		
		QuestFrontLight.GetComponent<TweenAlpha>().Play(true);
		QuestBackLight.GetComponent<TweenAlpha>().Play(true);
		QuestIcon.GetComponent<TweenScale>().Play(true);
	}

	/// <summary>
	/// Sets arcade mode. DungeonEnter then switches to the loading root and loads LoadingScene.
	/// </summary>
	public void ArcadeModeStart()
	{
		GlobalVar.GameMode = EGameMode.E_GM_ARCADE;
		DungeonEnter();
	}
	
	/// <summary>
	/// A null argument means automatic start. It shows the current chapter and stage one-based, for
	/// example chapter 0 and stage 2 show "1" and "3". It then asks for the recommended-friend list
	/// and, in the callback, sends onReadyPopup to StoryBtn.
	/// </summary>
	public void onReadyPopup( MessageArg _arg = null )
	{		
		if(_arg == null)
		{
			// 자동 시작시.		
			GameObject obj = StoryBoard.transform.FindChild("S_2StageSelectUP").gameObject;
			LocalMapInfo localMap = obj.GetComponent<LocalMapInfo>();
			
			UITopManager.Instance.CurrnetStage.SetActive(true);
			UITopManager.Instance.CurrnetStage.transform.FindChild("Label_ChapterNmber").GetComponent<UILabel>().text = (InGameData.currentChapter+1).ToString();
			UITopManager.Instance.CurrnetStage.transform.FindChild("Label_StageNmber").GetComponent<UILabel>().text = (InGameData.currentStage+1).ToString();
			
			string strGameCode = FenretoRanking.GameCode_Init;
			string strMode = FenretoRanking.RankModePCI;
			// 친구정보 요청하고 추천친구팝업 띄우기
			GameClient.HelperManager.RequestRecommendFriendList(
				strGameCode, 
				strMode, 
				2,
				20,
				delegate() {
					StoryBtn.SendMessage( "onReadyPopup" );
				}
			);
			
			
			return;
		}
			
		// Only the boss check uses Contains; the other checks need an exact name match.
		if(_arg.gameObject.name.Contains("Mode_Boss"))
		{
			// Boss raid hides every local map and the list, then requests the friend list with its
			// own mode and counts, and opens the boss-ready page in the callback.
			GlobalVar.GameMode = EGameMode.E_GM_BOSSRAID;
				
			goLocalMapList.SetActive(false);
			goLocalMap1.SetActive(false);
			goLocalMap2.SetActive(false);
			goLocalMap3.SetActive(false);
			goLocalMap4.SetActive(false);
			goLocalMap5.SetActive(false);
			goBossMap.SetActive(false);			
			
			goLocalMapList.SetActive(false);
			
			string strGameCode = FenretoRanking.GameCode_Init;
			string strMode = FenretoRanking.RankModeBossRaid;
			// 친구정보 요청하고 추천친구팝업 띄우기
			GameClient.HelperManager.RequestRecommendFriendList(
				strGameCode, 
				strMode, 
				4, 
				18, 
				delegate() {
					UIShopManager.Instance.GetPage(eShopType.eBossReady).OnClick();
				}
			);
		}
		else if(_arg.gameObject.name == "Mode_Arcade") // 메인에서 네임걸어놨서 바꾼것..
		{
			PVPbtn.SendMessage( "onReadyPopup");
		}
		else if(_arg.gameObject.name == "Mode_PVP_1vs1")						// 실시간 PVP 자세히 보기
		{
			GlobalVar.GameMode = EGameMode.E_GM_PVP_1vs1; 
			UIShopManager.Instance.GetPage(eShopType.eRankPopup).OnClick();
			goPvP.SetActive(false);
		}
		else if(_arg.gameObject.name == "Mode_PVP_3vs3")						// 실시간 PVP 자세히 보기
		{
			GlobalVar.GameMode = EGameMode.E_GM_PVP_3vs3; 
			UIShopManager.Instance.GetPage(eShopType.eRankPopup).OnClick();
			goPvP.SetActive(false);
		}
		else if(_arg.gameObject.name == "Button_FriendlyBattle")
		{
		}
		else
		{
			GameObject obj = StoryBoard.transform.FindChild("S_2StageSelectUP").gameObject;
			LocalMapInfo localMap = obj.GetComponent<LocalMapInfo>();
			
			int nstage = localMap.nStage;							
			
			// nStage is one-based and currentStage is zero-based. nStage 4 gives currentStage 3,
			// and the label shows "4".
			InGameData.currentStage = nstage-1;
			UITopManager.Instance.CurrnetStage.SetActive(true);
			UITopManager.Instance.CurrnetStage.transform.FindChild("Label_ChapterNmber").GetComponent<UILabel>().text = (InGameData.currentChapter+1).ToString();
			UITopManager.Instance.CurrnetStage.transform.FindChild("Label_StageNmber").GetComponent<UILabel>().text = (InGameData.currentStage+1).ToString();
			
			string strGameCode = FenretoRanking.GameCode_Init;
			string strMode = FenretoRanking.RankModePCI;
			// 친구정보 요청하고 추천친구팝업 띄우기
			GameClient.HelperManager.RequestRecommendFriendList(
				strGameCode, 
				strMode, 
				2,
				20,
				delegate() {
					StoryBtn.SendMessage( "onReadyPopup" );
				}
			);
			
			
		}		
	}
	
	public void UpdateCharacterInfo( )
	{
	}
	
	/// <summary>
	/// Storyidx picks a base map ID, a name format and the chapter. The stage ID is the base plus
	/// currentStage, for example EastLand with stage index 2 gives 21 + 2 = 23. It then loads
	/// LoadingScene.
	/// </summary>
	public void OnMapSelect(int _stageNumber)
	{
		int nStageID 	= 0;
		int nMapID		= 0;
		
		string strStageName	= string.Empty;
		
		if(Storyidx == (int)estoryidx.E_STORY_NORTHLAND)
		{
			 
			 nMapID			= 6;
			 strStageName	= "Common_Name_FstLocation0{0}";
			 
			 InGameData.currentChapter = 0;
		}
		else if(Storyidx == (int)estoryidx.E_STORY_EASTLAND)
		{
			 
			 nMapID			= 21;	
			 strStageName	= "Common_Name_SndLocation0{0}";
			 
			 InGameData.currentChapter = 1;
		}
		else if(Storyidx == (int)estoryidx.E_STORY_ICELAND)
		{
			 
			 nMapID			= 36;
			 strStageName	= "Common_Name_TrdLocation0{0}";
			 
			 InGameData.currentChapter = 2;
		}
		else if(Storyidx == (int)estoryidx.E_STORY_FALAMELAND)
		{
			
			 nMapID			= 51;
			 strStageName	= "load_07_name_0{0}";
			 
			 InGameData.currentChapter = 3;
		}
		else if(Storyidx == (int)estoryidx.E_STORY_SKYLAND)
		{
			 
			 nMapID			= 66;	
			 strStageName	= "load_08_name_0{0}";
			 
			 InGameData.currentChapter = 4;
		}
		
		// The format puts a literal 0 before the one-based stage. Stage index 2 gives
		// "...Location03", while index 9 gives "...Location010". A Storyidx outside 0 to 4 leaves
		// the format empty.
		string strLoadingName 	= string.Format(strStageName, InGameData.currentStage+1);
		if(InGameData.nOutGmaeQuestCode == 10051004) //15-8 로딩 텍스트
			strLoadingName = "come_on_mi15_1";
		nStageID				= nMapID + InGameData.currentStage;
		
		Application.LoadLevel( "LoadingScene" );
	}
	
	/// <summary>
	/// Records the map index and clears the per-run kill scores, gold and score counters. If reward
	/// data exists for the mode, chapter and stage, it sets the monster level; otherwise the
	/// previous level stays. After one second it loads the named map.
	/// </summary>
	public IEnumerator CoLoadLevelByName( string MapName, int nMapLoadIndex )
	{
		InGameData.MapIndex	= nMapLoadIndex;
		
		for(int TypeIndex = 0; TypeIndex < 3; ++TypeIndex)
			InGameData.MonsterTypeScore[TypeIndex] = 0;
		
		for(int ScoreIndex = 0; ScoreIndex < InGameData.MonsterTypeScore.Length; ++ScoreIndex)
			InGameData.MonsterTypeScore[ScoreIndex] = 0;
		
		InGameData.MonsterKillScore		= 0;
		InGameData.StageGetGold			= 0;
		InGameData.bInGameEnter			= true;
		AdventureRewardData stageRewardData = DataManager.Instance.GetAdventureRewardData((int)GlobalVar.GameMode, InGameData.currentChapter, InGameData.currentStage);
		if (stageRewardData != null)
			InGameData.nCurrentMobLevel		= stageRewardData.nMobLevel;
		
		yield return new WaitForSeconds(1.0f);
		
		Application.LoadLevel(MapName);
	}
	 
	
	
	/// <summary>
	/// The helper, achievement and chat popups below only toggle their object's active state.
	/// </summary>
	void OnHelperPopup( )
	{
		Helper_Popup.SetActive( true );
	}
	
	public void _OffHelperPopup( )
	{
		Helper_Popup.SetActive( false );
	}
	
	public void _OnAchievePopup( )
	{
		Achieve_Popup.SetActive( true );
	}
	
	public void _OffAchievePopup( )
	{
		Achieve_Popup.SetActive( false );
	}
	
	/// <summary>
	/// Shows the mission button and the history-on button and hides history-off and the history
	/// panel. _ClickHistoryButton sets the exact opposite, so one pair is always visible.
	/// </summary>
	public void _ClickAchieveButton( )
	{
		Achieve_Popup.transform.FindChild( "Mission_Popup").transform.FindChild( StringLookup.GetString2(182971) ).transform.FindChild( "Button_Mission" ).gameObject.SetActive( true );
		Achieve_Popup.transform.FindChild( "Mission_Popup").transform.FindChild( StringLookup.GetString2(182971) ).transform.FindChild( "Button_HistoryOn" ).gameObject.SetActive( true );
		Achieve_Popup.transform.FindChild( "Mission_Popup").transform.FindChild( StringLookup.GetString2(182971) ).transform.FindChild( "Button_HistoryOff" ).gameObject.SetActive( false );
		Achieve_Popup.transform.FindChild( "Mission_Popup").transform.FindChild( StringLookup.GetString2(182971) ).transform.FindChild( "History_Popup" ).gameObject.SetActive( false );
	}
	
	public void _ClickHistoryButton( )
	{
		Achieve_Popup.transform.FindChild( "Mission_Popup").transform.FindChild( StringLookup.GetString2(182971) ).transform.FindChild( "Button_Mission" ).gameObject.SetActive( false );
		Achieve_Popup.transform.FindChild( "Mission_Popup").transform.FindChild( StringLookup.GetString2(182971) ).transform.FindChild( "Button_HistoryOn" ).gameObject.SetActive( false );
		Achieve_Popup.transform.FindChild( "Mission_Popup").transform.FindChild( StringLookup.GetString2(182971) ).transform.FindChild( "Button_HistoryOff" ).gameObject.SetActive( true );
		Achieve_Popup.transform.FindChild( "Mission_Popup").transform.FindChild( StringLookup.GetString2(182971) ).transform.FindChild( "History_Popup" ).gameObject.SetActive( true );
	}
	
	/// <summary>
	/// Shows the world map alone inside the story board, with the local list, return button and
	/// event board hidden, and shows the top bar's back button.
	/// </summary>
	public void ShowWorldMap()
	{
		StoryBoard.SetActive(true);
		goLocalMapList.SetActive(false);
		goWorldMap_Button.SetActive(false);
		goWorldMap.SetActive(true);
		StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(false);
		
		UITopManager.Instance.BackBtn.SetActive(true); 
		UITopManager.Instance.PhotoBtn.SetActive(false); 		
	}

	/// <summary>
	/// The five branches differ only in map object, chapter, sprite suffix and SelectStoryidx. Each
	/// one first resets the panel to x 272 with clip offset (-13, -8), then checks the lock. A
	/// locked chapter hides the return button and event board and returns with Storyidx unchanged.
	/// A name matching no branch does nothing.
	/// </summary>
	public void ShowLocalMap( MessageArg _arg )
	{
		if(_arg.gameObject.name == "NorthLand")
		{			
			UIPanel uiPanel = goLocalMap1.GetComponent< UIPanel >( );
			uiPanel.transform.localPosition = new Vector3(272, uiPanel.transform.localPosition.y, 0);
			uiPanel.clipRange = new Vector4(-13, -8, uiPanel.clipRange.z, uiPanel.clipRange.w );
			
			if(!IsCompletedChapter(0))
			{
				goWorldMap_Button.SetActive(false);
				StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(false);
				return;
			}
				
			Storyidx 		= (int)estoryidx.E_STORY_NORTHLAND;
			
			StoryBoard.transform.FindChild("EventBoard").FindChild("Label_Location_Name").GetComponent< UISprite >( ).spriteName = "Popup_Story_Location_Name 01";
			goLocalMapList.SetActive(true);
			
			goLocalMap1.SetActive(true);
			goLocalMap2.SetActive(false);
			goLocalMap3.SetActive(false);
			goLocalMap4.SetActive(false);
			goLocalMap5.SetActive(false);
			
			goWorldMap_Button.SetActive(true);
			StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(true);
			// SelectStoryidx is one-based (1 to 5), while currentChapter below is zero-based.
			InGameData.SelectStoryidx = 1;
			// Must follow IsCompletedChapter, because SetStageInfo reads the bCompleted and
			// ProgressingStage values that call just set.
			AddStageList(goLocalMap1);
			InGameData.currentChapter = 0; //북의 나라
			
			// Needs a child named after the user's progressing stage, for example stage 3 looks
			// for "Button_Stage_3". A missing button makes this line throw.
			Vector3 pos = goLocalMap1.transform.FindChild(string.Format("Button_Stage_{0}", DummyDataManager.Instance.GameUser.m_nProgressingStage)).transform.localPosition;
			StageListMove(goLocalMap1, pos);
		}
		
		else if(_arg.gameObject.name == "EastLand")
		{			
			UIPanel uiPanel = goLocalMap2.GetComponent< UIPanel >( );
			uiPanel.transform.localPosition = new Vector3(272, uiPanel.transform.localPosition.y, 0);
			uiPanel.clipRange = new Vector4(-13, -8, uiPanel.clipRange.z, uiPanel.clipRange.w );
			
			
			if(!IsCompletedChapter(1))
			{
				goWorldMap_Button.SetActive(false);
				StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(false);
				return;
			}
			
			Storyidx 		= (int)estoryidx.E_STORY_EASTLAND;
			
			StoryBoard.transform.FindChild("EventBoard").FindChild("Label_Location_Name").GetComponent< UISprite >( ).spriteName = "Popup_Story_Location_Name 02";
			goLocalMapList.SetActive(true);
			
			goLocalMap1.SetActive(false);
			goLocalMap2.SetActive(true);
			goLocalMap3.SetActive(false);
			goLocalMap4.SetActive(false);
			goLocalMap5.SetActive(false);
			
			goWorldMap_Button.SetActive(true);
			StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(true);
			InGameData.SelectStoryidx = 2;
			AddStageList(goLocalMap2);
			InGameData.currentChapter = 1; //동의 국가
			
			// Same lookup and scroll as the first region, applied to the second map.
			Vector3 pos = goLocalMap2.transform.FindChild(string.Format("Button_Stage_{0}", DummyDataManager.Instance.GameUser.m_nProgressingStage)).transform.localPosition;
			StageListMove(goLocalMap2, pos);
		}
		
		
		
		else if(_arg.gameObject.name == "IceLand")
		{			
			UIPanel uiPanel = goLocalMap3.GetComponent< UIPanel >( );
			uiPanel.transform.localPosition = new Vector3(272, uiPanel.transform.localPosition.y, 0);
			uiPanel.clipRange = new Vector4(-13, -8, uiPanel.clipRange.z, uiPanel.clipRange.w );
			
			if(!IsCompletedChapter(2))
			{
				goWorldMap_Button.SetActive(false);
				StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(false);
				return;
			}
			
			Storyidx 		= (int)estoryidx.E_STORY_ICELAND;
			
			StoryBoard.transform.FindChild("EventBoard").FindChild("Label_Location_Name").GetComponent< UISprite >( ).spriteName = "Popup_Story_Location_Name 03";
			goLocalMapList.SetActive(true);
			
			goLocalMap1.SetActive(false);
			goLocalMap2.SetActive(false);
			goLocalMap3.SetActive(true);
			goLocalMap4.SetActive(false);
			goLocalMap5.SetActive(false);
			
			goWorldMap_Button.SetActive(true);
			StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(true);
			InGameData.SelectStoryidx = 3;
			AddStageList(goLocalMap3);
			InGameData.currentChapter = 2; //빙의 국가
						
			// Same lookup and scroll for the third map. It uses the user's progressing stage even
			// when a completed chapter is shown.
			Vector3 pos = goLocalMap3.transform.FindChild(string.Format("Button_Stage_{0}", DummyDataManager.Instance.GameUser.m_nProgressingStage)).transform.localPosition;
			StageListMove(goLocalMap3, pos);
		}
		
		else if(_arg.gameObject.name == "FalameLand")
		{			
			UIPanel uiPanel = goLocalMap4.GetComponent< UIPanel >( );
			uiPanel.transform.localPosition = new Vector3(272, uiPanel.transform.localPosition.y, 0);
			uiPanel.clipRange = new Vector4(-13, -8, uiPanel.clipRange.z, uiPanel.clipRange.w );
			
			if(!IsCompletedChapter(3))
			{
				goWorldMap_Button.SetActive(false);
				StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(false);
				return;
			}
			
			Storyidx 		= (int)estoryidx.E_STORY_FALAMELAND;
			
			StoryBoard.transform.FindChild("EventBoard").FindChild("Label_Location_Name").GetComponent< UISprite >( ).spriteName = "Popup_Story_Location_Name 04";
			goLocalMapList.SetActive(true);
			
			goLocalMap1.SetActive(false);
			goLocalMap2.SetActive(false);
			goLocalMap3.SetActive(false);
			goLocalMap4.SetActive(true);
			goLocalMap5.SetActive(false);
			
			goWorldMap_Button.SetActive(true);
			StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(true);
			InGameData.SelectStoryidx = 4;
			AddStageList(goLocalMap4);
			InGameData.currentChapter = 3; //화염의 국가
			
			Vector3 pos = goLocalMap4.transform.FindChild(string.Format("Button_Stage_{0}", DummyDataManager.Instance.GameUser.m_nProgressingStage)).transform.localPosition;
			StageListMove(goLocalMap4, pos);
		}
		else if(_arg.gameObject.name == "SkyLand")
		{			
			UIPanel uiPanel = goLocalMap5.GetComponent< UIPanel >( );
			uiPanel.transform.localPosition = new Vector3(272, uiPanel.transform.localPosition.y, 0);
			uiPanel.clipRange = new Vector4(-13, -8, uiPanel.clipRange.z, uiPanel.clipRange.w );
			
			if(!IsCompletedChapter(4))
			{
				goWorldMap_Button.SetActive(false);
				StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(false);
				return;
			}
			
			Storyidx 		= (int)estoryidx.E_STORY_SKYLAND;
			
			StoryBoard.transform.FindChild("EventBoard").FindChild("Label_Location_Name").GetComponent< UISprite >( ).spriteName = "Popup_Story_Location_Name 05";
			goLocalMapList.SetActive(true);
			
			goLocalMap1.SetActive(false);
			goLocalMap2.SetActive(false);
			goLocalMap3.SetActive(false);
			goLocalMap4.SetActive(false);
			goLocalMap5.SetActive(true);
			
			goWorldMap_Button.SetActive(true);
			StoryBoard.transform.FindChild("EventBoard").gameObject.SetActive(true);
			InGameData.SelectStoryidx = 5;
			AddStageList(goLocalMap5);	
			InGameData.currentChapter = 4; //천상의 성
			
			Vector3 pos = goLocalMap5.transform.FindChild(string.Format("Button_Stage_{0}", DummyDataManager.Instance.GameUser.m_nProgressingStage)).transform.localPosition;
			StageListMove(goLocalMap5, pos);
		}
	}
	
	/// <summary>
	/// Chooses the scroll from the user's progressing stage plus one. A value of 5 or less pins the
	/// list to its start (x 272, clip x -13). A value of 12 or more pins it to its end (x -840,
	/// clip x 1099). Values in between scroll so the button lands at offset 272.
	/// </summary>
	void StageListMove(GameObject _MapObj, Vector3 _ObjPos)
	{
		UIScrollView uiView = _MapObj.GetComponent<UIScrollView>();
		UIPanel uiPanel = _MapObj.GetComponent< UIPanel >( );
		
		if((DummyDataManager.Instance.GameUser.m_nProgressingStage + 1) <= 5) //1~5스테이지
		{
			uiPanel.transform.localPosition = new Vector3(272, uiPanel.transform.localPosition.y, 0);
			
			uiPanel.clipRange = new Vector4(-13, 0, uiPanel.clipRange.z, uiPanel.clipRange.w );			
		}
		else if((DummyDataManager.Instance.GameUser.m_nProgressingStage + 1) >= 12)
		{			
			uiPanel.transform.localPosition = new Vector3(-840, uiPanel.transform.localPosition.y, 0);
			
			uiPanel.clipRange = new Vector4(1099, 0, uiPanel.clipRange.z, uiPanel.clipRange.w );
		}
		else
		{
			// A button at x 600 in a panel at x 272 gives -600 - 272 + 272 = -600, which is the
			// distance handed to MoveRelative.
			Vector3 vStageSize = new Vector3(-_ObjPos.x - uiPanel.transform.localPosition.x + 272, 0.0f, 0.0f);
			
			uiView.MoveRelative(vStageSize);
		}
		
	}
	
	
	
	/// <summary>
	/// Compares the clicked chapter with the user's open chapter. With open chapter 2: chapter 1
	/// sets bCompleted and returns true, chapter 2 loads ProgressingStage and returns true, and
	/// chapter 3 returns false.
	/// </summary>
	bool IsCompletedChapter(int nClickChapter)
	{
		bCompleted = false;
		
		int nOpenChapter = DummyDataManager.Instance.GameUser.m_nProgressingChapter;
		
		if(nClickChapter < nOpenChapter)
		{
			bCompleted = true;
			return true;
		}
		else if(nClickChapter == nOpenChapter)
		{
			ProgressingStage = DummyDataManager.Instance.GameUser.m_nProgressingStage;
			return true;
		}
		else
			return false;
				
	}
	/// <summary>
	/// Holds the stage buttons of the shown local map, keyed by the number parsed from each name.
	/// </summary>
	SortedList<int, GameObject> goListStage = new SortedList<int, GameObject>();
	
	/// <summary>
	/// Rebuilds the list from active descendants named Button_Stage_N, skipping the
	/// Button_Stage_Position objects. "Button_Stage_7" is stored under key 7. A repeated number
	/// throws ArgumentException and a non-numeric suffix throws FormatException.
	/// </summary>
	void AddStageList(GameObject goStage)
	{	
		goListStage.Clear();
		
		Transform[] childs = goStage.transform.GetComponentsInChildren<Transform>();
				
		foreach(Transform child in childs)
		{
			if(child.name.Contains("Button_Stage_"))
			{					
				if(!child.name.Contains("Button_Stage_Position"))
				{				
					string[] nstagenum = child.name.Split('_');
					int index = int.Parse(nstagenum[nstagenum.Length-1]);
					
					goListStage.Add(index, child.gameObject);
				}
			}
		}
		
		SetStageInfo(goStage);		
	}
	
	/// <summary>
	/// A completed chapter sets ProgressingStage to the button count, so every stage counts as
	/// passed. Keys are read as 0 to Count-1: with buttons numbered 1 to 10, key 0 is missing and
	/// skipped, and key 10 is never visited.
	/// </summary>
	void SetStageInfo(GameObject goStage)
	{		
		GameObject listobj = null;
		GameObject starobj = null;
		
		GameObject progessing = null;
		GameObject colorimg = null;
		
		GameObject Img_Prog = null;
		
		if(bCompleted == true)
		{
			ProgressingStage = goListStage.Count;
		}
		
		for(int i = 0; i < goListStage.Count; i++)
		{
			bool bresult = goListStage.TryGetValue(i, out listobj);
			
			if(!listobj) continue;
			
			progessing = listobj.transform.FindChild("Img_Progress").gameObject;
			starobj = listobj.transform.FindChild("Img_Star").gameObject;
			colorimg = listobj.transform.FindChild("Img_Progressing").gameObject;
			Img_Prog = listobj.transform.FindChild("Img_Star_Lock").gameObject;
				
			// With ProgressingStage 3, stages 0 to 2 are clickable with lit sprites, stage 3 is
			// clickable with the progress marker and dark sprites, and stages 4 and up are locked.
			if(i < ProgressingStage) //지나온 Stage
			{
				listobj.GetComponent<Raven_ButtonMessage>().functionName = "onReadyPopup";
							
				progessing.SetActive(false);
				Img_Prog.SetActive(false);
				
				listobj.GetComponent< BoxCollider >( ).enabled = true;				
				starobj.GetComponent<UISprite>().spriteName = "Progress_Light";
				colorimg.GetComponent<UISprite>().spriteName = "Progress_Light";
			}
			else
			{
				if(i == ProgressingStage) // 진행 중
				{
					listobj.GetComponent<Raven_ButtonMessage>().functionName = "onReadyPopup";
					
					progessing.SetActive(true);
					Img_Prog.SetActive(false);
					
					listobj.GetComponent< BoxCollider >( ).enabled = true;
				}
				else
				{
					// An empty function name plus a disabled collider makes a locked stage ignore
					// taps, and its lock icon is shown.
					listobj.GetComponent<Raven_ButtonMessage>().functionName = string.Empty;
					
					progessing.SetActive(false);					
					Img_Prog.SetActive(true);
					
					listobj.GetComponent< BoxCollider >( ).enabled = false;
				}
				
				starobj.GetComponent<UISprite>().spriteName = "Progress_Dark";
				colorimg.GetComponent<UISprite>().spriteName = "Progress_Dark";
			}
		}
		
	}
	
	/// <summary>
	/// Acts only when the sender's parent name contains Button_Mode_1vs1, and then takes
	/// onReadyPopup's automatic-start path.
	/// </summary>
	public void OnePVP(MessageArg _arg)
	{
		if(_arg.gameObject.transform.parent.name.Contains("Button_Mode_1vs1")) //1vs1 PVP 모험
		{
			onReadyPopup(null);
		}
	}
	
	
	/// <summary>
	/// Swaps the PvP panel for its ready popup and forwards onReadyPopup to the PvP button.
	/// </summary>
	public void OnPvPReadyPopup() // 실시간 대전 시작버튼 눌렀을때 팝업
	{
		goPvP.SetActive(false);
		goPvpReadyPopup.SetActive(true);
		
		PVPbtn.SendMessage("onReadyPopup");
	}
	/// <summary>
	/// Arcade switches to the loading root, which destroys the menu roots, and loads LoadingScene.
	/// Story saves the in-game state and shows the world map. Boss raid opens the rank popup. The
	/// PvP modes have no branch here.
	/// </summary>
	public void DungeonEnter()
	{
		GameObject objHeroCampos2	= GameObject.Find( StringLookup.GetString2(104009) ).transform.FindChild( "MainUIRoot" ).FindChild("UI_NGUI_2D").FindChild( "ChraterDepart").FindChild( "Player" ).gameObject;
		
		if( GlobalVar.GameMode == EGameMode.E_GM_ARCADE)
		{
			ChangeSceneCamera( ESceneState.E_SS_LOADING );
			
			int nMapID			= 81;
			
			Application.LoadLevel( "LoadingScene" );		
		}
		else if( GlobalVar.GameMode == EGameMode.E_GM_STORY)
		{
			InGameSave.Save();
			
			ShowWorldMap();
		}
		else if(GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
		{
			UIShopManager.Instance.GetPage(eShopType.eRankPopup).OnClick();
		}
	}
	
	
	/// <summary>
	/// Shows the local-map list with only the boss map visible and the return button hidden.
	/// </summary>
	public void ShowBossRade()
	{
		StoryBoard.SetActive(true);
		goLocalMapList.SetActive(true);
		goWorldMap_Button.SetActive(false);
		
		goLocalMap1.SetActive(false);
		goLocalMap2.SetActive(false);
		goLocalMap3.SetActive(false);
		goLocalMap4.SetActive(false);
		goLocalMap5.SetActive(false);
		goBossMap.SetActive(true);
						
		UITopManager.Instance.BackBtn.SetActive(true); 
		UITopManager.Instance.PhotoBtn.SetActive(false); 
	}
	
	/// <summary>
	/// Moves the tutorial FSM to its "Finish" state. fsm is null until Start has reached its end.
	/// </summary>
	public void SendFinishEventToFSM()
	{
		fsm.ChangeState("Finish");
	}
	
	/// <summary>
	/// The quest badge is on when a mission exists for the progressing quest code and its level is
	/// at most the character level. Mission level 10 with character level 12 turns it on; no
	/// mission or a higher level turns it off. The achievement badge follows GetCompleteAchieve.
	/// </summary>
	void DisableObject()
	{
		int nCurrentQuestKey 	= DummyDataManager.Instance.GameUser.m_nProgressingQuestCode;
		MissionData missionData		= DataManager.Instance.GetMissionData(nCurrentQuestKey);
		GameObject obj910	= UiMain.transform.FindChild("MainUIRoot").FindChild("UI_NGUI_2D").FindChild("U_Main").FindChild("UI_Panel").gameObject;
		GameObject obj911	= UiMain.transform.FindChild("MainUIRoot").FindChild("UI_NGUI_2D").FindChild("OutGame_Quest_UI").gameObject;
		
		#region UI main page
		if(missionData == null)
			obj910.transform.FindChild("Mode_Quest").FindChild("Button_Quest_alarmPopup").gameObject.SetActive(false);
		else
		{
			if(missionData.Level <= InGameData.CharItemInfo.Character.Level) // 퀘스트 알림 UI
				obj910.transform.FindChild("Mode_Quest").FindChild("Button_Quest_alarmPopup").gameObject.SetActive(true);
			else if(missionData.Level > InGameData.CharItemInfo.Character.Level)
				obj910.transform.FindChild("Mode_Quest").FindChild("Button_Quest_alarmPopup").gameObject.SetActive(false);
		}
		
		if(DummyDataManager.Instance.AchievementList.GetCompleteAchieve() == true) // 모험 업적, 기록
			obj911.transform.FindChild("Popup_panel_6").FindChild("alarmPopup").gameObject.SetActive(true);
		else
			obj911.transform.FindChild("Popup_panel_6").FindChild("alarmPopup").gameObject.SetActive(false);
		#endregion 
	}
	
	/// <summary>
	/// Fakes button presses with a new GameObject whose name is set to the button being simulated.
	/// The same argument is renamed between calls, so the order of calls in each case decides which
	/// branch runs.
	/// </summary>
	void AutoChangeMenu()
	{
		MessageArg messageArg = new MessageArg();
		messageArg.gameObject = new GameObject();
		
		switch(InGameData.eResultButton)
		{
		case E_RESULT_BUTTON.e_Nothing:
			return;
			
		case E_RESULT_BUTTON.e_AcradeReady:
			messageArg.gameObject.name = "Button_Quest";
			OnSelectGameMode(messageArg);
			GoReadyPopup();
			break;
			
		// Mode_Boss sets boss mode and opens the rank popup through DungeonEnter. GoReadyPopup
		// then shows the boss map, and onReadyPopup requests the friend list.
		case E_RESULT_BUTTON.e_BossReady:
			messageArg.gameObject.name = "Mode_Boss";
			OnSelectGameMode(messageArg);
			GoReadyPopup();
			onReadyPopup(messageArg);
			break;
			
		// Mode_Shop switches to the shop and shows the PvP panel. The renamed PvP argument then
		// sets the mode and opens the rank popup before GoReadyPopup runs.
		case E_RESULT_BUTTON.e_1vs1Ready:
			messageArg.gameObject.name = "Mode_Shop";
			OnSelectGameMode(messageArg);
			messageArg.gameObject.name = "Mode_PVP_1vs1";
			onReadyPopup(messageArg);						
			GoReadyPopup();
			break;
			
		case E_RESULT_BUTTON.e_3vs3Ready:
			messageArg.gameObject.name = "Mode_Shop";
			OnSelectGameMode(messageArg);
			messageArg.gameObject.name = "Mode_PVP_3vs3";
			onReadyPopup(messageArg);						
			GoReadyPopup();
			break;
			
		case E_RESULT_BUTTON.e_friendlyReady:
			messageArg.gameObject.name = "Mode_Shop";
			OnSelectGameMode(messageArg);
			messageArg.gameObject.name = "Button_FriendlyBattle";
			onReadyPopup(messageArg);
			break;
			
		// Every other result enters story mode. StageWorldMap stops at the world map. The rest
		// open the current chapter's local map, and all except StageSelect also take
		// onReadyPopup's automatic-start path.
		case E_RESULT_BUTTON.e_ReStart:
		case E_RESULT_BUTTON.e_NextStage:			
		case E_RESULT_BUTTON.e_PrevStage:
		case E_RESULT_BUTTON.e_StageSelect:
		case E_RESULT_BUTTON.e_StageWorldMap:
		default:
			
			GlobalVar.GameMode = EGameMode.E_GM_STORY; 
			DungeonEnter();	
					
			if(InGameData.eResultButton == E_RESULT_BUTTON.e_StageWorldMap)
				return;
			
			CurrentLocalMapidx(InGameData.currentChapter);
			
			if(InGameData.eResultButton != E_RESULT_BUTTON.e_StageSelect)
				onReadyPopup();
			
			// Cleared so the next Start does not replay the same action.
			InGameData.eResultButton = E_RESULT_BUTTON.e_Nothing;
			break;
		}
	}
	
	/// <summary>
	/// Maps chapter 0 to 4 onto its WorldMap child and hands that child to ShowLocalMap as if it
	/// had been clicked.
	/// </summary>
	void CurrentLocalMapidx(int selectMapIndex)
	{
		GameObject curstoryObject = null;
			
		if(selectMapIndex == 0)
		{
			curstoryObject = StoryBoard.transform.Find("WorldMap").transform.Find("NorthLand").gameObject;
		}
		else if(selectMapIndex == 1)
		{
			curstoryObject = StoryBoard.transform.Find("WorldMap").transform.Find("EastLand").gameObject;
		}
		else if(selectMapIndex == 2)
		{
			curstoryObject = StoryBoard.transform.Find("WorldMap").transform.Find("IceLand").gameObject;
		}
		else if(selectMapIndex == 3)
		{
			curstoryObject = StoryBoard.transform.Find("WorldMap").transform.Find("FalameLand").gameObject;
		}
		else if(selectMapIndex == 4)
		{
			curstoryObject = UIMainManager.Instance.StoryBoard.transform.Find("WorldMap").transform.Find("SkyLand").gameObject;
		}
		
		MessageArg messageArg = new MessageArg();
		messageArg.gameObject = curstoryObject;
		ShowLocalMap(messageArg);
	}
	
		
	public void OnChatPopup( )
	{
		this.Chat.SetActive( true );
	}
	
	public void OffChatPopup( )
	{
		this.Chat.SetActive( false );
	}

	
	/// <summary>
	/// Caps each inventory type at 12 and, for index 0 to 2, creates that starter character with
	/// its default weapon. Any other index only sets the caps and the login step.
	/// </summary>
	void SaveCharacter(int _CharacterIdx)
	{
		//우선시저장 : Max갯수
		DummyDataManager.Instance.GameUser.m_nMaxInvenWeapon 		= 12;
		DummyDataManager.Instance.GameUser.m_nMaxInvenArmor 		= 12;
		DummyDataManager.Instance.GameUser.m_nMaxInvenAccessory 	= 12;
		DummyDataManager.Instance.GameUser.m_nMaxInvenPet 			= 12;
		
		if(_CharacterIdx == 0)
		{
			SaveLukeCharacter();
		}
		else if(_CharacterIdx == 1)
		{
			SaveNyelCharacter();
		}
		else if(_CharacterIdx == 2)
		{                                     
			SaveBangoCharacter();
		}
		
		
		
		DummyDataManager.Instance.DefalutUserInfo.LoginStep = "GameTutorialEnd";
		
	}

	/// <summary>
	/// Registers the character and its weapon with the user and mirrors their codes into
	/// InGameData. It then links them both ways through m_byEquip, EquipCharacterCode and
	/// m_nWeaponISN.
	/// </summary>
	void SaveLukeCharacter()
	{
		//주인공 캐릭터 저장
		CCharacter mInfo = new CCharacter(1000100L, 1000100, 1);
		DummyDataManager.Instance.GameUser.AddCharacter(1000100, mInfo);
		
		//무기 정보 세팅(Default무기)
		CWeaponItem mWeapon	= new CWeaponItem(2000100L, 2000100, 1, 1);
		mWeapon.EquipCharacterCode	= mInfo.ItemCode;
		DummyDataManager.Instance.GameUser.AddWeapon(2000100, mWeapon);
		
		//인게임 데이터에 값 저장
		InGameData.CurrentCharacterCSN 				= 1000100;
		InGameData.CharItemInfo.Character.Code 		= 1000100;
		InGameData.CharItemInfo.Weapon.Code 		= 2000100;
		
		InGameData.WeaponType						= eWeaponType.DualSword;
		
		mInfo.m_byEquip = 1;
		mWeapon.EquipCharacterCode	= 1000100;
		
		mInfo.m_nWeaponISN			= 2000100L;
	}
	
	/// <summary>
	/// Same steps as the first starter, with character code 1000200 and the same dual-sword weapon.
	/// </summary>
	void SaveNyelCharacter()
	{
		//주인공 캐릭터 저장
		CCharacter mInfo = new CCharacter(1000200, 1000200, 1);
		DummyDataManager.Instance.GameUser.AddCharacter(1000200, mInfo);
		
		//무기 정보 세팅(Default무기)
		CWeaponItem mWeapon	= new CWeaponItem(2000100L, 2000100, 1, 1);
		mWeapon.EquipCharacterCode	= mInfo.ItemCode;
		DummyDataManager.Instance.GameUser.AddWeapon(2000100, mWeapon);
		
		//인게임 데이터에 값 저장
		InGameData.CurrentCharacterCSN 				= 1000200;
		InGameData.CharItemInfo.Character.Code 		= 1000200;
		InGameData.CharItemInfo.Weapon.Code 		= 2000100;
		
		InGameData.WeaponType						= eWeaponType.DualSword;
		
		mInfo.m_byEquip = 1;
		mWeapon.EquipCharacterCode	= 1000200;
		
		mInfo.m_nWeaponISN			= 2000100L;
	}
	
	/// <summary>
	/// Same steps with character code 1000300, weapon 2008700 and the dual-axe weapon type.
	/// </summary>
	void SaveBangoCharacter()
	{
		//주인공 캐릭터 저장
		CCharacter mInfo = new CCharacter(1000300, 1000300, 1);
		DummyDataManager.Instance.GameUser.AddCharacter(1000300, mInfo);
		
		//무기 정보 세팅(Default무기)
		CWeaponItem mWeapon	= new CWeaponItem(2008700L, 2008700, 1, 1);
		mWeapon.EquipCharacterCode	= mInfo.ItemCode;
		DummyDataManager.Instance.GameUser.AddWeapon(2008700, mWeapon);
		
		//인게임 데이터에 값 저장
		InGameData.CurrentCharacterCSN 				= 1000300;
		InGameData.CharItemInfo.Character.Code 		= 1000300;
		InGameData.CharItemInfo.Weapon.Code 		= 2008700;
		
		InGameData.WeaponType						= eWeaponType.DualAxe;
		
		mInfo.m_byEquip = 1;
		mWeapon.EquipCharacterCode	= 1000300;
		
		mInfo.m_nWeaponISN			= 2008700L;
	}
	
	/// <summary>
	/// Opens the ready step for the current mode. Story messages StoryBtn and shows the one-based
	/// chapter and stage. Boss raid returns to the main root and shows the boss map. 1vs1 and
	/// arcade open the game-ready page. 3vs3 asks for two recommended friends and continues in
	/// OnRecommendFriendList.
	/// </summary>
	public void GoReadyPopup() // 일반 전투 시작, 보스 시작
	{
		if(GlobalVar.GameMode == EGameMode.E_GM_STORY)
		{
			StoryBtn.SendMessage("onReadyPopup");
			UITopManager.Instance.CurrnetStage.SetActive(true);
			UITopManager.Instance.CurrnetStage.transform.FindChild("Label_ChapterNmber").GetComponent<UILabel>().text = (InGameData.currentChapter+1).ToString();
			UITopManager.Instance.CurrnetStage.transform.FindChild("Label_StageNmber").GetComponent<UILabel>().text = (InGameData.currentStage+1).ToString();
		}
		else if(GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
		{
			ChangeSceneCamera(ESceneState.E_SS_MAIN);
			ShowBossRade();
			UITopManager.Instance.CurrnetStage.SetActive(true);
			UITopManager.Instance.CurrnetStage.transform.FindChild("Label_ChapterNmber").GetComponent<UILabel>().text = (InGameData.currentChapter+1).ToString();
			UITopManager.Instance.CurrnetStage.transform.FindChild("Label_StageNmber").GetComponent<UILabel>().text = (InGameData.currentStage+1).ToString();	
		}
		else if(GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
		{
			PVPGameMode.Instance.SetPVPMyInfo();
			UIShopManager.Instance.GetPage(eShopType.eGameReady).OnClick();
		}	
		else if(GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3)
		{
			string strGameCode	= FenretoRanking.GameCode_Init;
			string strMode		= FenretoRanking.GetCurrentRankMode();
			string strPlayerID	= DummyDataManager.Instance.DefalutUserInfo.PlayerID;
			
			PVPGameMode.Instance.SetPVPMyInfo();
			
			FenretoRankingRecommendFriendList.Request(strGameCode, strMode, strPlayerID, 2, 10, 0, OnRecommendFriendList);
		}
		else if( GlobalVar.GameMode == EGameMode.E_GM_ARCADE)
		{
			UIShopManager.Instance.GetPage(eShopType.eGameReady).OnClick();
		}
	}
	
	/// <summary>
	/// Does nothing when HighLight is unassigned; otherwise it sizes the overlay and hides it.
	/// </summary>
	private void initHighLight()
	{
		if(null != HighLight)
		{
			ResizeHighLight();
			HighLight.SetActive(false);
		}
	}
	
	/// <summary>
	/// Sets the overlay alpha to 0.5 and sizes its texture to the screen in pixels at call time, so
	/// a later resolution change needs another call.
	/// </summary>
	public void ResizeHighLight()
	{
		CamHole_Control cam_control = HighLight.transform.FindChild("Camera").GetComponent<CamHole_Control>();
		if(null != cam_control)
		{
			cam_control.alpha = 0.5f;
			UITexture uiTexture = cam_control.GetComponent< UITexture >( );
			// 너비와 높이를 지정한다.
			uiTexture.width 	= Screen.width;
			uiTexture.height 	= Screen.height;			
		}
	}
	
	#region Cupon Event
	public void onActiveCuponBtn()
	{
		
	}
	#endregion
	
	/// <summary>
	/// Reads the stage number from the Stage_Num label under the sender's parent. Text that is not
	/// an integer throws FormatException.
	/// </summary>
	public void ShowStageInfoToolTip(MessageArg _arg)
	{
		GameObject obj = _arg.gameObject.transform.parent.gameObject;
		int nStage = int.Parse(obj.transform.FindChild("Stage_Num").GetComponent<UILabel>().text);
	}
	
	/// <summary>
	/// Static callback for the 3vs3 friend request. A null result does nothing. Exactly two entries
	/// fill both friend slots, and any other count keeps the earlier slot values. Every non-null
	/// result, empty included, opens the PvP ready page.
	/// </summary>
	private static void OnRecommendFriendList(List<FenretoRankingRecommendFriendList.Friend> res)
	{
		if(res == null)
			return;
		
		if(res.Count == 2)
		{
			PVPGameMode.Instance.FriendInfo1 = res[0].extraInfo.user;
			PVPGameMode.Instance.FriendInfo2 = res[1].extraInfo.user;
		}
		
		UIShopManager.Instance.GetPage(eShopType.ePVPReady).OnClick();
	}
}
