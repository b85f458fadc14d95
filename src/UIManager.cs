/*
 * Every window is reached through one Panel field on the single UIManager instance: Show(true)
 * asks Load for the prefab and keeps the one live copy in obj, and Show(false) destroys it again.
 * Awake registers the instance and creates any UI cameras the scene did not assign. The indicator
 * and middle notice bar hold one handle or coroutine each, so a new call replaces the earlier one.
 * Atlases are loaded from Resources on request and cached in private fields.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The registry of the game's UI windows. It sits on the UI root, survives scene loads and keeps one
/// handle per window: a handle loads its prefab (from Resources, or from an asset bundle when its
/// bundle id is above zero) and Show(true) creates the window under the UI root, Show(false)
/// closes and destroys it again, so a null obj means the window is closed.
/// </summary>
public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and cleared only by that same instance in OnDestroy; Panel.Show reads
	/// it to parent new windows under the UI root.
	/// </summary>
	public static UIManager Instance = null;

	/// <summary>
	/// One window. path and bundle say where its prefab is; type is the component its root carries.
	/// </summary>
	[System.Serializable]
	public class Panel
	{
		public string path;
		/// <summary>
		/// Zero or below loads from Resources only; a positive value tries the asset bundle first.
		/// </summary>
		public int bundle = 0;
		/// <summary>
		/// When null, Resources.Load runs untyped; when it is a component type, the load looks for
		/// that component's asset at path.
		/// </summary>
		public System.Type type;
		/// <summary>
		/// The live window; Show(false) sets it back to null, and IsShow and SetText test it.
		/// </summary>
		public GameObject obj = null;

		public Panel(string path, System.Type type = null)
		{
			this.path = path;
			this.type = type;
		}

		/// <summary>
		/// Returns the prefab; the callers instantiate it themselves or through Show.
		/// </summary>
		public GameObject Load()
		{
			GameObject prefab = null;

			// If the bundle yields nothing, or something that is not a GameObject (the as cast
			// gives null), the code below falls back to Resources with the same path.
			if (0 < bundle)
			{
				prefab = AssetBundleManager.Instance.GetUI(path, bundle, null) as GameObject;
			}

			if (prefab == null)
			{
				// A typed load returns the component itself, so its gameObject is taken; e.g.
				// Adventure, typed UIAdventure, yields the UIAdventure and then the object that
				// carries it.
				Object loaded = (type == null) ? Resources.Load(path) : Resources.Load(path, type);
				if (loaded is Component)
				{
					prefab = ((Component)loaded).gameObject;
				}
				else
				{
					// An untyped load that returns a non-GameObject asset becomes null here, which
					// Show treats as a missing prefab.
					prefab = loaded as GameObject;
				}
			}

			return prefab;
		}

		public void Show(bool show)
		{
			if (show)
			{
				// An existing copy is reused, so a second Show(true) only reactivates it and never
				// makes a duplicate.
				if (obj == null)
				{
					GameObject prefab = Load();
					if (prefab == null)
					{
						// With no prefab, obj stays null: the window is simply not shown and
						// IsShow stays false.
						return;
					}

					obj = Instantiate(prefab) as GameObject;
					// Instantiate appends "(Clone)" to the name; this restores the prefab's name.
					obj.name = prefab.name;
					// Without a UIManager the window stays at the scene root.
					if (UIManager.Instance != null)
					{
						obj.transform.parent = UIManager.Instance.transform;
					}
					// Parenting keeps the world position and scale, so both are reset to sit at
					// the UI root's origin with its scale.
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = Vector3.one;
				}

				// Also reactivates a live window that was deactivated elsewhere.
				obj.SetActive(true);
			}
			else if (obj != null)
			{
				// The window goes at once (its OnDisable and OnDestroy run now, before the next
				// window shows).
				DestroyImmediate(obj);
				obj = null;
			}
		}

		public bool IsShow()
		{
			// False both while closed and while the copy exists but is inactive.
			return obj != null && obj.activeSelf;
		}

		/// <summary>
		/// Writes the text of the window's first label; nothing happens while the window is closed.
		/// </summary>
		public void SetText(string text)
		{
			if (obj == null)
			{
				return;
			}

			// Takes the first label found on the window or its children; GetComponentInChildren by
			// default skips inactive objects.
			UILabel label = obj.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = text;
			}
		}
	}

	/// <summary>
	/// Each field names a window by its Resources path; the typed ones load their prefab through
	/// the given component type.
	/// </summary>
	public Panel ActivityIndicator = new Panel("Prefabs/UI/ActivityIndicator");
	public Panel Adventure = new Panel("Prefabs/UI/Adventure", typeof(global::UIAdventure));
	public Panel Adventure_Chapter_01 = new Panel("Prefabs/UI/Adventure_Chapter_01");
	public Panel Adventure_Chapter_02 = new Panel("Prefabs/UI/Adventure_Chapter_02");
	public Panel Adventure_Chapter_03 = new Panel("Prefabs/UI/Adventure_Chapter_03");
	public Panel Adventure_Chapter_04 = new Panel("Prefabs/UI/Adventure_Chapter_04");
	public Panel Adventure_Chapter_05 = new Panel("Prefabs/UI/Adventure_Chapter_05");
	public Panel Adventure_Chapter_06 = new Panel("Prefabs/UI/Adventure_Chapter_06");
	public Panel Adventure_Chapter_07 = new Panel("Prefabs/UI/Adventure_Chapter_07");
	public Panel Adventure_Chapter_08 = new Panel("Prefabs/UI/Adventure_Chapter_08");
	public Panel Adventure_Chapter_09 = new Panel("Prefabs/UI/Adventure_Chapter_09");
	public Panel Adventure_Chapter_10 = new Panel("Prefabs/UI/Adventure_Chapter_10");
	public Panel Adventure_Chapter_11 = new Panel("Prefabs/UI/Adventure_Chapter_11");
	public Panel Adventure_Chapter_12 = new Panel("Prefabs/UI/Adventure_Chapter_12");
	public Panel Adventure_Chapter_13 = new Panel("Prefabs/UI/Adventure_Chapter_13");
	public Panel Adventure_Chapter_14 = new Panel("Prefabs/UI/Adventure_Chapter_14");
	public Panel Adventure_Chapter_15 = new Panel("Prefabs/UI/Adventure_Chapter_15");
	public Panel Adventure_Chapter_Boss = new Panel("Prefabs/UI/Adventure_Chapter_Boss");
	public Panel AdventureResult = new Panel("Prefabs/UI/AdventureResult");
	public Panel Arcade_Complete = new Panel("Prefabs/UI/Arcade_Complete");
	public Panel Attendance = new Panel("Prefabs/UI/Attendance", typeof(global::Attendance));
	public Panel BlackSmith = new Panel("Prefabs/UI/BlackSmith");
	public Panel BossRaidDiscovery = new Panel("Prefabs/UI/BossRaidDiscovery", typeof(global::BossRaidDiscoveryPopup));
	public Panel BossRaidList = new Panel("Prefabs/UI/BossRaidList", typeof(global::BossRaidList));
	public Panel BossRaidPopup = new Panel("Prefabs/UI/BossRaidPopup", typeof(global::UIBossRaidReadyPopup));
	public Panel BossRaidResult = new Panel("Prefabs/UI/BossRaidResult");
	public Panel BuyEventWindow = new Panel("Prefabs/UI/BuyEventWindow", typeof(global::BuyEventWindow));
	public Panel CharacterChange = new Panel("Prefabs/UI/CharacterChange", typeof(global::CharacterSelect));
	public Panel Chat = new Panel("Prefabs/UI/Chat", typeof(global::UI_Chat));
	public Panel ChatAlarm = new Panel("Prefabs/UI/ChatAlarm");
	public Panel Complete_BG = new Panel("Prefabs/UI/Complete_BG");
	public Panel CRMPopup = new Panel("Prefabs/UI/CRMPopup");
	public Panel CurrentEquipmentSlot = new Panel("Prefabs/UI/CurrentEquipmentSlot", typeof(global::CurrentEquipmentSlot));
	public Panel DailyAdventure = new Panel("Prefabs/UI/DailyAdventure", typeof(global::DailyAdventurePopup));
	public Panel DequpleGacha_Ef = new Panel("Prefabs/UI/DequpleGacha_Ef", typeof(global::UIDequpleGacha));
	public Panel Dialog = new Panel("Prefabs/UI/Dialog");
	public Panel EnchantBuffPopup = new Panel("Prefabs/UI/EnchantBuffPopup", typeof(global::EnchantBuffPopup));
	/// <summary>
	/// Loads the GetItemPopup prefab through its SetPopup component; nothing is loaded from a path
	/// named EnchantPopup.
	/// </summary>
	public Panel EnchantPopup = new Panel("Prefabs/UI/GetItemPopup", typeof(global::SetPopup));
	public Panel Equipmentbook = new Panel("Prefabs/UI/Equipmentbook");
	public Panel Friend = new Panel("Prefabs/UI/Friend", typeof(global::UIFacebookFriendList));
	public Panel Game_BI = new Panel("Prefabs/UI/Game_BI");
	public Panel GameReady = new Panel("Prefabs/UI/GameReady", typeof(global::UIReadyPopup));
	public Panel Guild_Info = new Panel("Prefabs/UI/Guild_Info", typeof(global::UIGuildInfoViewer));
	public Panel Guild_Management = new Panel("Prefabs/UI/Guild_Management", typeof(global::UIGuildManagement));
	public Panel Guild_Search = new Panel("Prefabs/UI/Guild_Search");
	public Panel Guild_Setting = new Panel("Prefabs/UI/Guild_Setting", typeof(global::UIGuildSetting));
	public Panel Guild_UI_InGame = new Panel("Prefabs/UI/Guild_UI_InGame");
	public Panel GuildWar_Loading = new Panel("Prefabs/UI/GuildWar_Loading", typeof(global::UIGuildWar_Loading));
	public Panel GuildWar_Ready = new Panel("Prefabs/UI/GuildWar_Ready", typeof(global::UIGuildWar_Ready));
	public Panel GuildWar_Search = new Panel("Prefabs/UI/GuildWar_Search", typeof(global::UIGuildWar_Search));
	public Panel HighLightHole = new Panel("Prefabs/UI/HighLightHole");
	public Panel InGameCrystalShop = new Panel("Prefabs/UI/InGameCrystalShop");
	public Panel Inventory = new Panel("Prefabs/UI/Inventory", typeof(global::Inventory));
	public Panel ItemShop = new Panel("Prefabs/UI/ItemShop", typeof(global::UIShop));
	public Panel Loading = new Panel("Prefabs/UI/Loading");
	public Panel LoadingTutorial = new Panel("Prefabs/UI/LoadingTutorial");
	public Panel Login = new Panel("Prefabs/UI/Login");
	public Panel Main = new Panel("Prefabs/UI/Main", typeof(global::UIMain));
	public Panel MainButton = new Panel("Prefabs/UI/MainButton");
	public Panel MakeGuild = new Panel("Prefabs/UI/MakeGuild", typeof(global::UICreateGuild));
	public Panel Message_Box = new Panel("Prefabs/UI/Message_Box");
	public Panel Message_Info = new Panel("Prefabs/UI/Message_Info");
	public Panel Mission = new Panel("Prefabs/UI/Mission", typeof(global::UIMission));
	public Panel MissionNotice = new Panel("Prefabs/UI/MissionNotice");
	public Panel MissionPeriod = new Panel("Prefabs/UI/MissionPeriod", typeof(global::UIMission_Period));
	public Panel OutGame_Tutorial_Quest = new Panel("Prefabs/UI/OutGame_Tutorial_Quest");
	public Panel OutgameTutorial = new Panel("Prefabs/UI/OutgameTutorial");
	public Panel OutGameTutorialObj = new Panel("Prefabs/UI/OutGameTutorialObj");
	public Panel Patch = new Panel("Prefabs/UI/Patch", typeof(global::UIPatch));
	public Panel Pet = new Panel("Prefabs/UI/Pet", typeof(global::Pet));
	public Panel PlayerVisit = new Panel("Prefabs/UI/PlayerVisit", typeof(global::PlayerVisit));
	public Panel Post = new Panel("Prefabs/UI/Post");
	public Panel PVP_Loading = new Panel("Prefabs/UI/PVP_Loading", typeof(global::UIPVP_Loading));
	public Panel PVP_Rank = new Panel("Prefabs/UI/PVP_Rank", typeof(global::UIPVP_Rank));
	public Panel PVP_Ready = new Panel("Prefabs/UI/PVP_Ready");
	public Panel PVP_UI_InGame = new Panel("Prefabs/UI/PVP_UI_InGame");
	public Panel Ranking = new Panel("Prefabs/UI/Ranking");
	public Panel RankingRewardList = new Panel("Prefabs/UI/RankingRewardList", typeof(global::RankingRewardList));
	public Panel RareBossTutorial = new Panel("Prefabs/UI/RareBossTutorial", typeof(global::UIAnchor));
	public Panel RavenMission = new Panel("Prefabs/UI/RavenMission", typeof(global::RavenMission));
	public Panel SelectDifficulty = new Panel("Prefabs/UI/SelectDifficulty", typeof(global::SelectDifficulty));
	public Panel ShopPopup = new Panel("Prefabs/UI/ShopPopup");
	public Panel Smithy = new Panel("Prefabs/UI/Smithy", typeof(global::Smithy));
	public Panel SmithyAdvicePopup = new Panel("Prefabs/UI/SmithyAdvicePopup", typeof(global::UISmithyAdvicePopup));
	public Panel SocialLoginPopup = new Panel("Prefabs/UI/SocialLoginPopup", typeof(global::SocialLoginPopup));
	public Panel StageStart_DailyAdventure = new Panel("Prefabs/UI/StageStart_DailyAdventure");
	public Panel StageStart_Exceed = new Panel("Prefabs/UI/StageStart_Exceed");
	public Panel StageStart_PVP = new Panel("Prefabs/UI/StageStart_PVP");
	public Panel StageStart_Rade = new Panel("Prefabs/UI/StageStart_Rade");
	public Panel StageStart_Story = new Panel("Prefabs/UI/StageStart_Story");
	public Panel StageStart_Title = new Panel("Prefabs/UI/StageStart_Title");
	public Panel StartScene = new Panel("Prefabs/UI/StartScene");
	public Panel StoreBox = new Panel("Prefabs/UI/StoreBox", typeof(global::GoldBoxScene));
	public Panel Story_Fail = new Panel("Prefabs/UI/Story_Fail");
	public Panel TextNoticeUI = new Panel("Prefabs/UI/TextNoticeUI");
	public Panel TextureTutorial = new Panel("Prefabs/UI/TextureTutorial");
	public Panel ToolTip_Sliding = new Panel("Prefabs/UI/ToolTip_Sliding", typeof(global::ToolTip_Sliding));
	public Panel Top = new Panel("Prefabs/UI/Top", typeof(global::UITopBar));
	public Panel Training = new Panel("Prefabs/UI/Training", typeof(global::Training));
	public Panel TutorialIcon = new Panel("Prefabs/UI/TutorialIcon");
	public Panel TutorialList = new Panel("Prefabs/UI/TutorialList");
	public Panel TutorialPopup = new Panel("Prefabs/UI/TutorialPopup", typeof(global::CDlgPopup));
	public Panel TutorialSkip = new Panel("Prefabs/UI/TutorialSkip");
	public Panel TutorialSmithyEffect = new Panel("Prefabs/UI/TutorialSmithyEffect");
	public Panel UI_InGame = new Panel("Prefabs/UI/UI_InGame");
	public Panel MiddleNoticeBar = new Panel("Prefabs/UI/MiddleNoticeBar");
	/// <summary>
	/// The five in-game result panels opened by LoadInGameResult(0..4).
	/// </summary>
	public Panel[] InGameResultPanels = new Panel[]
	{
		new Panel("Prefabs/UI/InGameResult_0"),
		new Panel("Prefabs/UI/InGameResult_1"),
		new Panel("Prefabs/UI/InGameResult_2"),
		new Panel("Prefabs/UI/InGameResult_3"),
		new Panel("Prefabs/UI/InGameResult_4"),
	};

	// Cameras of the UI root; the scene assigns them, missing ones are made in Awake.
	public GameObject OutGameUICamera = null;
	/// <summary>
	/// Like PvpInGameUICamera, created inactive when missing; the show methods below switch them on
	/// and off.
	/// </summary>
	public GameObject InGameUICamera = null;
	public GameObject PvpInGameUICamera = null;

	/// <summary>
	/// Resources paths read only when the Load_ methods run, so a changed path applies to the next
	/// load.
	/// </summary>
	public string OutGameTutorialAtlasPath = "UI/Atlas/OutGameTutorialAtlas";
	public string OutGameNpcAtlasPath = "UI/Atlas/OutGameNpcAtlas";
	public string InGameNpcAtlasPath = "UI/Atlas/InGameNpcAtlas";

	/// <summary>
	/// The out-game tutorial's state machine, set by OutGameEventTutorial.
	/// </summary>
	public PlayMakerFSM fsm = null;

	/// <summary>
	/// Filled by the Load_ methods; only tutorialAtlas is loaded again on request, through
	/// GetTutorialImg.
	/// </summary>
	private UIAtlas tutorialAtlas = null;
	private UIAtlas outGameNpcAtlas = null;
	private UIAtlas inGameNpcAtlas = null;

	/// <summary>
	/// The indicator from StartIndicator, held so that a new start or StopIndicator ends it; this
	/// field holds only one at a time.
	/// </summary>
	private IIndicator indicator = null;
	/// <summary>
	/// The running auto-hide timer of the middle notice bar; null while none runs.
	/// </summary>
	private Coroutine middleNoticeRoutine = null;

	void Awake()
	{
		// A second UIManager destroys itself, so the first one keeps its open windows and cameras.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		// The windows and cameras parented under this object survive scene loads with it.
		DontDestroyOnLoad(gameObject);

		// Only the cameras the scene left unassigned are made: the out-game one active, the
		// in-game ones inactive.
		if (OutGameUICamera == null) OutGameUICamera = MakeCamera("OutGameUICamera", true);
		if (InGameUICamera == null) InGameUICamera = MakeCamera("InGameUICamera", false);
		if (PvpInGameUICamera == null) PvpInGameUICamera = MakeCamera("PvpInGameUICamera", false);
	}

	void OnDestroy()
	{
		// Only the registered instance clears the static, so a duplicate destroyed in Awake leaves
		// it in place.
		if (Instance == this)
		{
			Instance = null;
		}
	}

	private GameObject MakeCamera(string cameraName, bool active)
	{
		GameObject cam = new GameObject(cameraName);
		// Parented under the UI root so the camera persists with it.
		cam.transform.parent = transform;
		cam.AddComponent<Camera>();
		cam.SetActive(active);
		return cam;
	}

	//********** Cameras **********
	public GameObject getOutGameUICamera()
	{
		return OutGameUICamera;
	}

	public void showIngameUICamera(bool show)
	{
		if (InGameUICamera != null)
		{
			InGameUICamera.SetActive(show);
		}
	}

	public void showPvpIngameUICamera(bool show)
	{
		if (PvpInGameUICamera != null)
		{
			PvpInGameUICamera.SetActive(show);
		}
	}

	public void showLoginPanel(bool show = true)
	{
		Login.Show(show);
	}

	//********** Indicator **********
	public void StartIndicator(string message)
	{
		// Ends any earlier indicator first; otherwise its handle would be overwritten and it could
		// no longer be stopped.
		StopIndicator();
		indicator = IndicatorManager.StartIndicator(message, false, true);
	}

	public void StopIndicator()
	{
		if (indicator != null)
		{
			IndicatorManager.StopIndicator(indicator);
			indicator = null;
		}
	}

	/// <summary>
	/// Shows the indicator, lets one frame draw it, then calls the named method on target and stops
	/// the indicator.
	/// </summary>
	public void StartIndicatorAndExecMethod(MonoBehaviour target, string methodName)
	{
		// This handle is local, not the indicator field, so StopIndicator does not end it and it
		// can run alongside one from StartIndicator.
		IIndicator execIndicator = IndicatorManager.StartIndicator(string.Empty, false, true);
		StartCoroutine(CoExecMethod(target, methodName, execIndicator));
	}

	private IEnumerator CoExecMethod(MonoBehaviour target, string methodName, IIndicator execIndicator)
	{
		// Waits one frame so the indicator is drawn before the called method, which may take long,
		// runs.
		yield return null;

		try
		{
			if (target != null)
			{
				// SendMessage calls methodName on every MonoBehaviour of target's object; with no
				// receiver Unity logs an error.
				target.SendMessage(methodName);
			}
		}
		finally
		{
			// The finally stops the indicator even when the called method throws.
			IndicatorManager.StopIndicator(execIndicator);
		}
	}

	//********** Middle notice bar **********
	public void MiddleNoticeBarTime(string message, float time)
	{
		// Cancels the earlier timer and closes the bar, so the new message gets a fresh window and
		// its full time; e.g. a 3 s notice replaced after 1 s by a 2 s one is hidden 2 s later,
		// not at the old 3 s mark.
		MiddleNoticeBarOff();

		MiddleNoticeBar.Show(true);
		// Comes after Show because SetText does nothing while obj is null, as when the prefab
		// failed to load.
		MiddleNoticeBar.SetText(message);
		// time is in seconds of scaled time (WaitForSeconds), so with Time.timeScale at 0 the bar
		// stays up.
		middleNoticeRoutine = StartCoroutine(CoMiddleNoticeBarOff(time));
	}

	public void MiddleNoticeBarOff()
	{
		if (middleNoticeRoutine != null)
		{
			StopCoroutine(middleNoticeRoutine);
			middleNoticeRoutine = null;
		}

		MiddleNoticeBar.Show(false);
	}

	private IEnumerator CoMiddleNoticeBarOff(float time)
	{
		yield return new WaitForSeconds(time);
		// Cleared before hiding so a later MiddleNoticeBarOff does not try to stop a coroutine
		// that has finished.
		middleNoticeRoutine = null;
		MiddleNoticeBar.Show(false);
	}

	//********** Screens **********
	public void ShowAdventureUI()
	{
		// The story mode is set before the stage map is pushed, which then opens in that mode.
		GlobalVar.GameMode = EGameMode.E_GM_STORY;
		GameClient.Instance.PushStage(UIStats.e_STAGEMAP);
		UITopBar.Instance.IsBackButton(true);
	}

	public void showCID_connectionPopup_Tutorial()
	{
		SocialLoginPopup.Show(true);
		// The popup is not pushed as a stage, so the current stage is set by hand.
		GameClient.Instance.CurrentStage = UIStats.e_SOCIALLOGINPOPUP;
	}

	/// <summary>
	/// The account link went through while the link popup was open: the popup closes.
	/// </summary>
	public void callbackSocialPopup()
	{
		// Nothing to close while the popup is not open.
		if (SocialLoginPopup.obj == null)
		{
			return;
		}

		global::SocialLoginPopup popup = SocialLoginPopup.obj.GetComponent<global::SocialLoginPopup>();
		if (popup != null)
		{
			popup.close();
		}
	}

	/// <summary>
	/// Closes every ready popup before a stage is loaded.
	/// </summary>
	public void ReadyPopupDestory()
	{
		// Show(false) on a closed panel does nothing, so every ready popup can be closed whatever
		// is open.
		GameReady.Show(false);
		PVP_Ready.Show(false);
		GuildWar_Ready.Show(false);
		BossRaidPopup.Show(false);
	}

	public void LoadInGameResult(int index)
	{
		// index must be 0 to 4; any other value throws IndexOutOfRangeException.
		InGameResultPanels[index].Show(true);
	}

	public void LoadFadeOff()
	{
		// Destroys the loading window; it does nothing if the window is not open.
		Loading.Show(false);
	}

	public void LoadObjectFadeOff()
	{
		LoadingTutorial.Show(false);
	}

	//********** Atlases **********
	public void Load_OutGameTutorialImg()
	{
		// The as cast gives null when no atlas is at the path.
		tutorialAtlas = Resources.Load(OutGameTutorialAtlasPath, typeof(global::UIAtlas)) as UIAtlas;
	}

	public UIAtlas GetTutorialImg()
	{
		// Loads on first use; if nothing loads, the field stays null and each call tries again.
		if (tutorialAtlas == null)
		{
			Load_OutGameTutorialImg();
		}

		return tutorialAtlas;
	}

	public void Load_OutGameNpcImage()
	{
		outGameNpcAtlas = Resources.Load(OutGameNpcAtlasPath, typeof(global::UIAtlas)) as UIAtlas;
	}

	public void Load_InGameNpcImage()
	{
		inGameNpcAtlas = Resources.Load(InGameNpcAtlasPath, typeof(global::UIAtlas)) as UIAtlas;
	}
}
