/*
 * Drives the in-stage pause panel, play timer and stage-end detection, and resets the shared
 * InGameData state when the player restarts or leaves. Awake publishes the component through the
 * static Instance, hides the pause panel, finds mode-specific UI through InitializeUI, and makes
 * sure a cinematic effects object exists. Once the stage is loaded, Update freezes time while the
 * pause panel is open, adds frame time to InGameData.fGamePlaytime by game-mode rules, and checks
 * each mode's end condition. When a stage ends, StageEnd and bStageEnd are set and the
 * OpenResultPopUp coroutine starts; from then on Update returns early, so it does not start the
 * popup again. The pause, option, restart and exit handlers move GameClient's UI state and
 * Time.timeScale together.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using JsonFx.Json;
using Util;
using Nettention.Proud;
using LitJson;

public partial class InGamePause : MonoBehaviour
{

    [HideInInspector] public float timeScale = 1.0f;
    [HideInInspector] public float waitForSeconds = 3f;
    [HideInInspector] public PlayerStateFSMGeneral.FSMState finishedPlayerMotion = PlayerStateFSMGeneral.FSMState.Condition;

    /// <summary>
    /// Assigned in Awake, so the most recently awakened component wins; Update itself reaches the
    /// boss raid fail popup through this reference.
    /// </summary>
    [HideInInspector] public static InGamePause Instance;
    public GameObject PauseObj;
    public GameObject ShopButton;
    public GameObject Status;
    public GameObject InGameBoard;
    public GameObject Pause_Button;
    public GameObject Joypad;

    public GameObject InGameReward;
    public GameObject InGameStoryResult;
    public GameObject InGameArcadeResult;
    public GameObject InGamePVPResult;
    public GameObject InGameGuildResult;

    private bool PvpResult = false;
    /// <summary>
    /// Once true, Update stops accumulating play time and skips every end check; the public
    /// bStageEnd is always set to the same value alongside it.
    /// </summary>
    private bool StageEnd;
    private bool OffRewardPopUp = false;

    private float CurrentScore = 0f;

    private GameObject StageGold;
    private GameObject PvpWinObj;
    private GameObject PvpLoseObj;

    private UISprite ExpAmount;
    private GameObject Complet_BG;
    private GameObject ModeName;
    private UILabel timeLimit;
    private float fSRank_ClearTime = 0;
    [HideInInspector] public GameObject FirstRewardObject;
    [HideInInspector] public GameObject SecondRewardObject;
    private GameObject StoryFail;
    private GameObject StorySuccess;
    private GameObject goPanel;
    private bool bDailyAdventureClear;
    #region UI AREA
    [HideInInspector]
    public UILabel lbDamage;
    [HideInInspector]
    public UILabel lbHit;
    [HideInInspector]
    public UILabel lbHitCount;
    [HideInInspector]
    public UILabel lbDamageCount;
    [HideInInspector]
    public UILabel lbCurrentStage;
    [HideInInspector]
    public UILabel lbCurrentCharacterLevel;
    #endregion
    public GameObject FadeOut;
    [HideInInspector]
    public bool bStageEnd = false;

    public float tempTimeScale = 1f;
    [HideInInspector] public GameObject objRewardItem;
    [HideInInspector] public GameObject objRewardItemStat;
    [HideInInspector] public GameObject objGuildnfo;
    [HideInInspector] public CRewardInfo rewardInfo;

    private int rewardGuildExp = 0;
    private int rewardGuildPoint = 0;
    private int rewardGuildCP = 0;

    private bool bCinematicEffect = false;
    private bool bCinematicEffectEnd;
    private GameObject cinematicObject;
    private CinematicController cinematicController;

    /// <summary>
    /// Awake resets this to false; Update ends the stage when it is true in quest mode and in
    /// monster-clear stages of the other non-PVP, non-raid modes.
    /// </summary>
    private bool isStageClear = false;

	public bool IsStageClear {
		get {
			return  isStageClear; 
		}
	}

    private float accum = .0f; // FPS accumulation over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private float fps = .0f; // 출력할때 사용한다.
    /// <summary>
    /// Awake seeds timeleft with this half-second interval.
    /// </summary>
    private float updateInterval = .5f;
    private UILabel lbFPS;

    public GameObject ModePopUp;
    public InGameOption inGameOption;
    public GameObject optionPoup;
    public RevivabilityPopup revivabilityPopup;

    private bool bContinuePopup = false;
    [HideInInspector]
    public bool bShowFullInvenMessageBox = false;

    [HideInInspector]
    public List<CRewardInfo> adventureRewardList;
    [HideInInspector]
    public Transform BoxOpenEffect;
    [HideInInspector]
    public Transform BoxDropEffect;
    [HideInInspector]
    public GameObject objResultPopup;
    [HideInInspector]
    public bool bSkipFlag = false;
    [HideInInspector]
    public Transform RetryBtn;
    bool quest04Flag = false;
    private bool bOnceCameraDirection = false;
    /// <summary>
    /// While true, Update adds no frame time to InGameData.fGamePlaytime in any mode.
    /// </summary>
    private bool appPause;


    int m_iClickAdventureBtn = (int)eClickAdventureBtn.Retry;
	[HideInInspector]
    public eClickAdventureBtn ClickAdventureBtn = eClickAdventureBtn.None; 
	
	private bool m_bGiveItem = false;
	
	private bool m_bPostFlag_PVP = false;
	
	
	private bool prevStageClicked;
	private bool nextStageClicked;

	public float fNormalYAxisValue = 0;

    public GameObject InGameBossRaidResult;
	public BossRaidFailPopup bossRaidFailePopup;
	[HideInInspector] public CRewardInfo rewardItemBoss;
	[HideInInspector] public bool PostFlag_Boss = false;
	[HideInInspector] public Transform ItemBox_BossRaid;
	[HideInInspector] public bool bSkipFlag_BossRaid = false;

	private CRewardInfo RewardItemInfo_Daily;
	private GameObject objRewardInfo;
	public bool bPostFlag_Daily = false;
	private Transform BoxOpenEffect_Daily;
	private Transform BoxDropEffect_Daily;
	[HideInInspector]
	public Transform ItemBox_Daily;
	[HideInInspector]
	public bool bSkipFlag_Daily = false;

	private int ITEM_REWARD_VALUE = 3;

	private PVPResult pvpResult = PVPResult.None;
	#region MonoBehaviour Functions
	void Awake ()
	{
		// Set before InitializeUI and everything else, because Update's boss raid branch reaches
		// the fail popup through Instance.
		Instance = this;
        appPause = false;
		// The panel must start hidden: Update forces Time.timeScale to 0 every frame while it is
		// active.
		PauseObj.SetActive (false);
        FadeOut.transform.GetComponent<TweenAlpha>().Play(false);

		InitializeUI ();
		timeleft = updateInterval;

		// In non-PVP modes InitializeUI has just found and filled this label, so the nickname
		// written here replaces that text; where the label was never assigned, the null check
		// skips it.
		if (lbCurrentStage != null) {
			if(DummyDataManager.Instance != null)
				lbCurrentStage.text = DummyDataManager.Instance.GameUser.m_NickName;
		}

        // Reuses a scene object named CinematicEffects if one exists; otherwise it instantiates
        // the prefab of that name from Resources.
        if ((cinematicObject = GameObject.Find("CinematicEffects")) == null)
            cinematicObject = Instantiate(Resources.Load("CinematicEffects")) as GameObject;
        isStageClear = false;

		if(GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID) {
			GameClient.BossRaidManager.StartBossRaid();
		}
		nextStageClicked = false;
		prevStageClicked = false;
        // The option popup stays visible at start only in PVP modes.
        if (GlobalVar.IsPVPGameMode() == false)
            optionPoup.SetActive(false);

		// Clearing this matters because Update ends a quest on player death only while
		// ActivateQuestResultWindow.Instance is null.
		if( GlobalVar.GameMode == EGameMode.E_GM_QUEST )
			ActivateQuestResultWindow.Instance = null;

		ThirdParytSDKManager.instance.MATBindingInit();
	}

	void Update ()
	{
		// Nothing runs until the stage is loaded and the initializer exists, including the pause
		// freeze below.
		if (!GameClient.Instance.LoadStage || InGameInitializer.Instance == null) {
			return;
		}
		// While the pause panel is open, time is held at 0; if a MessageBox appears at the same
		// time, InGameContinue closes the panel and restores a time scale of 1.
		if (PauseObj.activeInHierarchy) {
			if (Time.timeScale != 0)
				Time.timeScale = 0;
			
			if (MessageBox.isShow)
				InGameContinue ();
		}
		// After the stage ends, Update returns here, before the timer and end checks; in boss
		// raids it also keeps the raid timer switched off on each of those frames.
		if (StageEnd) {
			if(GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID) {
				GameClient.BossRaidManager.EnableTimer = false;
			}
			return;
		}

		// Play time counts in PVP only after the match has started, in boss raids only while the
		// raid timer is enabled, and in every other mode on every unpaused frame.
		if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1) {
			if (GameClient.Instance.pvpGameModeInfo.Start 
            && !appPause)
					InGameData.fGamePlaytime += Time.deltaTime;
		} else if(GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID) {
			if (GameClient.BossRaidManager.EnableTimer && !appPause) {
				InGameData.fGamePlaytime += Time.deltaTime;
			}
		} else {
            if (!appPause) {
                InGameData.fGamePlaytime += Time.deltaTime;
            }
        }

		// Quest-mode player death is checked before the mode switch, so it ends the stage even
		// when the quest is not cleared.
		if ((ActivateQuestResultWindow.Instance == null) && ( GlobalVar.GameMode == EGameMode.E_GM_QUEST ) &&
			(PlayerActor.playerDead == true)) {
			StageEnd = bStageEnd = true;
			StartCoroutine (OpenResultPopUp ());
		} else {

			switch (GlobalVar.GameMode) {
			case EGameMode.E_GM_PVP_1vs1:
                if (GameClient.Instance.pvpGameModeInfo.IsEnd() == true) {
                    StageEnd = bStageEnd = true;
                    StartCoroutine(OpenResultPopUp());
                } else {
                    // Remaining time is GETPlayTime minus elapsed play time, e.g. 120 - 45.3 =
                    // 74.7 seconds gives Minutes 1 and Seconds 14, shown as "01:14"; hours are not
                    // displayed.
                    System.TimeSpan ts = System.TimeSpan.FromSeconds((double)(GameClient.PVPManager.GETPlayTime - InGameData.fGamePlaytime));
                    timeLimit.text = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
                }
				break;

			case EGameMode.E_GM_BOSSRAID:
				// The boss's death stops the timer and ends the raid; the clear flag stays set for
				// the raid's report (GameEndIterator).
				if (InGameInitializer.Instance.eClearCondition == ClearStage.eClearCondition.E_MONSTER_CLEAR) {
					// The break below skips the time-out and all-dead checks for this frame.
					if(GameClient.BossRaidManager.IsBossRaidClear == true) {

						if(Instance.bossRaidFailePopup.IsWatchMode())
							Instance.bossRaidFailePopup.HideWatchMode();

                        #region OccurEvent
						NoticeManager.instance.enWatchStatus = NoticeManager.WatchStatus.Clear;
                        GameClient.BossRaidManager.EnableTimer     = false;
                        #endregion

						StageEnd = bStageEnd = true;
						StartCoroutine (OpenResultPopUp ());
						break;
					}
				}
				
				// isClearTimeOut stays true when every actor in dicPvpList is dead, and also when
				// the list is empty; in watch mode the fail popup is then shown with the actor
				// count on each frame this holds.
				bool isClearTimeOut = true;
				foreach( PlayerActor b in EnemyManager.Instance.dicPvpList.Values ) {
					if( !b.IsDead ) {
						isClearTimeOut = false;						
						break;
					}
				}
				
				if( isClearTimeOut == true ) {
					if(Instance.bossRaidFailePopup.IsWatchMode()) {
						RaidBossData data = GameClient.BossRaidManager.GetSelectRaidBossData();
						Instance.bossRaidFailePopup.Show(data,true,EnemyManager.Instance.dicPvpList.Count);
					}
				}

				// Boss raids have a fixed 600-second limit: at or past it the raid is marked not
				// cleared, enemies stop, PlayMaker FSMs on spawn triggers under Stage_Time receive
				// EVENT_TIMEEND, and the Defeat cinematic plays before the result popup opens.
				if (600f <= InGameData.fGamePlaytime) {
					StageEnd = bStageEnd = true;
					GameClient.BossRaidManager.IsBossRaidClear = false;

					foreach( PlayerActor b in EnemyManager.Instance.dicPvpList.Values ) {
						b.StopMove();
					}

					GameObject goTimeEvent = GameObject.Find("Stage_Time");
					if(goTimeEvent != null) {
						EnemySpawnTrigger[] TimeCounter = goTimeEvent.GetComponentsInChildren<EnemySpawnTrigger>();
						foreach(EnemySpawnTrigger db in TimeCounter) {
							PlayMakerFSM sceneData = db.GetComponent<PlayMakerFSM>();
							if(sceneData != null) {
								sceneData.SendEvent("EVENT_TIMEEND");
							}
						}
					}

					OnShutDown(CinematicController.CinematicType.Defeat);
					StartCoroutine (OpenResultPopUp ());
				}  else {
					// Countdown from the 600-second limit, e.g. 125.4 seconds elapsed leaves 474.6
					// seconds, shown as "07:54".
					System.TimeSpan ts = System.TimeSpan.FromSeconds((double)(600f - InGameData.fGamePlaytime));
					timeLimit.text = string.Format ("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
				}
				break;

			case EGameMode.E_GM_QUEST:
				if (isStageClear == true) {
					StageEnd = bStageEnd = true;
					StartCoroutine (OpenResultPopUp ());
				}
				break;
			default:
				// Monster-clear stages wait for isStageClear; zone-move stages end as soon as
				// GlobalVar.bStartQuest is true; any other clear condition never ends the stage
				// from this switch.
				if (InGameInitializer.Instance.eClearCondition == ClearStage.eClearCondition.E_MONSTER_CLEAR) {
					if (isStageClear == true) {
						StageEnd = bStageEnd = true;
						StartCoroutine (OpenResultPopUp ());
					}
				} else if (InGameInitializer.Instance.eClearCondition == ClearStage.eClearCondition.E_ZONE_MOVE) {
					if (GlobalVar.bStartQuest == true) {
						StageEnd = bStageEnd = true;
						StartCoroutine (OpenResultPopUp ());
					}
				}
				break;
			}
		}
	}
	#endregion

	/// <summary>
	/// Sets the end flags without checking them first, so each call starts a new OpenResultPopUp
	/// coroutine; Update returns early on later frames.
	/// </summary>
	public void FinishStage() {
		StageEnd = bStageEnd = true;
		StartCoroutine (OpenResultPopUp ());
	}

	#region UI FUNCTIONS
	/// <summary>
	/// PVP modes cache the win and lose images and the timer label; guild war sets nothing up;
	/// every other mode caches the story result parts, board labels and raid popup, and creates the
	/// reward containers.
	/// </summary>
	void InitializeUI ()
	{
		if (GlobalVar.IsPVPGameMode ()) {
			PvpWinObj = InGamePVPResult.transform.Find ("Base/img_win").gameObject;
			PvpLoseObj = InGamePVPResult.transform.Find ("Base/img_lose").gameObject;
	
			PvpWinObj.SetActive (false);
			PvpLoseObj.SetActive (false);

			// The label starts at "02:00" from 120 seconds until Update writes the live remaining
			// time.
			timeLimit = Status.transform.Find ("PvpTime").GetComponent<UILabel>();
			System.TimeSpan ts = System.TimeSpan.FromSeconds (120d);
			timeLimit.text = string.Format ("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
			InGamePVPResult.SetActive (false);
		} else if ( GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR ) {
		} else {
			GameObject UiRoot = Util.UtilUI.GetInGameUI();

			FirstRewardObject = InGameStoryResult.transform.FindChild ("WindowBase").FindChild ("ResultInfo").FindChild ("WindowBase_result").FindChild ("FirstRewardEventBase").gameObject;
			SecondRewardObject = InGameStoryResult.transform.FindChild ("WindowBase").FindChild ("ResultInfo").FindChild ("WindowBase_result").FindChild ("SecondRewardEventBase").gameObject;
			StoryFail = InGameStoryResult.transform.Find ("WindowBase").transform.Find ("Fail").gameObject;
			StorySuccess = InGameStoryResult.transform.Find ("WindowBase").transform.Find ("ResultInfo").gameObject;
			// Each result window is hidden up front so that only the result flow shows it.
			InGameStoryResult.SetActive (false);
			revivabilityPopup.gameObject.SetActive(false);
			bossRaidFailePopup = Util.UtilUI.FindComponent<BossRaidFailPopup>(UiRoot, "LayOut/BossRaidGameOver");
			bossRaidFailePopup.gameObject.SetActive(false);
			rewardInfo = new CRewardInfo();
			adventureRewardList = new List<CRewardInfo>();
			InGameReward.SetActive (false);
			InGameArcadeResult.SetActive (false);
        	InGameBossRaidResult.SetActive (false);

			// The four board labels are found through InGameBoard's grandparent and start with the
			// current InGameData counters.
			lbDamage = InGameBoard.transform.parent.parent.FindChild ("Board/BoardBase_LeftUp").FindChild ("DamageValue").GetComponent<UILabel>();
			lbHit = InGameBoard.transform.parent.parent.FindChild ("Board/BoardBase_LeftUp").FindChild ("HitValue").GetComponent<UILabel>();
			lbHitCount = InGameBoard.transform.parent.parent.FindChild ("Board/BoardBase_LeftUp").FindChild ("MaxHitValue").GetComponent<UILabel>();
			lbDamageCount = InGameBoard.transform.parent.parent.FindChild ("Board/BoardBase_LeftUp").FindChild ("MaxDamageValue").GetComponent<UILabel>();

			lbDamage.text = InGameData.Damage.ToString ();
			lbHit.text = InGameData.Hit.ToString ();
			lbHitCount.text = InGameData.HitCount.ToString ();
			lbDamageCount.text = InGameData.DamageCount.ToString ();

            lbCurrentStage = Status.transform.FindChild("stage_spr").GetComponent<UILabel>();
            lbCurrentCharacterLevel = Status.transform.FindChild("LvValue").GetComponent<UILabel>();
            lbCurrentStage.text = "QA_early";
            lbCurrentCharacterLevel.text = InGameData.CharItemInfo.Character.Level.ToString();

			// When a quest has started, only the board's label and sprite components are disabled;
			// the GameObjects stay active.
			if (GlobalVar.bStartQuest) {
				UILabel a = InGameBoard.transform.FindChild ("BoardBase_LeftDown").GetComponent<UILabel> ();
				if (a != null) {
					a.enabled = false;
				}
				
				UISprite b = InGameBoard.transform.FindChild ("BoardBase_LeftUp").GetComponent<UISprite> ();
				if (b != null) {
					b.enabled = false;
				}
				
				UISprite c = InGameBoard.transform.FindChild ("BoardBase_RightUp").GetComponent<UISprite> ();
				if (c != null) {
					c.enabled = false;
				}
			}

			// The timer bar root is hidden while the text's parent is activated; the text starts
			// at "10:00" from 600 seconds, matching the limit Update checks.
			if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID) {
				GameObject goTimeRoot = Util.UtilUI.GetUIObj(UiRoot, "LayOut/BossRaid_TimerBar" );
				goTimeRoot.SetActive(false);
				
				timeLimit = Util.UtilUI.FindComponent<UILabel>(UiRoot, "LayOut/BossRaid_TimerBar/Root_TimerInfo/BossRaid_Count/Object001/Event_playTimeSet/BossRaid_TimerText");
				timeLimit.transform.parent.gameObject.SetActive(true);
				System.TimeSpan ts = System.TimeSpan.FromSeconds (600d);
				timeLimit.text = string.Format ("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
			}
			InGamePVPResult.SetActive (false);
		}
	}

	/// <summary>
	/// 버튼 이벤트
	/// </summary>
	public void InGameContinue ()
	{
		// Only undoes a freeze: if the game is not paused, time and the panel are left as they are
		// before the event state and UI state are updated.
		if (Time.timeScale == 0) {
			Time.timeScale = 1;
			PauseObj.SetActive (false);
		}

		SetActivateEvent (!PauseObj.activeInHierarchy);
		GameClient.Instance.InGameUIStats = eInGameUIStats.e_IN_PLAYING;
	}

	/// <summary>
	/// Opening options marks the UI as in-option and resets the popup's contents if it carries an
	/// OptionPopup component.
	/// </summary>
	public void InGameOption ()
	{
		GlobalVar.InGame = true;
		optionPoup.SetActive (true);

		GameClient.Instance.InGameUIStats = eInGameUIStats.e_IN_OPTION;

		OptionPopup popup = optionPoup.GetComponent<OptionPopup>();
		if ( popup ) {
			popup.Reset();
		}
	}

	/// <summary>
	/// Restoring the time scale here lasts only while the pause panel is hidden, because Update
	/// sets it back to 0 on the next frame if the panel is still open.
	/// </summary>
	public void OnCloseConfigPopup() {
		optionPoup.SetActive(false);
		GameClient.Instance.InGameUIStats = eInGameUIStats.e_IN_PAUSE;

		if (Time.timeScale == 0)
			Time.timeScale = 1;

		SetActivateEvent (!PauseObj.activeInHierarchy);
	}

	void InGameReStart ()
	{
		// Unpauses before loading so the reloaded or new scene does not start frozen.
		PauseObj.SetActive (false);
		Time.timeScale = 1;
		
		InGameData.bInGameEffect = false;
		InGameData.bChangeZone = false;
		if ( GlobalVar.GameMode == EGameMode.E_GM_ARCADE ) {
            InGameData.MapIndex = 81;
            AsyncOperation async = Application.LoadLevelAsync(InGameData.MapIndex);
		} else {
			Application.LoadLevel (Application.loadedLevelName);
		}

		// The resets from here run in the same frame after the load call, clearing scores,
		// counters and play time for the new run.
		for (int i = 0; i < GlobalVar.MaxScoreType; i++) {
			InGameData.MonsterTypeScore[i] = 0;
		}

		// The quest dialog position returns to the index InGameInitializer kept as backupidx.
		InGameData.CurrentQuestDialogCount = InGameInitializer.backupidx;
		InGameData.MonsterKillScore = 0;
		InGameData.StageGetGold = 0;

		InGameData.bReStart = true;
		// Level and experience roll back to their stage-start values, both in InGameData and on
		// the current character.
		InGameData.CharItemInfo.Character.Level = InGameData.StageStartLevel;
		CCharacter aa = DummyDataManager.Instance.GetMyCurrentCharater();
		aa.ItemLevel = InGameData.CharItemInfo.Character.Level;
		aa.m_nCurrentExpPoint = InGameData.StageStartExp;
		
		InGameData.HitCount = 0;
		InGameData.Hit = 0;
		InGameData.DamageCount = 0;
		InGameData.Damage = 0;
		InGameData.addExp = 0;
		InGameData.fGamePlaytime = 0;

        InGameSave.Save ();
}

	public void Exit ()
	{
		// Clears the run's scores, flags, friend data and potion count before saving, so GoOutGame
		// runs last with state already reset.
		for (int i = 0; i < GlobalVar.MaxScoreType; i++) {
			InGameData.MonsterTypeScore[i] = 0;
		}

		// The result button choice is cleared for quest mode and for in-game quests.
		if ( GlobalVar.GameMode == EGameMode.E_GM_QUEST || 
		    InGameData.bIngameQuest == true ) {
			InGameData.eResultButton = E_RESULT_BUTTON.e_Nothing;
		}

		InGameData.MonsterKillScore = 0;
		InGameData.StageGetGold = 0;
		InGameData.bInGameEnter = false;
		InGameData.bGiveupGame = false;
		InGameData.bInGameEffect = false;
		InGameData.fGamePlaytime = 0;
		InGameData.addExp = 0;
		InGameData.fRemainTime = -999f;
		
		InGameData.bUseFriend = false;
		InGameData.listFriendsEquip.Clear ();
		InGameData.FriendUSN = -1;
		InGameData.nPotionUseCnt = 0;
		
		InGameData.bComplete = false;
		
		if (null != PauseObj) {
			PauseObj.SetActive (false);
		}

		InGameSave.Save ();
		
		GameClient.Instance.GoOutGame ();
	}

	/// <summary>
	/// Revives the initializer's player actor at once through OnReviveImmediatly.
	/// </summary>
	void RetryGame ()
	{
		InGameInitializer.Instance.PlayerActorInst.OnReviveImmediatly (false, true);
	}

	#endregion
}
