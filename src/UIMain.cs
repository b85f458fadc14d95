/*
 * Drives the lobby screen: it routes menu clicks to their screens, keeps the lobby's marker icons
 * and recharge timers current, and shows the player's character model. Awake and Start pick one of
 * two paths. A pending login step runs the prologue quest. Otherwise content unlocks are checked
 * and a coroutine waits for the achievement list before it starts a periodic refresh and builds
 * the model. Each OnClick handler passes a Show method by name to UIManager. Most Show methods set
 * GlobalVar.GameMode or InGameData.InvenState, push a stage and enable the top bar's back button.
 * Once the refresh is armed, every 60 seconds it asks the server for recharges and reloads, each
 * guarded by a busy flag, and then re-evaluates the icons. The model is taken from the out-game
 * pool or loaded asynchronously, dressed, and given back to the pool in OnPreDestory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using LitJson;




public partial class UIMain : MonoBehaviour {

    /// <summary>
    /// Header labels, the experience slider and its text, all filled in by
    /// UpdateCharacterStatusInfo.
    /// </summary>
    public UILabel CharacterLevel;
    public UILabel NickName;
    public UISlider ExpGauge;
    public UILabel Exp;
    public Transform Lock;

    /// <summary>
    /// Gates Update_Contents_Value. Only start_Contents_Check sets it, and that runs only on the
    /// non-prologue path, so the periodic refresh never starts while the prologue runs.
    /// </summary>
    protected bool bUpdate_Contents_Proc = false;
    /// <summary>
    /// Time.time, in seconds, of the last periodic refresh. Update_Contents_Value compares against
    /// it to throttle to one pass per 60 seconds.
    /// </summary>
    protected float Update_Contents_Time;

    /// <summary>
    /// Busy flags, one per server request kind. Each is set just before its request and cleared
    /// first thing in the callback, before the result is checked. A pending request is never
    /// duplicated, and a failed one can be retried on the next refresh.
    /// </summary>
    private bool DoBpRequest = false;
    private bool DoGpRequest = false;
    private bool DoWpRequest = false;
    private bool bFriendListRequestProc = false;
    private bool bReloadAllRequestProc = false;

    /// <summary>
    /// Crossfade length in seconds for the random idle animation. It is also subtracted from the
    /// clip's wait so the fade back starts before the clip ends.
    /// </summary>
    private float AnimFadeTime = 0.3f;

    /// <summary>
    /// Disarms the periodic refresh until start_Contents_Check runs, creates the out-game tutorial,
    /// and switches the top bar's friendship display only if the top bar object exists.
    /// </summary>
    void Awake()
    {
        bUpdate_Contents_Proc = false;

        GameClient.Instance.CreateOutGameTutorial();

        if (null != UIManager.Instance.Top.obj)
        {
            UITopBar.Instance.ChangeFriendShipUI(true);
        }
    }

    /// <summary>
    /// LoadInitializer runs first because it chooses between the prologue and the normal lobby
    /// path. The attendance and CID coroutine starts only when the Main panel object exists.
    /// </summary>
    void Start ()
    {
        LoadInitializer();

        if (null != UIManager.Instance.Main.obj)
        {
            StartCoroutine(CheckAttandanceAndCIDConnection());
        }

        UpdateCharacterStatusInfo();

        // Clears buff data left from the last in-game session so it does not carry over into the
        // lobby.
        ResetIngameTemporarilyData();
    }

    void Update()
    {
        Update_Contents_Value();
    }
    /// <summary>
    /// Each OnClick handler gives UIManager a method name as a string, so this literal and the Show
    /// method's name must stay in step.
    /// </summary>
    public void OnClickArcade()
    {
        UIManager.Instance.StartIndicatorAndExecMethod(this, "ShowArcadeUI");
    }
    public void ShowArcadeUI()
    {
        // Arcade and boss raid both push e_RANKING, and only GlobalVar.GameMode tells them apart.
        // Here the mode is set after the push, while ShowBossRaidUI sets it before.
        GameClient.Instance.PushStage(UIStats.e_RANKING);
        GlobalVar.GameMode = EGameMode.E_GM_ARCADE;
        UITopBar.Instance.IsBackButton(true);
    }

    public void OnClickBattle()
    {
        UIManager.Instance.StartIndicatorAndExecMethod(this, "ShowBattleUI");
    }
    public void ShowBattleUI()
    {
        GlobalVar.GameMode = EGameMode.E_GM_PVP_1vs1;

        GameClient.Instance.PushStage(UIStats.e_PVP_RANK);
        UITopBar.Instance.IsBackButton(true);
    }

    public void OnClickBossRaid()
    {
        UIManager.Instance.StartIndicatorAndExecMethod(this, "ShowBossRaidUI");
    }
    public void ShowBossRaidUI()
    {
        GlobalVar.GameMode = EGameMode.E_GM_BOSSRAID;

        GameClient.Instance.PushStage(UIStats.e_RANKING);
        UITopBar.Instance.IsBackButton(true);
    }

    /// <summary>
    /// Server callback for the weekly dungeon request. A null result returns before the loading
    /// view is hidden or any stage is pushed, so the lobby stays as it was.
    /// </summary>
    public void SetReultShowDailyAdventureUI(HttpGameServer.ProtocolWeeklyDungeoninfo.Res cResult)
    {
        if (cResult == null)
            return;

        UIManager.Instance.Loading.Show(false);
        GlobalVar.GameMode = EGameMode.E_GM_DAILY_ADVENTURE;
        GameClient.Instance.PushStage(UIStats.e_DAILYADVENTURE);
        UITopBar.Instance.IsBackButton(true);

        // Caches the server reply so the daily adventure screen can read it after the push.
        DummyDailyAdventure.m_cWeeklyDungeoninfo = cResult;

        DateTime cServerTime = Util.UtilTime.ConvertLocalTime(DummyDailyAdventure.m_cWeeklyDungeoninfo.weekDate);

        // Maps the server week date onto eDaily. .NET numbers Sunday as 0, so Sunday is handled
        // apart to avoid a cast of -1. Other days shift down by one: Monday (1) becomes (eDaily)0
        // and Wednesday (3) becomes (eDaily)2.
        if (cServerTime.DayOfWeek == DayOfWeek.Sunday)
            InGameData.m_eDailyAdventure = eDaily.eSun;
        else
            InGameData.m_eDailyAdventure = (eDaily)(cServerTime.DayOfWeek - 1);
    }

    /// <summary>
    /// Unlike the other Show methods it pushes no stage itself. Navigation happens in
    /// SetReultShowDailyAdventureUI once the weekly dungeon info arrives.
    /// </summary>
    public void ShowDailyAdventureUI()
    {
        HttpGameServer.RequestWeeklyDungeoninfo(SetReultShowDailyAdventureUI); //일일 던전 
    }

    public void OnClickPet()
    {
        UIManager.Instance.StartIndicatorAndExecMethod(this, "ShowPetUI");
    }    
    public void ShowPetUI()
    {
        GameClient.Instance.PushStage(UIStats.e_PET);
        // The pet and smithy screens share the inventory, so InvenState tells it which mode to
        // open in.
        InGameData.InvenState = e_InvenState.e_PET_NEST;
        UITopBar.Instance.IsBackButton(true);
    }
    
    public void OnClickShop()
    {
        UIManager.Instance.StartIndicatorAndExecMethod(this, "ShowShopUI");
    }
    public void ShowShopUI()
    {
        // Starts a short-lived indicator with a 0.01 second lifetime before the shop stage is
        // pushed.
        IIndicator indicator = IndicatorManager.StartIndicatorLifeTime(0.01f, string.Empty, false, true);

        GameClient.Instance.PushStage(UIStats.e_ITEMSHOP);
        UITopBar.Instance.IsBackButton(true);
    }
    
    public void OnClickSmithy()
    {
        UIManager.Instance.StartIndicatorAndExecMethod(this, "ShowSmithyUI");
    }    
    public void ShowSmithyUI()
    {
        GameClient.Instance.PushStage(UIStats.e_SMITHY);
        InGameData.InvenState = e_InvenState.e_SMITHY;
        UITopBar.Instance.IsBackButton(true);
    }
    
    public void OnClickAdventure()
    {
        UIManager.Instance.StartIndicatorAndExecMethod(this, "ShowAdventureUI");
    }

    public void OnClickDailyAdventure()
    {
        UIManager.Instance.StartIndicatorAndExecMethod(this, "ShowDailyAdventureUI");
    }
      
    /// <summary>
    /// Adventure navigation is left entirely to UIManager. No game mode or back button is set here.
    /// </summary>
    public void ShowAdventureUI()
    {
        UIManager.Instance.ShowAdventureUI();
    }    
    public void OnClickQuest()
    {
        UIManager.Instance.StartIndicatorAndExecMethod(this, "ShowQuestUI");
    }
    public void ShowQuestUI()
    {
        GameClient.Instance.PushStage(UIStats.e_TEMPLE);
        GlobalVar.GameMode = EGameMode.E_GM_QUEST;
        UITopBar.Instance.IsBackButton(true);
    }

    public void OnClickGuild()
    {
        UIManager.Instance.StartIndicatorAndExecMethod(this, "GetJoinConsentList");
    }

    /// <summary>
    /// A player outside a guild first has their own application list fetched, because ShowGuildUI
    /// reads MyApplicatedList to choose between views. Guild members go straight through.
    /// </summary>
    public void GetJoinConsentList()
    {
        if(!GameClient.MyGuildManager.IsJoinGuild())
        {
            GameClient.MyGuildManager.RequestMyConsentList(() => {
                ShowGuildUI();
            }, false);
        }
        else
        {
            ShowGuildUI();
        }
    }

    /// <summary>
    /// Three cases. Members open the settings screen in my-guild mode. Players with pending
    /// applications have the server asked again. Everyone else opens guild search.
    /// </summary>
    public void ShowGuildUI()
    {
        if (GameClient.MyGuildManager.IsJoinGuild())
        {
            GameClient.Instance.PushStage(UIStats.e_UIGUILDSETTING);
            UITopBar.Instance.IsBackButton(true);

            UIGuildSetting guildSetting = UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>();
            guildSetting.SetMyGuildInfoMode();
        }
        else if (GameClient.MyGuildManager.MyApplicatedList.Count > 0)
        {
            // The server is asked again because a pending application may have been accepted. A
            // result of 1 opens the same my-guild view as the joined case, and any other value
            // falls back to search.
            GameClient.MyGuildManager.CheckMyGuildInfo((res) => 
			{
                if(res == 1)
                {
                    GameClient.Instance.PushStage(UIStats.e_UIGUILDSETTING);
                    UITopBar.Instance.IsBackButton(true);

                    UIGuildSetting guildSetting = UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>();
                    guildSetting.SetMyGuildInfoMode();
                }
                else
                {
                    GameClient.Instance.PushStage(UIStats.e_UIGUILDSEARCH);
                    UITopBar.Instance.IsBackButton(true);
                }
            });
        }
        else
        {
            GameClient.Instance.PushStage(UIStats.e_UIGUILDSEARCH);
            UITopBar.Instance.IsBackButton(true);
        }
    }

    void DestoryMain()
    {
        UIManager.Instance.Main.Show(false);
        UIManager.Instance.MainButton.Show(false);
    }

    /// <summary>
    /// Arms the periodic refresh. Update_Contents_Time is back-dated by 60 seconds so the first
    /// Update runs a refresh at once: at Time.time 5 it is stored as -55, and 5 - (-55) = 60, which
    /// is not below 60.
    /// </summary>
    void start_Contents_Check()
    {
        bUpdate_Contents_Proc = true;

        Update_Contents_Time = Time.time - 60f;
    }

    void Update_Contents_Value()
    {
        if (bUpdate_Contents_Proc == false)
            return;

        float refreshTime = Time.time;

        // Throttles to one pass per 60 seconds of Time.time. Between passes Update returns here at
        // once.
        if (60f > refreshTime - Update_Contents_Time)
            return;

        Update_Contents_Time = refreshTime;

        // Server requests go first and ShowNewIcon then runs on the cached values. Each request
        // callback re-runs its own icon check when its answer arrives later.
        UpdatePvPNewIcon();
        UpdateGuildBattleNewIcon();
        UpdateWeekDungeonNewIcon();
        UpdateReloadAllTimeProc();
        UpdateFriendListTimeProc();

        ShowNewIcon();
    }

    /// <summary>
    /// Recharges 1vs1 battle life every 30 minutes, counted from the last use. Nothing happens
    /// while life is full or a request is pending.
    /// </summary>
    void UpdatePvPNewIcon()
    {
        if (DoBpRequest == true)
            return;        

        if (DummyDataManager.Instance.GameUser.BattleNormalLife >= 
            DummyDataManager.Instance.GameUser.BattleNormalLifeMax)
            return;

        TimeSpan beforetime = Util.UtilTime.GetMoveTime(DummyDataManager.Instance.GameUser.UseBattleNormalLifeTime);

        TimeSpan temp = new TimeSpan(0, 30, 0);
        // Remaining time equals 30 minutes minus the elapsed time. With 12 minutes elapsed, 18
        // remain and the method returns. With 31 elapsed, the result is -1 minute and the request
        // is sent. Exactly zero also sends.
        long remaintime = temp.Ticks - beforetime.Ticks;

        //30분마다 갱신.
        TimeSpan resulttime = new TimeSpan(remaintime);
        if (0 < resulttime.TotalSeconds)
            return;

        DoBpRequest = true;
        HttpGameServer.RequestRechargeBattle1vs1(
          (res) => 
          {
              DoBpRequest = false;
              if (res == null)
                  return;

              // Only result code 1 counts as success. Other codes leave life and timestamp
              // unchanged, so the request repeats on a later pass.
              if (res.resultCode != 1)
                  return;

              DummyDataManager.Instance.GameUser.BattleNormalLife =
                   res.life;
              // Stores the server's timestamp as local time, which restarts the 30 minute window
              // measured above.
              DummyDataManager.Instance.GameUser.UseBattleNormalLifeTime =
                  Util.UtilTime.ConvertLocalTime(res.lifeTime);

              PvPNewIconCheck();

              if (null != UITopBar.Instance)
              {
                  UITopBar.Instance.UpdateStamina();
              }
          }
        );
    }
    /// <summary>
    /// Same pattern as UpdatePvPNewIcon for guild battle tickets, but only for players with a
    /// positive guild SN and fewer tickets than GlobalVar._Max_GuildBattleCnt.
    /// </summary>
    void UpdateGuildBattleNewIcon()
    {
        if (DoGpRequest == true)
            return;
        
        if (DummyDataManager.Instance.GameUser.m_GuildSN <= 0)
            return;

        if (DummyDataManager.Instance.GameUser.BattleGuildLife >=
            GlobalVar._Max_GuildBattleCnt)
            return;

        // getRechargeTime yields the remaining wait for the GuildTicketRestoreTime period. The
        // request goes out once that is zero or negative.
        TimeSpan updateTime = Util.UtilTime.getRechargeTime(
            DummyDataManager.Instance.GameUser.UseBattleGuildLifeTime, GlobalVar.GuildTicketRestoreTime);
        
        TimeSpan resulttime = new TimeSpan(updateTime.Ticks);
        if (0 < resulttime.TotalSeconds)
            return;

        DoGpRequest = true;
        HttpGameServer.RequestRechargeBattle3vs3(
          (res) =>
          {
              DoGpRequest = false;
              if (res == null)
                  return;

              if (res.resultCode != 1)
                  return;

              DummyDataManager.Instance.GameUser.BattleGuildLife =
                   res.life;
              DummyDataManager.Instance.GameUser.UseBattleGuildLifeTime =
                  Util.UtilTime.ConvertLocalTime(res.lifeTime);

              GuildBattleNewIconCheck();

              if (null != UITopBar.Instance)
              {
                  UITopBar.Instance.UpdateStamina();
              }
          }
        );
    }

    /// <summary>
    /// Asks for a full reload when weekly dungeon count is at least 1 and the stored dungeon time
    /// falls on a different day of the month than server time. A stored 14th against a server 15th
    /// sends the request. Only Day is compared, so month and year play no part.
    /// </summary>
    void UpdateWeekDungeonNewIcon()
    {
        if (DoWpRequest == true)
            return;

        if (DummyDataManager.Instance.GameUser.m_WeekDungeonCnt < 1)
            return;

        DateTime tmp = DummyDataManager.Instance.GameUser.m_WeekDungeonTime;
        int temp = Util.UtilTime.serverTime.Now.Day;
        if (temp == tmp.Day)
        {
            return;
        }

        DoWpRequest = true;
        HttpGameServer.RequestReloadAll(
          (res) =>
          {
              DoWpRequest = false;
              if (res == null)
                  return;

              if (res.resultCode != 1)
                  return;

              // On success the marker is re-evaluated from whatever m_WeekDungeonCnt now holds.
              WeekDungeonNewIconCheck();
          }
        );
    }

    /// <summary>
    /// Shows the temple marker when the story stage the player is on needs a level at or below the
    /// current character level. A progress index past the last storyData entry hides it.
    /// </summary>
    void QuestNewIconCheck()
    {
        int value = DummyDataManager.Instance.GameUser.m_nProgressingStoryStage;

        GameObject obj = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "LobbyButton_Temple");
        if (null != obj)
        {
            if (value <= DataManager.Instance.storyData.Length - 1)
            {
                value = Math.Min(value, DataManager.Instance.storyData.Length - 1);
                StoryData data = DataManager.Instance.storyData[value];             

                obj.gameObject.SetActive(
                    (data.level <= InGameData.CharItemInfo.Character.Level));
            }
            else
            {
                obj.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Below the raid open level the method returns without touching the button, so the object
    /// keeps its current active state. Otherwise the marker shows when raid count is positive and
    /// BreakTime_Function permits play.
    /// </summary>
    void RaidNewIconCheck()
    {
        int openLev = DataManager.Instance.GetContentsOpenLevel("Raid");
        if (DummyDataManager.Instance.GameUser.GetAccountTopLevel() < openLev)
            return;

        bool value = false;

        if (0 < DummyDataManager.Instance.GameUser.m_RaidCount)
        {
            value = true;
        }

        // The break-time check runs last, so it overrides a positive count.
        if (!BreakTime_Function.GetRemainTime_IsPlay())
        {
            value = false;
        }

        GameObject obj = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "LobbyButton_Boss");
        if (null != obj)
        {
            obj.SetActive(value);
        }        
    }

    /// <summary>
    /// Same rule as RaidNewIconCheck, driven by 1vs1 battle life and the "Battle" open level.
    /// </summary>
    void PvPNewIconCheck()
    {
        int openLev = DataManager.Instance.GetContentsOpenLevel("Battle");
        if (DummyDataManager.Instance.GameUser.GetAccountTopLevel() < openLev)
            return;

        bool value = false;

        if (0 < DummyDataManager.Instance.GameUser.BattleNormalLife)
        {
            value = true;
        }

        if (!BreakTime_Function.GetRemainTime_IsPlay())
        {
            value = false;
        }

        GameObject obj = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "LobbyButton_Battle");
        if (null != obj)
        {
            obj.SetActive(value);
        }   
    }

    /// <summary>
    /// Same rule again, but both a positive guild SN and positive guild battle life are needed,
    /// with the "GuildBattle" open level.
    /// </summary>
    void GuildBattleNewIconCheck()
    {
        int openLev = DataManager.Instance.GetContentsOpenLevel("GuildBattle");
        if (DummyDataManager.Instance.GameUser.GetAccountTopLevel() < openLev)
            return;

        bool value = false;

        if (0 < DummyDataManager.Instance.GameUser.m_GuildSN)
        {
            if (0 < DummyDataManager.Instance.GameUser.BattleGuildLife)
            {
                value = true;
            }
        }

        if (!BreakTime_Function.GetRemainTime_IsPlay())
        {
            value = false;
        }

        GameObject obj = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "LobbyButton_GuildBattle");
        if (null != obj)
        {
            obj.SetActive(value);
        }   
    }

    /// <summary>
    /// The test is the reverse of the others: the marker shows when the weekly dungeon count is
    /// below 1 and hides at 1 or more. There is no open-level gate.
    /// </summary>
    void WeekDungeonNewIconCheck()
    {
        bool value = false;

        if (1 > DummyDataManager.Instance.GameUser.m_WeekDungeonCnt)
        {
            value = true;
        }

        GameObject obj = 
            Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "LobbyButton_DailyAdventure");

        if (null != obj)
        {
            obj.SetActive(value);            
        }        
    }

    /// <summary>
    /// Shows the adventure marker whenever SpStamina is positive. There is no open-level gate.
    /// </summary>
    void AdventureNewIconCheck()
    {
        bool value = false;

        if (0 < DummyDataManager.Instance.GameUser.SpStamina)
        {
            value = true;
        }

        GameObject obj = 
            Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "LobbyButton_Adventure");

        if (null != obj)
        {
            obj.SetActive(value);
        }
    }

    /// <summary>
    /// 이벤트, 퀘스트 NEW 체크
    /// </summary>
    public void ShowNewIcon()
    {
        // Each check looks up its button by child name under this object and does nothing if that
        // button is missing.
        QuestNewIconCheck();
        RaidNewIconCheck();
        PvPNewIconCheck();
        GuildBattleNewIconCheck();
        WeekDungeonNewIconCheck();
        AdventureNewIconCheck();
    }

    /// <summary>
    /// Refreshes the friend list after 30 minutes since UpdateFriendListTime. Inside the window it
    /// also refreshes if the cached buddyCnt no longer equals the waiting-friend count.
    /// </summary>
    void UpdateFriendListTimeProc()
    {
        if (bFriendListRequestProc == true)
            return;

        TimeSpan beforetime = Util.UtilTime.GetMoveTime(
          DummyDataManager.Instance.UpdateFriendListTime);

        TimeSpan temp = new TimeSpan(0, 30, 0);
        long remaintime = temp.Ticks - beforetime.Ticks;

        TimeSpan resulttime = new TimeSpan(remaintime);
        if (0 < resulttime.TotalSeconds)
        {
            if ((DummyDataManager.Instance.buddyCnt == DummyDataManager.Instance.GetWaitFriend.Count))
            {
                return;
            }
        }

        bFriendListRequestProc = true;

        HttpGameServer.RequestBuddyList(
                (resFriend) =>
                {
                    bFriendListRequestProc = false;
                    if (resFriend == null)
                        return;                    

                    DummyDataManager.Instance.ResultProcBuddyList(resFriend);

                    // Records the count just received, so the early-refresh test above stays false
                    // until the waiting list changes size.
                    DummyDataManager.Instance.buddyCnt = DummyDataManager.Instance.GetWaitFriend.Count;
                    UIMainButton.SendRefresh();
                }
            );
    }

    void UpdateReloadAllTimeProc()
    {
        if (bReloadAllRequestProc == true)
            return;

        TimeSpan beforetime = 
            Util.UtilTime.GetMoveTime(DummyDataManager.Instance.ReloadAll_ReciveTime);

        // Reload-all runs every 10 minutes, counted from its last answer.
        TimeSpan temp = new TimeSpan(0, 10, 0);
        long remaintime = temp.Ticks - beforetime.Ticks;

        TimeSpan resulttime = new TimeSpan(remaintime);
        if (0 < resulttime.TotalSeconds)
            return;

        bReloadAllRequestProc = true;
        HttpGameServer.RequestReloadAll(
            (res) =>
            {
                bReloadAllRequestProc = false;

                if (res == null)
                    return;

                // Any non-null reply restarts the 10 minute window from server time, whatever its
                // result code.
                DummyDataManager.Instance.ReloadAll_ReciveTime = Util.UtilTime.serverTime.Now;
            }
        );
    }

    /// <summary>
    /// A LoginStep other than "Idle" means the prologue quest must run. Quest mode and prologue
    /// flags are set, the lobby panels are hidden, and the quest tutorial starts.
    /// </summary>
    void LoadInitializer()
    {
        GlobalVar.bProlog = false;

        if (DummyDataManager.Instance.DefalutUserInfo.LoginStep != "Idle")
        {            
            GlobalVar.GameMode = EGameMode.E_GM_QUEST; //아웃게임에서도 변경하자
            GlobalVar.bStartQuest = true;
            GlobalVar.bProlog = true;
            InGameData.bIngameQuest = true; //프롤로그는 별도의 쿨타임 시간을 체크하지 않는다

            UIManager.Instance.Main.Show(false);
            UIManager.Instance.MainButton.Show(false);
            UIManager.Instance.Top.Show(false);

            // Set back to "Idle" before the tutorial starts, so the next lobby entry takes the
            // normal path.
            DummyDataManager.Instance.DefalutUserInfo.LoginStep = "Idle";

            GameClient.Instance.startQuestTutorialFirst();
        }
        else
        {
            // 별 - 컨텐츠 체크
            CheckContentsOpen();

            StartCoroutine(CheckTutorialAndLoadRemainder());
        }
    }

    /// <summary>
    /// Normal lobby path. The periodic refresh is armed first, the tutorial waits for achievements,
    /// and then the model and top bar are prepared only when story progress allows.
    /// </summary>
    IEnumerator CheckTutorialAndLoadRemainder()
    {
        start_Contents_Check();

        // 튜토리얼이랑 업적 같은 경우는 목록들이 다 받아 진 다음에 처리한다
        while (GlobalVar.isCompleteInitializeAchievementList == false)
        {
            yield return null;
        }

        TutorialManager.Instance.StartProcessTutorial();

        // Stage 0 stops here. Stage 1 always goes on. Stage 2 or more goes on only once tutorial
        // 200001 is complete, so stage 3 with it incomplete stops.
        if (DummyDataManager.Instance.GameUser.m_nProgressingStoryStage < 1)
        {
            yield break;
        }
        else
        {
            if (1 < DummyDataManager.Instance.GameUser.m_nProgressingStoryStage)
            {
                if (!TutorialManager.Instance.IsCompleteTutorial(200001))
                {
                    yield break;
                }
            }
        }

        InGameData.CharItemInfo.SetNudeItemCode();

        UpdateCharacter();

        if (null != UIManager.Instance.Top.obj)
        {
            UITopBar.Instance.ChangeStaminaUI(0);
        }

        // Clears any consume type left from a previous mode before the lobby is used.
        GlobalVar.GameModeConsumeType = GlobalVar.eConsumeType.NONE;

        if (false == GlobalVar.bProlog)
        {
            // Random package events load only outside the prologue and only while the game-play
            // flag is set.
            if (GameClient.Instance._isGamePlay)
            {
                EventManager.Instance.LoadCurrentPackageEvent(EventManager.EventCRM_Type.e_Random);
            }
        }
    }

    #region 캐릭터 생성 쪽.

    void UpdateCharacter()
    {
        // Remembers the code of the character being built and starts model creation for it.
        m_CharacterCode = InGameData.CharItemInfo.Character.Code;
        _CreateModel(m_CharacterCode);
    }

    private int m_CharacterCode;
    private GameObject m_CurrentModel;

    /// <summary>
    /// Takes the level 1 character data. If none exists no model is built. A pooled model that
    /// matches the full equipment set is reused. Otherwise a model whose name contains the prefab
    /// name is kept, and any other is destroyed before the prefab loads asynchronously.
    /// </summary>
    private void _CreateModel(int _Code)
    {
        CharacterData_TorraLor dataInfo = DataManager.Instance.GetCharacterData(_Code, 1);
        if (null == dataInfo)
            return;

        if (null != CharRes_Pool_OutGame.Instance)
        {
            // Resolves the equipped weapon's item code, giving -1 when no weapon ISN is set or the
            // ISN is missing from the weapon inventory. The same lookup recurs in
            // SetCreateCharater and OnPreDestory.
            long weaponISN = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN;
            int weaponCode = -1;
            if (weaponISN > 0)
            {
                if (DummyDataManager.Instance.GameUser.GetWeaponInven.ContainsKey(weaponISN))
                {
                    weaponCode = DummyDataManager.Instance.GameUser.GetWeaponInven[weaponISN].ItemCode;
                }
            }

            CharResInfo_OutGame Check_Out_CharRes_Info = new CharResInfo_OutGame()
            {
                Character_Code = _Code,
                Weapon_Code = weaponCode,
                ArmorBody_Code = InGameData.CharItemInfo.Body.Code,
                ArmorHelmet_Code = InGameData.CharItemInfo.Helmet.Code,
                ArmorGloves_Code = InGameData.CharItemInfo.Gloves.Code,
                ArmorShoes_Code = InGameData.CharItemInfo.Shoes.Code
            };

            CharResInfo_OutGame cRes_InGame = CharRes_Pool_OutGame.Instance.Pull_CharRes(Check_Out_CharRes_Info);
            if (cRes_InGame != null)
            {
                if (null != cRes_InGame.CharModel)
                {
                    SetCreateCharater(cRes_InGame.CharModel, _Code, cRes_InGame);
                    return;
                }
            }
        }

        if (null != m_CurrentModel)
        {
            if (m_CurrentModel.name.Contains(dataInfo.ModelPrefName))
            {
                return;
            }
            else
            {
                DestroyObject(m_CurrentModel);
                m_CurrentModel = null;
            }
        }

        // The load callback passes a null pool entry, which makes SetCreateCharater instantiate
        // the prefab and dress it through DressItem.
        AssetBundleManager.Instance.GetCharacterAsync(dataInfo.ModelPrefName, _Code, (inLoadObject) =>
        {
            SetCreateCharater(inLoadObject, _Code, null);
        });
    }
    #endregion

    #region 캐릭터 삭제 쪽.
    /// <summary>
    /// Takes the pooled model if there is one and otherwise instantiates the loaded prefab. It then
    /// places the model under Char_Root, adds mouse spin, hides the equipment slots and dresses it.
    /// A pooled model has its current weapon and armor applied and starts in Idle, while a fresh
    /// one goes through DressItem.
    /// </summary>
    void SetCreateCharater(GameObject inOrginalObject, int _nCode, CharResInfo_OutGame charResInfo)
    {
        if (null != charResInfo)
        {
            if (null != charResInfo.CharModel)
            {
                m_CurrentModel = charResInfo.CharModel;
            }
            else
            {
                m_CurrentModel = (GameObject)GameObject.Instantiate(inOrginalObject);
            }
        }
        else
        {
            m_CurrentModel = (GameObject)GameObject.Instantiate(inOrginalObject);
        }

        m_CurrentModel.transform.name = "character";

        m_CurrentModel.transform.parent = gameObject.transform.FindChild("Char_Root");

        m_CurrentModel.transform.localPosition = new Vector3(0, 0, 0);

        m_CurrentModel.transform.localRotation = Quaternion.Euler(0f, 195f, 0f);

        // Placement and scale depend on the character code. 1000100 and 1000200 have their own
        // values, and any other code gets scale 292 at height 90.
        if(_nCode == 1000100)
            m_CurrentModel.transform.localScale = new Vector3(365f, 365f, 365f);
        else if(_nCode == 1000200)
        {
            m_CurrentModel.transform.localPosition = new Vector3(0, -200, 0);
            m_CurrentModel.transform.localScale = new Vector3(492.75f, 492.75f, 492.75f);
        }
        else
        {
            m_CurrentModel.transform.localPosition = new Vector3(0, 90, 0);
            m_CurrentModel.transform.localScale = new Vector3(292f, 292f, 292f);
        }


        // Spin is added only when missing, so a reused pooled model does not get a second
        // SpinWithMouse.
        SpinWithMouse SpinMouse = m_CurrentModel.GetComponent<PlayerTotalSet>().Model.gameObject.GetComponent<SpinWithMouse>();
        if (null == SpinMouse)
        {
            SpinMouse = m_CurrentModel.GetComponent<PlayerTotalSet>().Model.gameObject.AddComponent<SpinWithMouse>();
        }

        // These child names must exist on every model, because Transform.Find returns null for a
        // missing child and the SetActive call would then throw.
        m_CurrentModel.transform.Find("Weapon").gameObject.SetActive(false);

        m_CurrentModel.transform.Find("Body_Armor").gameObject.SetActive(false);
        m_CurrentModel.transform.Find("Helmet_Armor").gameObject.SetActive(false);
        m_CurrentModel.transform.Find("Right_Shoulder_Armor").gameObject.SetActive(false);
        m_CurrentModel.transform.Find("Left_Shoulder_Armor").gameObject.SetActive(false);
        m_CurrentModel.transform.Find("Right_Glove_Armor").gameObject.SetActive(false);
        m_CurrentModel.transform.Find("Left_Glove_Armor").gameObject.SetActive(false);

        m_CurrentModel.SetActive(true);

        if (charResInfo == null)
        {
            DressItem();
        }
        else
        {
            long weaponISN = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN;
            int weaponCode = -1;
            if (weaponISN > 0)
            {
                if (DummyDataManager.Instance.GameUser.GetWeaponInven.ContainsKey(weaponISN))
                {
                    weaponCode = DummyDataManager.Instance.GameUser.GetWeaponInven[weaponISN].ItemCode;
                }
            }

            charResInfo.Change_Weapon(weaponCode);
            charResInfo.Change_Armor(InGameData.CharItemInfo.Body.Code, InGameData.CharItemInfo.Helmet.Code, InGameData.CharItemInfo.Gloves.Code, InGameData.CharItemInfo.Shoes.Code);

            PlayAnim(PlayerBasicAnimationSetData.Type.Idle);
        }

        // Starts the random idle animation loop for the new model.
        StartCoroutine(PlayRandomAnimation());
    }

    /// <summary>
    /// Returns the current model to the out-game pool, tagged with the character and equipment
    /// codes, so _CreateModel can reuse it. Spin rotation is reset and the animation stopped first.
    /// The reference is then cleared so this component no longer drives the pooled object.
    /// </summary>
    void OnPreDestory()
    {
        if ((null != CharRes_Pool_OutGame.Instance) && (null != m_CurrentModel))
        {
            m_CurrentModel.GetComponent<PlayerTotalSet>().Model.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);

            StopAnim();
            long weaponISN = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN;
            int weaponCode = -1;
            if (weaponISN > 0)
            {
                if (DummyDataManager.Instance.GameUser.GetWeaponInven.ContainsKey(weaponISN))
                {
                    weaponCode = DummyDataManager.Instance.GameUser.GetWeaponInven[weaponISN].ItemCode;
                }
            }

            CharResInfo_OutGame Out_CharRes_Info = new CharResInfo_OutGame()
            {
                CharModel = m_CurrentModel,
                Character_Code = InGameData.CharItemInfo.Character.Code,
                Weapon_Code = weaponCode,
                ArmorBody_Code = InGameData.CharItemInfo.Body.Code,
                ArmorHelmet_Code = InGameData.CharItemInfo.Helmet.Code,
                ArmorGloves_Code = InGameData.CharItemInfo.Gloves.Code,
                ArmorShoes_Code = InGameData.CharItemInfo.Shoes.Code
            };
            CharRes_Pool_OutGame.Instance.Push_CharRes(InGameData.CharItemInfo.Character.Code, Out_CharRes_Info);

            m_CurrentModel = null;
        }
    }
    #endregion

    #region 아이들 애니 실행 관련 로직
    /// <summary>
    /// Picks the animation set by weapon type, with DualSword when no weapon is equipped or found.
    /// It adds the clip to the model's Animation if missing and plays it, stopping all others.
    /// </summary>
    void PlayAnim(PlayerBasicAnimationSetData.Type _animType)
    {
        if (m_CurrentModel == null)
            return;

        long itemSN = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN;

        PlayerTotalSet CharacterInfo = m_CurrentModel.GetComponent<PlayerTotalSet>();
        int itemCode = 0;
        eWeaponType weaponType = eWeaponType.DualSword;
        if (itemSN > 0 && DummyDataManager.Instance.GameUser.GetWeaponInven.ContainsKey(itemSN))
        {
            itemCode = DummyDataManager.Instance.GameUser.GetWeaponInven[itemSN].ItemCode;
            weaponType = DataManager.Instance.GetWeaponData_Code(itemCode).Type;
        }
        AnimationClip clip = CharacterInfo.SetDatas[(int)weaponType].BasicAnimation.AnimSetData[(int)_animType].animation[0];

        if (CharacterInfo.Model.animation.GetClip(clip.name) == null)
            CharacterInfo.Model.animation.AddClip(clip, clip.name);

        bool isPlaySucces = CharacterInfo.Model.animation.Play(clip.name, PlayMode.StopAll);
    }

    void StopAnim()
    {
        if (m_CurrentModel == null)
            return;

        PlayerTotalSet CharacterInfo = m_CurrentModel.GetComponent<PlayerTotalSet>();

        CharacterInfo.Model.animation.Stop();
    }
    #endregion
    #region 아이템 쪽.
    /// <summary>
    /// Before story stage 2 each of the three listed character codes gets fixed starting gear
    /// whatever is in the inventory, and any other code gets none. From stage 2 on the real weapon
    /// ISN and armor codes are applied.
    /// </summary>
    void DressItem()
    {
        long weaponISN = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN;

        if (DummyDataManager.Instance.GameUser.m_nProgressingStoryStage < 2)
        {
            switch (InGameData.CharItemInfo.Character.Code)
            {
                case 1000100:
                    UIShopManager.Instance.EquipUpdate((eCharacterCode)InGameData.CharItemInfo.Character.Code, m_CurrentModel, 0, 2000002, false);
                    UIShopManager.Instance.InitAromrMeshData(m_CurrentModel, InGameData.CharItemInfo.Character.Code, 3000000, 3100000, 3200000, 3300000);
                    break;
                case 1000200:
                    UIShopManager.Instance.EquipUpdate((eCharacterCode)InGameData.CharItemInfo.Character.Code, m_CurrentModel, 0, 2000006, false);
                    UIShopManager.Instance.InitAromrMeshData(m_CurrentModel, InGameData.CharItemInfo.Character.Code, 3000004, 3100004, 3200004, 3300004);
                    break;
                case 1000300:
                    UIShopManager.Instance.EquipUpdate((eCharacterCode)InGameData.CharItemInfo.Character.Code, m_CurrentModel, 0,2000010, false);
                    UIShopManager.Instance.InitAromrMeshData(m_CurrentModel, InGameData.CharItemInfo.Character.Code, 3000008, 3100008, 3200008, 3300008);
                    break;
            }
        }
        else
        {
            UIShopManager.Instance.EquipUpdate((eCharacterCode)InGameData.CharItemInfo.Character.Code, m_CurrentModel, weaponISN, -1, false);
            UIShopManager.Instance.InitAromrMeshData(m_CurrentModel, InGameData.CharItemInfo.Character.Code, InGameData.CharItemInfo.Body.Code, InGameData.CharItemInfo.Helmet.Code, InGameData.CharItemInfo.Gloves.Code, InGameData.CharItemInfo.Shoes.Code);
        }
    }
    #endregion
    #region 유니티 인앱 처리 쪽.

    /// <summary>
    /// In-app purchase callback. It shows a success or failure message box, traces the store
    /// message, and then traces any items still listed in the result.
    /// </summary>
    void ItemPurchaseRoutineCallbackFunc(bool isSuccess, string message, List<VerifyTransaction> gettingItemList)
    {
        if (isSuccess)
        {

            IxvaVelTraceModule.Instance.AddTraceLine("#################### ItemPurchaseRoutineCallbackFunc success : ");
            IxvaVelTraceModule.Instance.AddTraceLine(message);



            MessageBox pMsgbox = MessageBox.Show("구매성공", "구매를 성공하였습니다1.", true, () => { }, null, MessageBox.PopupDepth.RefPrefab);
        }
        else
        {
            MessageBox pMsgbox = MessageBox.Show("구매실패", "구매에 실패하였습니다.", true, () => { }, null, MessageBox.PopupDepth.RefPrefab);



            IxvaVelTraceModule.Instance.AddTraceLine("#################### ItemPurchaseRoutineCallbackFunc failed : ");
            IxvaVelTraceModule.Instance.AddTraceLine(message);
        }
        getRemainItem(gettingItemList);
    }

    /// <summary>
    /// Only writes each leftover item's id and amount to the trace log. A null list writes nothing.
    /// </summary>
    void getRemainItem(List<VerifyTransaction> gettingItemList)
    {
        if (null == gettingItemList)
        {
            return;
        }

        for (int i = 0; i < gettingItemList.Count; i++)
        {
            IxvaVelTraceModule.Instance.AddTraceLine("Product ID = " + gettingItemList[i].itemId);
            IxvaVelTraceModule.Instance.AddTraceLine("getRemainItem - request receipt rechecker error!! getItemAmt = " + gettingItemList[i].itemAmt);
        }
    }
#endregion
    /// <summary>
    /// 출석체크 확인
    /// </summary>
    public void ShowAttendance()
    {
        // The attendance window never opens during the prologue, a tutorial, an active event
        // window or a mission notice.
        if (GlobalVar.bProlog == true)
            return;

        if (true == GlobalVar.isTutorialPlaying)
            return;

        if (true == EventManager.Instance.isActiveEventWindow)
            return;

        if (null != UIManager.Instance.MissionNotice.obj)
            return;

        // Opens attendance once per session when m_iFirstLogin is positive. Clearing
        // m_bAttendanceFirstShow stops later calls from opening it again.
        if(0 < DummyDataManager.Instance.GameUser.m_iFirstLogin)
        {
            if (DummyDataManager.Instance.GameUser.m_bAttendanceFirstShow)
            {
                UIBackButton.Instance.SetStage(true, UIStats.e_ATTENDANCE);
                DummyDataManager.Instance.GameUser.m_bAttendanceFirstShow = false;
            }
        }
    }

    /// <summary>
    /// 타이틀 / 캐릭터 정보 갱신
    /// </summary>
    void UpdateCharacterStatusInfo()
    {
        if (!DummyDataManager.Instance.GameUser.GetCharacterInven.ContainsKey(InGameData.CharItemInfo.Character.Code))
            return;

        // Experience is stored as a running total, so the current level's LevelUpExpPoint is
        // subtracted. With thresholds 1000 at this level and 1500 at the next and a total of 1200,
        // progress is 200 of 500 and the gauge shows 0.4.
        CCharacter Character_Info = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CharItemInfo.Character.Code];
        float Prev_Level_Exp_Point = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, Character_Info.ItemLevel).LevelUpExpPoint;
        float NextLevel_Exp_Point = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, Character_Info.ItemLevel + 1).LevelUpExpPoint - Prev_Level_Exp_Point;
        float Cur_Exp_Point = Character_Info.m_nCurrentExpPoint - Prev_Level_Exp_Point;

        CharacterLevel.text = Character_Info.ItemLevel.ToString();
        NickName.text = DummyDataManager.Instance.DefalutUserInfo.nickName;
        ExpGauge.value = Cur_Exp_Point / NextLevel_Exp_Point;

        if (Character_Info.ItemLevel == GlobalVar.MaxCharacterLevel)
        {
            ExpGauge.value = 1f;

            Exp.text = "Max";
        }
        else
        {
            StringBuilder Value = new StringBuilder();
            // Builds text such as "(40.00%) (200/500)" from the gauge fraction and the raw
            // numbers.
            Value.Append(string.Format("({0:#.00%}) ", ExpGauge.value)).Append("(").Append(Cur_Exp_Point).Append("/").Append(NextLevel_Exp_Point).Append(")");

            Exp.text = Value.ToString();
        }

        //컨텐츠 개방 연출
        if(GameClient.UserBMPageage_Level < Character_Info.ItemLevel)
        {
            GameClient.Instance._isViewLevel = true;
        }
    }

    /// <summary>
    /// 캐릭터 모델 랜덤 애니메이션 처리
    /// </summary>
    IEnumerator PlayRandomAnimation()
    {
        while (true)
        {
            // Range with ints excludes the upper bound, giving 10 to 30. With the added 10
            // seconds, each pause lasts 20 to 40 seconds.
            int randomTime = UnityEngine.Random.Range(10, 31);
            yield return new WaitForSeconds(randomTime + 10.0f);

            PlayerTotalSet CharacterInfo = m_CurrentModel.GetComponent<PlayerTotalSet>();
            WeaponData_TorraLor clientData = DataManager.Instance.GetWeaponData_Code(InGameData.CharItemInfo.Weapon.Code);

            // Crossfades to entry 1 of the first animation set for the equipped weapon's type.
            // After that clip's length minus the fade, it crossfades back to entry 0.
            AnimationClip clip = CharacterInfo.SetDatas[(int)clientData.Type].BasicAnimation.AnimSetData[0].animation[1];
            CharacterInfo.Model.animation.AddClip(clip, clip.name);
            CharacterInfo.Model.animation.CrossFade(clip.name, AnimFadeTime);
            yield return new WaitForSeconds(clip.length - AnimFadeTime);

            clip = CharacterInfo.SetDatas[(int)clientData.Type].BasicAnimation.AnimSetData[0].animation[0];
            CharacterInfo.Model.animation.AddClip(clip, clip.name);
            CharacterInfo.Model.animation.CrossFade(clip.name, AnimFadeTime);
        }
    }  

    /// <summary>
    /// Passes the account's top level to each Disable*Button method to set which lobby buttons are
    /// open.
    /// </summary>
    void CheckContentsOpen()
    {
        int level = DummyDataManager.Instance.GameUser.GetAccountTopLevel();

        DisableBossRaidButton(level);
        DisableNormalBattleButton(level);
        DisableGuildButton(level);
        DisableAdventureButton(level);
        DisableQuestButton(level);
        DisableDailyAdventureButton(level);
        DisableSmithyButton(level);
        DisableItemShopButton(level);
    }

    /// <summary>
    /// CID 연동 체크
    /// </summary>
    void CheckCIDConnection()
    {
        // Uses the same guards as ShowAttendance and also waits while the attendance window is
        // open, so the two popups do not overlap.
        if (GlobalVar.bProlog == true)
            return;

        if (true == GlobalVar.isTutorialPlaying)
            return;

        if (true == EventManager.Instance.isActiveEventWindow)
            return;

        if (null != UIManager.Instance.MissionNotice.obj)
            return;

        if (null != UIManager.Instance.Attendance.obj)
            return;

        // The popup appears only while tutorial 200014 is incomplete and the SNS feature switch is
        // on. The step is marked complete right away, so it shows at most once.
        if (!TutorialManager.Instance.IsCompleteTutorial(200014))
        {
            if (GameClient.Contents_On_Off_Data.Contents_On_Off_SNSConnect)
            {
                UIManager.Instance.showCID_connectionPopup_Tutorial();
                TutorialManager.Instance.RequestCompleteTutorialAchievement(200014);
            }
        }
    }

    IEnumerator CheckAttandanceAndCIDConnection()
    {
        // 튜토리얼의 경우 출석 체크를 우선으로 한다.
        while (TutorialManager.Instance.checkTutorialCompleteFlag == false)
        {
            yield return null;
        }

        ShowAttendance();

        // The CID check waits for the achievement data to load at least once, because it reads
        // tutorial completion state.
        while (GameClient.Instance.getAchievementFirstLoad() == false)
        {
            yield return null;
        }

        CheckCIDConnection();
    }

    /// <summary>
    /// Loops over the length of Buff_TypeCode and uses the same index into Buff_ItemValue, so that
    /// array must be at least as long. Type codes are reset to 0 and item values to -1.
    /// </summary>
    void ResetIngameTemporarilyData()
    {
        for(int nCount = 0; nCount < InGameData.Buff_TypeCode.Length; ++nCount)
        {
            if(null != InGameData.Buff_TypeCode)
                InGameData.Buff_TypeCode[nCount].set(0);

            if (null != InGameData.Buff_ItemValue)
                InGameData.Buff_ItemValue[nCount].set(-1);
        }
    }
}
