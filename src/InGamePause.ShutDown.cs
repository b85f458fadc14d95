/*
 * Ends an in-game run, whether by quitting from the pause panel or by clearing or failing a stage.
 * When the player quits, the run is reported to the game server according to GlobalVar.GameMode,
 * and each server callback calls Reload, which refreshes user data, destroys the stage player,
 * resets the shared GlobalVar and InGameData flags, and on exit loads from the start. A stage
 * clear starts CoShutDown, which plays result talk and cinematics, shuts down monsters and the
 * boss, and runs the player forward. Later, OpenResultPopUp and ShowResult pick the success or
 * failure popups for the mode. SetActivateEvent, NoActivateEvent and SetActiveDialogEvent switch
 * the input sensor, the joypad and the UI camera masks between these steps. Time.timeScale and
 * PauseObj are shared throughout: pausing sets the time scale to 0, and most exits set it back to
 * 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class InGamePause : MonoBehaviour
{
    /// <summary>
    /// A PauseBackBtn argument reports the run as abandoned and reloads only once the server
    /// replies. Any other argument reloads at once. Because every server report finishes in Reload,
    /// the scene is not torn down until the matching response arrives.
    /// </summary>
    public void UIMainShop( MessageArg _arg )
    {
        // Hiding the pause panel first matters to later steps. The PVP and guild war branches call
        // SetActivateEvent(!PauseObj.activeInHierarchy), which reads false here and so turns input
        // back on.
        PauseObj.SetActive( false );
        Time.timeScale = 1f;
        ActiveUIPool.Instance.DestroyPools() ;

        // An argument with no object, or one whose object is not named PauseBackBtn, skips the
        // server report and goes straight to Reload.
        if ( null != _arg.gameObject )
        {
            if( _arg.gameObject.name == "PauseBackBtn" )
            {
                // These flags mark the run as given up and clear quest state before any report is
                // sent. The request payloads and the later Reload therefore see an abandoned game.
                GlobalVar.bStartQuest = false;
                InGameData.nOutGmaeQuestCode = 0;
                InGameData.bGiveupGame = true;
                InGameData.bIngameQuest = false;
                GameClient.Instance.LoadStage = true;
                InGameData.eResultButton = E_RESULT_BUTTON.e_Nothing;

                // The story, quest, boss raid and PVP reports all send Exit as their end result.
                // The daily adventure branch builds its own result instead.
                HttpGameServer.GameEndResult endResult = HttpGameServer.GameEndResult.Exit;

                switch ( GlobalVar.GameMode )
                {
                    case EGameMode.E_GM_STORY:
                        {
                            InGameData.bComplete = false;

                            // The server takes 1-based indices. For example, chapter 0 and stage 2
                            // are sent as mainStage 1 and troubleSeq 3. Play time is truncated by
                            // the cast, so 83.9 s is sent as 83.
                            int mainStage = InGameData.currentChapter + 1;
                            int troubleSeq = InGameData.currentStage + 1;

                            HttpGameServer.RequestClearAdventure( InGameData.dungeonUniqueKey, mainStage, troubleSeq, InGameData.bComplete,
                                                                  InGameData.addExp, InGameData.StageGetGold, (int)InGameData.fGamePlaytime, 0, InGameData.nPotionUseCnt, endResult,
                                                                  ( HttpGameServer.ProtocolClearAdventure.Res cRes ) => 
                                                                  {
                                                                    Reload();                                                                      
                                                                  } 
                                                                );
                         
                            CommonLog_GameEnd();
                        }
                        break;

                    case EGameMode.E_GM_QUEST:
                        {
                            HttpGameServer.RequestClearQuest( false, InGameData.currentChapter, InGameData.currentStage,
                                                              InGameData.nPotionUseCnt, (int)InGameData.fGamePlaytime, endResult,
                                                              ( HttpGameServer.ProtocolClearQuest.Res cRes ) =>
                                                              {
                                                                  Reload();
                                                              }
                                                            );
                        }
                        break;

                    case EGameMode.E_GM_BOSSRAID:
                        {
                            int damage = 0;
                            BossRaidManager.DamageInfo myDamageInfo = GameClient.BossRaidManager.GetPlayerDamageInfo();
                            if ( null != myDamageInfo )
                            {
                                damage = myDamageInfo.damage;
                            }
                            int bossHp = GameClient.BossRaidManager.BossHP;
                            int playtime = (int)InGameData.fGamePlaytime;

                            // The boss raid report uses the gsn of the selected raid and the
                            // manager's own clear flag, along with the truncated play time and the
                            // potion count.
                            HttpGameServer.BossRaidInfo raidInfo = GameClient.BossRaidManager.SelectBossRaidInfo;
                            HttpGameServer.RequestBossRaidClear( raidInfo.gsn, GameClient.BossRaidManager.IsBossRaidClear, playtime, InGameData.nPotionUseCnt, endResult,
                                                                ( HttpGameServer.ProtocolBossRaidClear.Res cRes ) =>
                                                                {
                                                                    Reload();
                                                                }
                                                            );
                        }
                        break;

                    case EGameMode.E_GM_DAILY_ADVENTURE:
                        {
                            bool bClear = false;
                            
                            HttpGameServer.GameEndResult eResult = HttpGameServer.GameEndResult.Fail;
                            if (bClear)
                                eResult = HttpGameServer.GameEndResult.Success;
                            
                            // The difficulty and the day (counted from Monday, as on entering) are
                            // sent as ints, along with the truncated play time.
                            HttpGameServer.RequestProtocolClearWeeklyDungeon((int)InGameData.m_eDailyAdventureDifficulty, bClear, (int)InGameData.m_eDailyAdventure, (int)InGameData.fGamePlaytime,
                                                InGameData.nPotionUseCnt, eResult,
                                (HttpGameServer.ProtocolClearWeeklyDungeon.Res cRes) =>
                                {
                                    // The adventure entry button state is reset through Instance
                                    // before the common Reload.
                                    Instance.InitClickAdventureBtn();
                                    Reload();
                                }
                           );

                            break;
                        }
                    case EGameMode.E_GM_PVP_1vs1:
                        {
                            // Without PVP mode info the method returns here. No report is sent and
                            // Reload is never reached.
                            PVPGameMode pvpGameMode = GameClient.Instance.pvpGameModeInfo;

                            if( pvpGameMode == null )
                                return;

                            // End receives true because bGiveupGame was set above. The flag is
                            // cleared straight after, so code that runs later does not see it.
                            pvpGameMode.End(InGameData.bGiveupGame);
                            InGameData.bGiveupGame = false;
                            PauseObj.SetActive(false);
                            // The pause panel is hidden at this point, so the argument is true and
                            // the input sensor and UI event layers are re-enabled.
                            SetActivateEvent(!PauseObj.activeInHierarchy);

                            long battlegsn = pvpGameMode.Gsn;
                            long MatchKakaoUSN;
                            // The match field is a string and must parse as a long. If it does
                            // not, the method returns without reporting or reloading.
                            if (!long.TryParse(pvpGameMode.MatchKakaoUSN, out MatchKakaoUSN))
                                return;

                            int Gametype = 2;
                                               
                            // PVP sends the PVP mode's own play time, not
                            // InGameData.fGamePlaytime.
                            int playtime = (pvpGameMode.PlayTime);

                            InGameData.bFristPvP1vs1 = true;
                            HttpGameServer.RequestBattleEnd(battlegsn, MatchKakaoUSN, InGameData.nPotionUseCnt, Gametype,
                                                               playtime, endResult,
                                                                 (HttpGameServer.ProtocolBattleEnd.Res cRes) =>
                                                                 {
                                                                     Reload();
                                                                 }
                                                               );

                            // After the request is sent, the action button's collider is turned
                            // off so it stops receiving touches.
                            GameObject.Find(PDefine.ActionButton).GetComponent<BoxCollider>().enabled = false;

                        }
                        break;

                    case EGameMode.E_GM_GUILD_WAR:
                        {
                            // Guild war sends no request and calls no Reload here. Input is
                            // re-enabled as in the PVP branch, and the guild war manager is told
                            // to handle the pause.
                            SetActivateEvent(!PauseObj.activeInHierarchy);
                            GameObject.Find(PDefine.ActionButton).GetComponent<BoxCollider>().enabled = false;
                            GuildWar_Manager.Instance.Pause_GuildWar();
                        }
                        break;
                }
            }
            else
            {
                Reload();
            }
        }
        else
        {
            Reload();
        }
    }

 
    /// <summary>
    /// All of the work happens inside the reload response callback. The user data refresh, player
    /// teardown and flag reset wait for the server. bExit decides whether the game reloads from the
    /// start once everything is cleared.
    /// </summary>
    public void Reload(bool bExit = true)
    {
        HttpGameServer.RequestReloadTotal(
            (HttpGameServer.ProtocolReloadTotal.Res cRes) =>
            {
                // The user is reloaded from the full response first, so that DataManager's mission
                // list and the tutorial completion below both use the new data.
                DummyDataManager.Instance.GameUser.ReloadData(cRes);

                DataManager.Instance.MissionList = DummyDataManager.Instance.GameUser.MissionList;

                // 튜토리얼 완료 했니?
                TutorialManager.Instance.CompleteTutorial();

                // Time is resumed and input is cut off before the stage player is found, the
                // client process is killed, and the player object is destroyed.
                Time.timeScale = 1f;
                SetActivateEvent(false);
                GameObject player = GameObject.Find( PDefine.StagePlayer );
                GameClient.Instance.KillProcess();
                Destroy(player);
                
                // These load, stage and potion flags are reset so that the next stage, or a load
                // from the start, does not inherit state from this run.
                GlobalVar.InGameMonsterLoad = false;
                InGameData.bInGameLoad = false;
                InGameData.bIngameQuest = false;
                InGameData.bStageReload = false;
                InGameData.bBossSpawn = false;
                InGameData.bStageClear = false;
                InGameData.bComplete = false;
                InGameData.bStoryClear = false;
                InGameData.bStoryCinematicPass = false;
                
                GlobalVar.StartLoadIngameCharFlag = false;
                GlobalVar.EndLoadIngameCharFlag = false;

                GlobalVar.bCheckPotion = false;
                GlobalVar.PotionCount = 0;
                GlobalVar.CutGetHpValue = 0;
                GlobalVar.AllupPotion = false;
                GlobalVar.MaxHpPotion = false;
                GlobalVar.HpSmallPotion = false;
                GlobalVar.useHpPotioncount = 0;

                UIManager.Instance.LoadFadeOff();
                UIManager.Instance.LoadObjectFadeOff();

                // The stage loader singleton is dropped in both cases. Only when bExit is true
                // does LoadFromStart run afterwards.
                StageLoader.Instance = null;

                if (false == bExit)
                {
                    StageLoader.Instance = null;  
                }
                else
                {
                    GlobalVar.LoadFromStart();

                }
            });
    }

    /// <summary>
    /// The input sensor always follows activate. The UI camera mask is changed for both values. The
    /// joypad collider and action buttons follow activate only outside PVP and guild war modes.
    /// </summary>
    void SetActivateEvent( bool activate )
    {
        InputSensor inputSensor = GameObject.Find( PDefine.InputSensor ).GetComponent<InputSensor>();
        inputSensor.enabled = activate;

        UICamera uiCamera = GameObject.FindGameObjectWithTag( PDefine.UICamera ).GetComponent<UICamera>();
        if ( !activate )
        {
            // On deactivate, the mask is replaced with just the dialog and system UI layer bits.
            // Events on every other UI layer stop.
            uiCamera.eventReceiverMask = (1 << LayerMask.NameToLayer("IngameInteractionDialogUI"));
            uiCamera.eventReceiverMask += (1 << (LayerMask.NameToLayer("IngameSystemUI")&31));
        }
        else
        {
            // On activate, the action UI and in-game UI bits are added to the current mask. Each
            // layer is one bit, so layer 9 adds 1 << 9 = 512.
            uiCamera.eventReceiverMask += (1 << (LayerMask.NameToLayer("IngameActionUI")&31));
            uiCamera.eventReceiverMask += (1 << (LayerMask.NameToLayer("IngameUI") & 31));
        }

        // PVP modes return here and leave the joypad untouched. Guild war also skips the joypad
        // block below.
        if(GlobalVar.IsPVPGameMode())
            return;

        if (GlobalVar.GameMode != EGameMode.E_GM_GUILD_WAR)
        {

            BoxCollider joyPadBoxCollider = Joypad.transform.Find(PDefine.JoypadButton).GetComponent<BoxCollider>();
            joyPadBoxCollider.enabled = activate;

            NGUIActionButtonHandler[] nGUIButtons = Joypad.GetComponentsInChildren<NGUIActionButtonHandler>();
            foreach (NGUIActionButtonHandler btn in nGUIButtons)
            {
                btn.enabled = activate;
            }

        }
    }

    /// <summary>
    /// Unlike SetActivateEvent, this leaves the camera masks alone. It switches the input sensor,
    /// joypad collider and every action button in all modes, then resets the joystick listener when
    /// one exists.
    /// </summary>
    public void NoActivateEvent( bool activate )
    {
        InputSensor inputSensor = GameObject.Find( PDefine.InputSensor ).GetComponent<InputSensor>();
        BoxCollider joyPadBoxCollider = Joypad.transform.Find(PDefine.JoypadButton).GetComponent<BoxCollider>();
        NGUIActionButtonHandler[] nGUIButtons = Joypad.GetComponentsInChildren<NGUIActionButtonHandler>();
        
        inputSensor.enabled = activate;
        joyPadBoxCollider.enabled = activate;
        foreach ( NGUIActionButtonHandler btn in nGUIButtons )
        {
            btn.enabled = activate;
        }

        if( null != GameObject.FindObjectOfType<UIJoystickListener>())
        {
            GameObject.FindObjectOfType<UIJoystickListener>().Reset();
        }
    }

    /// <summary>
    /// The culling mask is rebuilt from scratch on every call from the dialog, joypad activation
    /// and system UI layers. It then adds in-game UI when active is false, or action UI when active
    /// is true. The action buttons follow active.
    /// </summary>
    public void SetActiveDialogEvent( bool active )
    {
        Camera uiCam = GameObject.FindGameObjectWithTag( PDefine.UICamera ).GetComponent<Camera>();
        NGUIActionButtonHandler[] nGUIButtons = Joypad.GetComponentsInChildren<NGUIActionButtonHandler>();

        uiCam.cullingMask = (1 << LayerMask.NameToLayer("IngameInteractionDialogUI"));
        uiCam.cullingMask += (1 << (LayerMask.NameToLayer("InGameJoyPadActivation")&31));
        uiCam.cullingMask += (1 << (LayerMask.NameToLayer("IngameSystemUI") & 31));
            
        if( !active )
        {
            uiCam.cullingMask += (1 << (LayerMask.NameToLayer("IngameUI") & 31));
        }
        else
        {
            uiCam.cullingMask += (1 << (LayerMask.NameToLayer("IngameActionUI") & 31));
        }

        foreach ( NGUIActionButtonHandler btn in nGUIButtons )
        {
            btn.enabled = active;
        }

        ( FindObjectOfType( typeof( UIJoystickListener ) ) as UIJoystickListener ).Reset();
        
    }

    /// <summary>
    /// Opens the pause panel. Calls made while the panel is already shown, or while the rare boss
    /// tutorial plays, are ignored.
    /// </summary>
    public void PauseFunc()
    {
        if( PauseObj.activeInHierarchy || GlobalVar.isRareBossTutorialPlaying )
            return;
        
        if( PauseObj.activeInHierarchy )
        {                        
            GameClient.Instance.InGameUIStats = eInGameUIStats.e_IN_PLAYING;

            Time.timeScale = 1f;
            PauseObj.SetActive( false );
        }
        else
        {
            GameClient.Instance.InGameUIStats = eInGameUIStats.e_IN_PAUSE;

            // A time scale of 0 freezes scaled time, so scaled WaitForSeconds waits and physics
            // stop until something sets it back to 1.
            Time.timeScale = 0f;

            // Before the first story stage has progressed (value below 1), the back button's
            // collider is disabled and the restart button and text are dimmed to half-grey (0.5).
            if( DummyDataManager.Instance.GameUser.m_nProgressingStoryStage < 1 )
            {
                BoxCollider pauseQuitBtn = PauseObj.transform.FindChild("PauseBackBtn").GetComponent<BoxCollider>();
                if( null != pauseQuitBtn )
                {
                    pauseQuitBtn.enabled = false;
                }

                UISprite pauseRestartSprite = PauseObj.transform.FindChild(PDefine.InGamePauseRestartButton).GetComponent<UISprite>();
                if( null != pauseRestartSprite )
                {
                    pauseRestartSprite.color = new Color( 0.5f, 0.5f, 0.5f );
                }

                UILabel pauseRestartLabel = PauseObj.transform.FindChild(PDefine.InGamePauseRestartText).GetComponent<UILabel>();
                if( null != pauseRestartLabel )
                {
                    pauseRestartLabel.color = new Color( 0.5f, 0.5f, 0.5f );
                }
            }

            PauseObj.SetActive( true );
        }

        // The panel is now active, so this passes false. Input is cut, and only the dialog and
        // system UI layers keep receiving events.
        SetActivateEvent( !PauseObj.activeInHierarchy );
    }

    public void ShowResultPopup()
    {
        // Starts the result flow as a coroutine. OpenResultPopUp guards itself against running
        // twice.
        StartCoroutine( OpenResultPopUp() );
    }

    public void OnShutDown( CinematicController.CinematicType type )
    {
        // Both overloads set isStageClear before starting CoShutDown. CoShutDown reads it at its
        // end to send the run command a second time.
        isStageClear = true;
        StartCoroutine( CoShutDown(null, type) );
    }

    public void OnShutDown( PlayerStateFSMGeneral actionTargetFSM = null )
    {
        // Without a target FSM, result talk data is not set, no cinematic starts, and the
        // per-frame effect loop only waits.
        isStageClear = true;
        StartCoroutine( CoShutDown( actionTargetFSM ) );
    }

    /// <summary>
    /// The steps run in this order: result talk, cinematic or effect phase, monster and boss
    /// shutdown, sound stop, waiting for the character load flag, then running the player forward.
    /// The player object is looked up once at the start and used at the end.
    /// </summary>
    IEnumerator CoShutDown( PlayerStateFSMGeneral actionTargetFSM, CinematicController.CinematicType cinematicType = CinematicController.CinematicType.Victory )
    {
        GameObject player = GameObject.Find( PDefine.Player );
        if( null != actionTargetFSM )
        {
            // The result dialogue is chosen from the target's PlayerActor before the first wait.
            PlayerActor playerActor = actionTargetFSM.GetComponent<PlayerActor>();

            // *NOTE 게임 결과 대사 출력.
            GameClient.Instance.SetActorResultTalkData( playerActor );
        }

        // After one second, GameClearPossible is raised and held for the whole talk loop, then
        // lowered.
        yield return new WaitForSeconds( 1.0f );
        GlobalVar.GameClearPossible = true;

        // The talk list is played 20 times in a row. The total wait is 20 times the sum of
        // delayCnt. Two entries of 0.5 s each give 20 s. An empty list falls through with no wait.
        for ( int count = 0; count < 20; ++count )
        {
            foreach ( ResultTalkInfo resultTalkInfo in GlobalVar.ResultTalkList )
            {
                Notice.EventResultTalk( resultTalkInfo.speakTitle, StringTable.Get( (int)resultTalkInfo.talkStringCode ), 1.5f );

                yield return new WaitForSeconds( resultTalkInfo.delayCnt );
            }
        }

        GlobalVar.GameClearPossible = false;

        // Below hardness 3, a cinematic starts only when the target is an eJust character.
        if( InGameData.CharItemInfo.Hardness < 3 )
        {
            if( null != actionTargetFSM && actionTargetFSM.Owner.characterType == ClassType.eJust )
            {
                StartCinematicAction( cinematicType, actionTargetFSM );
            }
        }
        else
        {
            // *NOTE 클라이언트 로드 상황 체크.
            while ( GlobalVar.JustCheckReady() )
            {
                // This loop runs once per frame while JustCheckReady is true. With no target it
                // only waits. With a target, the sword master's extra copies are cleared and the
                // attack value, black tag effect, immunity and back hero disappearance are applied
                // every frame.
                if( null == actionTargetFSM )
                {
                    yield return null;
                    continue;
                }
                PlayerActor playerActor = actionTargetFSM.GetComponent<PlayerActor>();
                ActorCondition playerCondition = actionTargetFSM.GetComponent<ActorCondition>();
                //소드마스타는 분신이 있음 
                if (actionTargetFSM.Owner.characterType == ClassType.eSword)
                {
                    (actionTargetFSM as SwordMasterSkill).Clear_SoroSoro();
                    
                }
                playerActor.CreateAttackValue();
                playerActor.BlackSkillEffect.SetTagBlackEffect(true);
                playerCondition.IsAttackCountImmuneForce = true;
                playerActor.BackHeroDisappear();


                yield return null;
            }

            // One extra frame passes after the readiness loop ends.
            yield return null;
        }


        if ( InGameData.CharItemInfo.Hardness < 3 )
        {
            if (null != actionTargetFSM && actionTargetFSM.Owner.characterType == ClassType.eJust)
            {
                // This always waits for the Victory cinematic, whatever cinematicType was passed
                // in.
                GameClient.Instance.WaitForCinematicFinish( CinematicController.CinematicType.Victory );
            }
        }

        // 몬스터 종료
       StageLoader.Instance.ShutDownMonster();
        

        // 보스 종료
        GameObject bossObj = GameObject.Find( PDefine.StageBossActor );

        // The boss's auto-destroy is switched off before the EXIT event and Destroy, so the boss
        // is removed only by this path.
        if ( null != bossObj )
        {
            // Boss Monster AutoDestroy 중지
            bossObj.GetComponent<MonsterAutoDestroy>().enabled = false;
            bossObj.GetComponent<BossGeneralFSM>().TransactFSM( FSMEvent.EXIT );
            Destroy(bossObj);
        }


        // Above hardness 2, the same effects as the readiness loop are applied once more, after
        // monsters and the boss are gone.
        if ( InGameData.CharItemInfo.Hardness > 2 && null != actionTargetFSM )
        {
            PlayerActor playerActor = actionTargetFSM.GetComponent<PlayerActor>();
            ActorCondition playerCondition = actionTargetFSM.GetComponent<ActorCondition>();
            playerActor.CreateAttackValue();
            playerActor.BlackSkillEffect.SetTagBlackEffect(true);
            playerCondition.IsAttackCountImmuneForce = true;
            playerActor.BackHeroDisappear();
        }

        SoundManager.Instance.StopSkillSoundAll();
        SoundManager.Instance.StopBattleBeginSoundAll();


        // Waits for as many frames as the in-game character load flag stays raised.
        while ( GlobalVar.StartLoadIngameCharFlag )
            yield return null;
        
        PlayerStateFSMGeneral playerStateFSM = player.GetComponent<PlayerStateFSMGeneral>();
        
        if ( InGameData.CharItemInfo.Hardness > 2 )
        {
            InGameData.CinematicMeshEffect = true;
        }

        Transform playerTransform = player.transform;
        // The player is sent a NEXT event that runs along its current forward direction, with
        // FINISH as the message that follows.
        playerStateFSM.TransactFSM( new KeyMessage( FSMEvent.NEXT, new StateAction_RunningToTargetPos( new KeyMessage( FSMEvent.FINISH, null ), playerTransform.forward, playerTransform ) ) );

        if ( isStageClear )
        {
            // After 0.1 s the same run command is sent again.
            yield return new WaitForSeconds( 0.1f );
            playerStateFSM.TransactFSM( new KeyMessage( FSMEvent.NEXT, new StateAction_RunningToTargetPos( new KeyMessage( FSMEvent.FINISH, null ), playerTransform.forward, playerTransform ) ) );
        }


    }

    /// <summary>
    /// Handles the weekly dungeon continue response. A null response hides this object and does not
    /// revive. A result code of 1 deducts the used crystals locally. Every non-null response
    /// revives the player.
    /// </summary>
    private void RequestReviveWeeklyDungeon(HttpGameServer.ProtocolReviveWeeklyDungeon.Res cRes)
    {
        if ( cRes == null )
        {
            gameObject.SetActive(false);
            return;
        }

        if ( cRes.resultCode == 1 )
        {
            // Only resultCode 1 deducts crystals. Other codes still fall through to the revive.
            DummyDataManager.Instance.GameUser.m_nCrystal -= DummyDailyAdventure.m_iUsedCrystalCount;
        }
        
        PlayerActor myActor = InGameInitializer.Instance.PlayerActorInst;
        myActor.OnReviveImmediatly(false, true);
    }

    public void OnContinuePopup( int crystalCount = 1 )
    {
        // The game is paused while the continue box is shown. The message shows the player's
        // current crystal count.
        Time.timeScale = 0f;
        string str = string.Format( StringTable.Get( "19945" ), DummyDataManager.Instance.GameUser.m_nCrystal );
        MessageBox msgBox = MessageBox.Show( StringTable.Get( "7509" ), str, true,
                                             ( ) =>
                                             {                                                 
                                                 //일퀘
                                                if (InGameData.m_bIsDailyAdvCriEnough == false)
                                                {
                                                    // When the daily adventure crystal flag is false,
                                                    // the player is revived at once with no server
                                                    // request, and the message state is set to crystal
                                                    // charging.
                                                    GameClient.Instance.MessageStats = eMessageStats.e_CHARGE_CRISTAL;
                                                    PlayerActor myActor = InGameInitializer.Instance.PlayerActorInst;
                                                    myActor.OnReviveImmediatly(false, true);
                                                    return;
                                                }
                                                else
                                                {
                                                    // Otherwise time resumes and the continue request is
                                                    // sent. Its response goes to
                                                    // RequestReviveWeeklyDungeon.
                                                    Time.timeScale = 1f;

                                                    
                                                    HttpGameServer.RequestContinueWeeklyDungeon(DummyDailyAdventure.m_cWeeklyDungeoninfo.dungeonGuid, DummyDailyAdventure.m_cWeeklyDungeoninfo.dungeonUniqueKey,
                                                    (HttpGameServer.ProtocolReviveWeeklyDungeon.Res cRes) =>
                                                        {
                                                            RequestReviveWeeklyDungeon(cRes);
                                                        }
                                                    );


                                                    return;
                                                }
                                             }
                                             ,
                                             () =>
                                             {
                                                 // Declining resumes time and opens the in-game
                                                 // crystal shop.
                                                 Time.timeScale = 1f;

                                                 OnCrystalList();
                                             },
                                             MessageBox.PopupDepth.RefPrefab );        
    }

    public void OnCrystalList()
    {
        GameClient.Instance.MessageStats = eMessageStats.e_CHARGE_CRISTAL;

        // The shop prefab is instantiated and named, then parented under the Pause object with
        // unit scale.
        GameObject msgBox = Instantiate( UIManager.Instance.InGameCrystalShop.Load() ) as GameObject;
        msgBox.transform.name = PDefine.InGameCrystalShopPref;
        msgBox.transform.parent = GameObject.Find( PDefine.Pause ).transform;
        // Vertical offset is 768 − 703 = 65 units above the parent's origin.
        msgBox.transform.localPosition = new Vector3( 0f, ( 768f - 703f ), 0f );
        msgBox.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Opens the result screen once per run. Story and quest modes compute the reward result, and
    /// PVP plays a win or loss motion. A dead player then goes to the failure popup, daily
    /// adventure waits on its server call, and other modes stage the result panels before GameEnd.
    /// </summary>
    IEnumerator OpenResultPopUp()
    {
        //초기화
        GlobalVar.Pause_Flag = false ;

        // In auto battle the result animation is turned off.
        if(GlobalVar.isAutoBattle)
        InGameData.GameResult_Animation = false;

        // The opened flag makes any second start of this coroutine exit at once.
        if(InGameData.m_bIsResultPopupOpend)   
            yield break;
        InGameData.m_bIsResultPopupOpend = true;

        PlayerActor playerActor = InGameInitializer.Instance.PlayerActorInst;
        bool bClear = false;
        switch ( GlobalVar.GameMode )
        {
            case EGameMode.E_GM_STORY:
            case EGameMode.E_GM_QUEST:
                // With at least one combo and no auto skip, a one-second pause comes before the
                // reward result. Otherwise the result is taken at once and AutoSkip is cleared.
                if ( 0 < playerActor.AllCombo && false == GameClient.Instance.doAutoSkip )
                {
                    yield return new WaitForSeconds( 1f );
                    bClear = GlobalVar.RewardResultStoryClear();
                }
                else
                {
                    bClear = GlobalVar.RewardResultStoryClear();
                    GameClient.Instance.AutoSkip = false;
                }

                StageLoader.Instance.StopAssetParticle();
                break;
            case EGameMode.E_GM_PVP_1vs1:
                {
                    // PVP waits 2 s before playing the win or loss motion. In 1vs1 the player's
                    // fighter is his team's first (no local player is built).
                    yield return new WaitForSeconds(2.0f);
                    playerActor = GameClient.Instance.pvpGameModeInfo.ATeamActors[0];

                    if (true == GameClient.Instance.pvpGameModeInfo.PlayResultSucces())
                    {
                        playerActor.VictoryMotion();
                    }
                    else
                    {
                        playerActor.DefeatMotion();
                    }
                }
                break;
        }

        // Input is cut before any popup, in every mode.
        NoActivateEvent( false );
        // A dead player goes to the quest failure popup in any mode, and the rest of this
        // coroutine is skipped.
        if ( PlayerActor.playerDead )
        {
            StartCoroutine( FailQuestResult() );
            yield break;
        }

        // Daily adventure is not handled in the switch above, so bClear is still false when it is
        // passed to SetResultData.
        if ( GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE )
        {
            HttpGameServer.RequestClearWeeklyMaxFloor(DummyDailyAdventure.m_cWeeklyDungeoninfo.dungeonUniqueKey, (HttpGameServer.ProtocolClearWeeklyDungeon.Res cRes) =>
            {
                // The result data is set and the used crystal count is cleared only when the
                // response is non-null.
                if ( null != cRes )
                {
                    SetResultData( false , bClear);
                    DummyDailyAdventure.m_iUsedCrystalCount = 0;

                }
            }
            );
            yield break;
        }


                
        // If TotalResultSetData returns false, no result panel is shown. Boss raid mode also stops
        // when ResultFunc fails.
        if( TotalResultSetData() == false)
            yield break;

        
        if( GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
        {
            if( ResultFunc() == false)
                yield break;

            yield return new WaitForSeconds( 0.5f );

              
        }
        else
        {
            // Quest results are staged. Panel 1 appears at 0.5 s, panel 2 at 1.2 s, and panels 3
            // and 4 together at 1.4 s. Other modes wait a single second.
            if(GlobalVar.bStartQuest)
            {
                yield return new WaitForSeconds( 0.5f );
                UIManager.Instance.LoadInGameResult(1);
                yield return new WaitForSeconds( 0.7f ) ;
                UIManager.Instance.LoadInGameResult(2);
                yield return new WaitForSeconds( 0.2f ); 
                UIManager.Instance.LoadInGameResult(3);
                UIManager.Instance.LoadInGameResult(4);
                
            }
            else
            {
                yield return new WaitForSeconds( 1.0f ) ;
            }           
        }
        

            // Panel 0 is loaded last in every path that reaches here, and then GameEnd starts.
            UIManager.Instance.LoadInGameResult(0);

        StartCoroutine( GameEnd() );
        yield break;
    }

    /// <summary>
    /// The review flag is cleared first and set only when every check passes. Review content must
    /// be on, tutorial 200015 must be incomplete, the game must be complete, the configured chapter
    /// must be no later than the current one, the configured stage must match the current one, and
    /// the stage must have no star rating yet.
    /// </summary>
    private void CheckReviewProc()
    {
        DummyDataManager.Instance.GameUser.User_Review_Proc = false;

        if (false == GameClient.Contents_On_Off_Data.Contents_On_Off_Review)
            return;

        if (TutorialManager.Instance.IsCompleteTutorial(200015) == true)
            return;

        if (false == InGameData.bComplete)
            return;

        // Chapter and stage are compared 1-based. For UserReview_Chapter 2, currentChapter 1
        // passes (2 > 2 is false), while currentChapter 0 returns (2 > 1).
        if (GameClient.UserReview_Chapter > InGameData.currentChapter + 1)
            return;

        if (GameClient.UserReview_Stage != InGameData.currentStage + 1)
            return;

        SortedList<int, int> storyResult = AchievementManager.Instance.GetStarRatingInfo(InGameData.currentChapter);

        if (storyResult == null)
            return;

        // Star ratings are keyed by the 0-based stage. An existing entry means the stage was rated
        // before, so no review is asked for.
        if (storyResult.ContainsKey(InGameData.currentStage) == true)
            return;

        DummyDataManager.Instance.GameUser.User_Review_Proc = true;
    }

    void CommonLog_GameEnd()
    {
    }
    
    
    void ShowResult()
    {
        // A started quest forces quest mode before the switch, whatever mode was set.
        if(GlobalVar.bStartQuest)
        {
            GlobalVar.GameMode = EGameMode.E_GM_QUEST;
        }        
        
        switch ( GlobalVar.GameMode )
        {
            case EGameMode.E_GM_STORY:
                if ( PlayerActor.playerDead )
                {
                    StartCoroutine( FailStoryResult() );
                }
                else
                {
                    OnResultPopup();
                }

                // StageGold is taken from the story result whether the player died or not.
                StageGold = InGameStoryResult;
                break;

            case EGameMode.E_GM_ARCADE:
                StartCoroutine( ArcadeResult() );
                break;
            
            case EGameMode.E_GM_BOSSRAID:
                StartCoroutine( SuccessBossRaidResult() );
                break;

            case EGameMode.E_GM_QUEST:
                if ( PlayerActor.playerDead )
                {                    
                    string strTop = StringTable.Get( "19963" );
                    string strBottom = StringTable.Get( "19964" );

                    GameClient.Instance.MessageStats = eMessageStats.e_PALACE_FAIL;
                    // Invoke calls the method named by InGameInvisibleSlot after 5 s of scaled
                    // time.
                    Invoke( PDefine.InGameInvisibleSlot, 5.0f );

                    MessageBox msgBox = MessageBox.Show( strTop, strBottom, true, () =>
                                                            {                                                                
                                                                    NoActivateEvent(false);


                                                                // On confirm, the tooltip flags are cleaned up. If
                                                                // the check flag is set, the tooltip is hidden and
                                                                // the extra count is reset. Otherwise the count is
                                                                // reset only when the tooltip is already hidden and
                                                                // force-close is on.
                                                                if ( GlobalVar.StoryTooltip_Check_Flag == true )
                                                                {
                                                                    // 사라짐 
                                                                    GlobalVar.StoryTooltip_Show_Flag = false;
                                                                    DummyDataManager.Instance.ToolTip_Name_Additional = 0;
                                                                }
                                                                else
                                                                {
                                                                    if( !GlobalVar.StoryTooltip_Show_Flag )
                                                                    {
                                                                        if( GlobalVar.bTooltip_Close_Force ) 
                                                                            DummyDataManager.Instance.ToolTip_Name_Additional = 0;
                                                                    }
                                                                }
                                                            }, MessageBox.PopupDepth.RefPrefab );
                }
                else
                {
                    // On success, the reward popup is shown and both tooltip flags are raised. A
                    // later failure popup uses these flags.
                    GameClient.Instance.MessageStats = eMessageStats.e_PALACE_SUCCESS;
                    SuccessQuestResult();

                    GlobalVar.StoryTooltip_Check_Flag = true;
                    GlobalVar.StoryTooltip_Show_Flag = true;
                }

                break;
        }

        // The level achievement is checked with the current character level after every result.
        int characterType = GlobalVar.GetCharacterType();
        if ( DummyDataManager.Instance != null )
            DummyDataManager.Instance.AchievementList.OneTimeAchievement( (int)AchievementDefine.eAchievementCondition.LEVEL, characterType, InGameData.CharItemInfo.Character.Level );

        if (MissionPopupMgr.Instance != null)
        {
            MissionPopupMgr.Instance.StartMissionPopup();
        }

        // Time is resumed and the pause panel is hidden before the fade tween plays and input is
        // cut.
        Time.timeScale = 1f;
        PauseObj.SetActive( false );

        FadeOut.transform.GetComponent<TweenAlpha>().Play(true);

        NoActivateEvent( false );
    }

    /// <summary>
    /// Shows the quest clear popup. It advances the progressing quest code, adds any gear reward to
    /// the local inventory, and labels the reward. Every box's close action calls UIMainShop, which
    /// leads to Reload.
    /// </summary>
    void SuccessQuestResult()
    {
        int currentquestCode = InGameData.nOutGmaeQuestCode;

        StoryData storyData = DataManager.Instance.GetStoryData(currentquestCode);
       
        string strTop = StringTable.Get( "13964" );
        string strBottom = StringTable.Get( "13961" );


        // The popup text is the story name, a space, and the clear message.
        string strValue = storyData.name + PDefine.STRING_EMPTY_SPACE + strBottom;

        if (0 < rewardInfo.giveItemCode)
        {
            // Clearing the quest the user is progressing on moves the code to the next story
            // entry. With codes 101, 102, 103, clearing 103 hits the last index, so the code
            // becomes 103 + 1 = 104.
            if( InGameData.nOutGmaeQuestCode == DummyDataManager.Instance.GameUser.m_nProgressingQuestCode )
            {
                StoryData result = Array.Find( DataManager.Instance.storyData, data => data.code == currentquestCode );
                int indexOfResult = Array.IndexOf( DataManager.Instance.storyData, result );
                if( indexOfResult < DataManager.Instance.storyData.Length - 1 )
                    DummyDataManager.Instance.GameUser.m_nProgressingQuestCode = DataManager.Instance.storyData[indexOfResult + 1].code;
                else
                    DummyDataManager.Instance.GameUser.m_nProgressingQuestCode = DataManager.Instance.storyData[DataManager.Instance.storyData.Length-1].code + 1;            // 게임 끝나버림 !!
            }


            ItemType type = DataManager.Instance.WhatType_Post( rewardInfo.giveItemCode );

            // Gold, crystal and friendship rewards show a sprite and a count. Every other type is
            // treated as gear below.
            if( type == ItemType.eGold || type == ItemType.eCrystal || type == ItemType.eFriendShip)
            {
                string szAtlasImageName = string.Empty;
                szAtlasImageName = InGameData.GetSpriteNameFromItemCode( rewardInfo.giveItemCode );

                MessageBox msgBox = MessageBox.ShowReward( null, strValue, true, szAtlasImageName, rewardInfo.giveCnt.ToString(), true,
                                         () =>
                                         {
                                             UIMainShop(new MessageArg());
                                         } , MessageBox.PopupDepth.RefPrefab );
                // Closing the box runs UIMainShop with an empty argument.
                                 

                UILabel msgReward = msgBox.transform.FindChild( PDefine.AchievementInfomationRewardTitle ).GetComponent<UILabel>();

                if (null == msgReward)
                {
                    return;
                }

                // When the inventory is full, the reward title shows string 18452. Otherwise the
                // title is hidden.
                if (bShowFullInvenMessageBox)
                {
                    msgReward.text = StringTable.Get("18452");
                    msgReward.gameObject.SetActive(true);
                }
                else
                {
                    msgReward.gameObject.SetActive(false);
                }
            }
            else
            {
                string itemName = string.Empty;
                int itemClass = 0;
                // The seventh digit from the right selects the gear kind. For 23045678, 23045678 /
                // 1000000 = 23, and 23 % 10 = 3.
                int postItemTypeFlag = rewardInfo.giveItemCode / 1000000 % 10;

                if ( postItemTypeFlag == (int)ITEM_CODE.WEAPON )
                {
                    WeaponData_TorraLor weaponDta = DataManager.Instance.GetWeaponData_Code( rewardInfo.giveItemCode );

                    if ( weaponDta != null )
                    {
                        itemName = weaponDta.Name;
                        itemClass = weaponDta.Class;
                    }

                    // Gear is added to the local inventory only when the inventory is not full.
                    // The popup is shown either way.
                    if ( !bShowFullInvenMessageBox )
                    {
                        CWeaponItem weapon = new CWeaponItem( rewardInfo.giveISN, rewardInfo.giveItemCode, DataManager.Instance.GetWeaponData_Code( rewardInfo.giveItemCode ).Class,
                                                              rewardInfo.level, rewardInfo.maxLv, rewardInfo.exp, rewardInfo.enhanceLv, rewardInfo.openEnhanceLv, (int)rewardInfo.onlyCharIdx, RegistType.eNone, rewardInfo.OptionDataArray, true );
                        DummyDataManager.Instance.GameUser.AddWeapon( rewardInfo.giveISN, weapon );
                    }
                }

                if ( postItemTypeFlag == (int)ITEM_CODE.ARMOR )
                {
                    ArmorData_TorraLor armorDta = DataManager.Instance.GetArmorData_Code( rewardInfo.giveItemCode );

                    if ( armorDta != null )
                    {
                        itemName = armorDta.Name;
                        itemClass = armorDta.Class;
                    }

                    if ( !bShowFullInvenMessageBox )
                    {
                        CArmorItem armor = new CArmorItem( rewardInfo.giveISN, rewardInfo.giveItemCode, DataManager.Instance.GetArmorData_Code( rewardInfo.giveItemCode ).Class,
                                                           rewardInfo.level, rewardInfo.maxLv, rewardInfo.exp, rewardInfo.enhanceLv, rewardInfo.openEnhanceLv, (int)rewardInfo.onlyCharIdx, RegistType.eNone, rewardInfo.OptionDataArray, true );
                        DummyDataManager.Instance.GameUser.AddArmor( rewardInfo.giveISN, armor );
                    }
                }

                if ( postItemTypeFlag == (int)ITEM_CODE.ACCESSORY )
                {
                    AccessoryData_TorraLor accessoryDta = DataManager.Instance.GetAccessoryData_Code( rewardInfo.giveItemCode );

                    if ( accessoryDta != null )
                    {
                        itemName = accessoryDta.Name;
                        itemClass = accessoryDta.Class;
                    }

                    if ( !bShowFullInvenMessageBox )
                    {
                        CAccessoryItem acc = new CAccessoryItem( rewardInfo.giveISN, rewardInfo.giveItemCode, DataManager.Instance.GetAccessoryData_Code( rewardInfo.giveItemCode ).Class,
                                                                 rewardInfo.level, rewardInfo.maxLv, rewardInfo.exp, rewardInfo.enhanceLv, rewardInfo.openEnhanceLv, (int)rewardInfo.onlyCharIdx, RegistType.eNone, rewardInfo.OptionDataArray, true );
                        DummyDataManager.Instance.GameUser.AddAccessory( rewardInfo.giveISN, acc );
                    }
                }



                // The invisible slot method is scheduled 5 s ahead, as in the failure paths.
                Invoke( PDefine.InGameInvisibleSlot, 5.0f );                
                MessageBox msgBox = MessageBox.ShowReward( null, strValue, true, null, itemName, true,
                                                            () =>
                                                            {
                                                                UIMainShop(new MessageArg());
                                                            }, MessageBox.PopupDepth.RefPrefab );

                UILabel msgReward = msgBox.transform.FindChild(PDefine.InGamePauseResultItemName).GetComponent<UILabel>();

                if (null == msgReward)
                {
                    return;
                }

                // The item name is coloured by grade S to E. Any other class value leaves the
                // colour unchanged.
                switch ((eItemClass)itemClass)
                {
                    case eItemClass.S:
                        {
                            msgReward.color = GlobalVar.SGradeColor;
                        }
                        break;
                    case eItemClass.A:
                        {
                            msgReward.color = GlobalVar.AGradeColor;
                        }
                        break;
                    case eItemClass.B:
                        {
                            msgReward.color = GlobalVar.BGradeColor;
                        }
                        break;
                    case eItemClass.C:
                        {
                            msgReward.color = GlobalVar.CGradeColor;
                        }
                        break;
                    case eItemClass.D:
                        {
                            msgReward.color = GlobalVar.DGradeColor;
                        }
                        break;
                    case eItemClass.E:
                        {
                            msgReward.color = GlobalVar.EGradeColor;
                        }
                        break;
                }

                UILabel msgLabel = msgBox.transform.FindChild(PDefine.AchievementInfomationRewardTitle).GetComponent<UILabel>();

                if (null == msgLabel)
                {
                    return;
                }

                if (bShowFullInvenMessageBox)
                {
                    msgLabel.text = StringTable.Get("18452");
                    msgLabel.gameObject.SetActive(true);
                }
                else
                {
                    msgLabel.gameObject.SetActive(false);
                }
            }                
        }
        else
        {
            // With no reward item, a plain message box is shown. Closing it also goes through
            // UIMainShop.
            MessageBox msgBox = MessageBox.Show( null, strValue, true, true, () =>
                                     {
                                         UIMainShop(new MessageArg());
                                     }, MessageBox.PopupDepth.RefPrefab );
        }
    }

    /// <summary>
    /// Waits 3 s after the failure state is set, then shows the failure box. On confirm, a count of
    /// pending tooltips from the story table decides whether input returns, and then the tooltip
    /// flags are cleaned up.
    /// </summary>
    IEnumerator FailQuestResult()
    {
        int currentquestCode = InGameData.nOutGmaeQuestCode;
        string strTop = StringTable.Get( "19963" );
        string strBottom = StringTable.Get( "19964" );

        GameClient.Instance.MessageStats = eMessageStats.e_PALACE_FAIL;
        Invoke( PDefine.InGameInvisibleSlot, 5.0f );

        yield return new WaitForSeconds( 3.0f );

        MessageBox msgBox = MessageBox.Show(strTop, strBottom, true,
                                () =>
                                {                                    
                                    if( GlobalVar.StoryTooltip_Show_Flag == true )
                                    {
                                        // 여기서 스토리 판단              
                                        bool checkPark = false;
                                        int tooltipnumber = 0;

                                        // 팔라듐 스토리 
                                        StoryData[] storydata = DataManager.Instance.storyData;
                                        // Counting starts at the entry whose code equals the quest
                                        // code and covers every later entry. An entry counts if
                                        // its end function is 0 and it has an end code array, or
                                        // if its array's first code equals the quest code as a
                                        // string. For codes 10, 11 and 12, quest 11, and end
                                        // function 0 with arrays on all, the count is 2.
                                        foreach ( StoryData data in storydata )
                                        {
                                            if ( data.code == currentquestCode )
                                            {
                                                checkPark = true;
                                            }

                                            if( checkPark )
                                            {
                                                if ( data.oneTimeToolTipEndFunc == 0 )
                                                {                                                                
                                                    if ( data.oneTimeToolTipEndDataCodeArray != null )
                                                    {
                                                        tooltipnumber++;                                                      
                                                    }
                                                }
                                                else if ( data.oneTimeToolTipEndDataCodeArray != null )
                                                {
                                                    if ( data.oneTimeToolTipEndDataCodeArray[0] == currentquestCode.ToString() )
                                                    {
                                                        tooltipnumber++; 
                                                    }
                                                }
                                            }
                                        }

                                        // If the count does not exceed the extra tooltip count,
                                        // input stays off. Otherwise input follows the pause panel
                                        // and Story_21 is cleared.
                                        if( tooltipnumber <= DummyDataManager.Instance.ToolTip_Name_Additional )
                                        {
                                            // 없다.                                                                
                                            NoActivateEvent(false);
                                        }
                                        else
                                        {
                                            SetActivateEvent( !PauseObj.activeInHierarchy );
                                            GlobalVar.Story_21 = false;
                                        }
                                    }
                                    else
                                    {
                                        // 없다.                                                                
                                        NoActivateEvent(false);
                                    }


                                    // This cleanup runs after the input decision, using the same
                                    // rules as the quest failure box in ShowResult.
                                    if ( GlobalVar.StoryTooltip_Check_Flag == true )
                                    {
                                        // 사라짐 
                                        GlobalVar.StoryTooltip_Show_Flag = false;
                                        DummyDataManager.Instance.ToolTip_Name_Additional = 0;
                                    }
                                    else
                                    {
                                        if( !GlobalVar.StoryTooltip_Show_Flag )
                                        {
                                            if( GlobalVar.bTooltip_Close_Force ) 
                                                DummyDataManager.Instance.ToolTip_Name_Additional = 0;
                                        }
                                    }
                                    
                                }, MessageBox.PopupDepth.RefPrefab );
    }
    


    void ShowNotifyDifficultyUp()
    {
        //난이도 올라간거 체크
        int nMaxStage = 0;
        // The stage limit is chosen by progressing chapter. Chapters 0–4 use Easy, 5–9 use Normal
        // and 10–14 use Hard. Any other chapter leaves the limit at 0.
        if ( 0 <= DummyDataManager.Instance.GameUser.m_nProgressingChapter )
        {
            if ( DummyDataManager.Instance.GameUser.m_nProgressingChapter < 5 )
            {
                nMaxStage = InGameData.MaxStageLevelEasy;
            }
        }
        if ( 5 <= DummyDataManager.Instance.GameUser.m_nProgressingChapter && DummyDataManager.Instance.GameUser.m_nProgressingChapter < 10 )
        {
            nMaxStage = InGameData.MaxStageLevelNormal;
        }
        else if ( 10 <= DummyDataManager.Instance.GameUser.m_nProgressingChapter && DummyDataManager.Instance.GameUser.m_nProgressingChapter < 15 )
        {
            nMaxStage = InGameData.MaxStageLevelHard;
        }

        // The first notice appears on 1-based chapter 5 (index 4), once the 1-based stage reaches
        // the Easy limit. For a limit of 10, stage index 9 gives 10 >= 10, and limit level 0 shows
        // the message.
        if (DummyDataManager.Instance.GameUser.m_nProgressingChapter + 1 == 5 && DummyDataManager.Instance.GameUser.m_nProgressingStage + 1 >= nMaxStage)
        {
            if (DummyDataManager.Instance.GameUser.UserLimitLevel == 0)
            {
                MessageBox messageBox =
                    MessageBox.Show(String.Empty, string.Format(StringTable.Get("19008"), StringTable.Get("20225"), StringTable.Get("20242")), true, ()  => { }, null, GameObject.Find("PosDepth_KO"), 0);
            }
        }
        //난이도 상승
        else if (DummyDataManager.Instance.GameUser.m_nProgressingChapter + 1 == 10 && DummyDataManager.Instance.GameUser.m_nProgressingStage + 1 == nMaxStage)
        {
            // The second notice needs 1-based chapter 10, a stage exactly at the Normal limit, and
            // limit level 1.
            if (DummyDataManager.Instance.GameUser.UserLimitLevel == 1)
            {
                MessageBox messageBox =
                    MessageBox.Show(String.Empty, string.Format(StringTable.Get("19008"), StringTable.Get("20242"), StringTable.Get("20263")), true, () => { }, null, GameObject.Find("PosDepth_KO"), 0);
            }
        }
    }

    /// <summary>
    /// Mirrors FailQuestResult, with a one-frame wait first and the story failure message state.
    /// The difficulty notice is checked right after the box is shown, not when it is confirmed.
    /// </summary>
    IEnumerator FailStoryResult()
    {
        yield return null;

        int currentQuestCode = InGameData.nOutGmaeQuestCode;
        string strTop = StringTable.Get( "19963" );
        string strBottom = StringTable.Get( "19964" );

        GameClient.Instance.MessageStats = eMessageStats.e_STORY_FAIL;
        Invoke( PDefine.InGameInvisibleSlot, 5.0f );

        yield return new WaitForSeconds( 3.0f );

        MessageBox msgBox = MessageBox.Show(strTop, strBottom, true,
                                    () =>
                                    {
                                        if( GlobalVar.StoryTooltip_Show_Flag == true )
                                        {
                                            // 여기서 스토리 판단              
                                            bool checkPark = false;
                                            int tooltipnumber = 0;

                                            // 팔라듐 스토리 
                                            StoryData[] storydata = DataManager.Instance.storyData;
                                            foreach ( StoryData data in storydata )
                                            {
                                                if ( data.code == currentQuestCode )
                                                {
                                                    checkPark = true;
                                                }

                                                if( checkPark )
                                                {
                                                    if ( data.oneTimeToolTipEndFunc == 0 )
                                                    {                                                                
                                                        if ( data.oneTimeToolTipEndDataCodeArray != null )
                                                        {
                                                            tooltipnumber++;                                                      
                                                        }
                                                    }
                                                    else if ( data.oneTimeToolTipEndDataCodeArray != null )
                                                    {
                                                        if ( data.oneTimeToolTipEndDataCodeArray[0] == currentQuestCode.ToString() )
                                                        {
                                                            tooltipnumber++; 
                                                        }
                                                    }
                                                }
                                            }

                                            // If the count does not exceed the extra tooltip
                                            // count, input stays off. Otherwise input follows the
                                            // pause panel and Story_21 is cleared.
                                            if( tooltipnumber <= DummyDataManager.Instance.ToolTip_Name_Additional )
                                            {
                                                // 없다.                                                                
                                                NoActivateEvent(false);
                                            }
                                            else
                                            {
                                                SetActivateEvent( !PauseObj.activeInHierarchy );
                                                GlobalVar.Story_21 = false;
                                            }
                                        }
                                        else
                                        {
                                            // 없다.                                                                
                                            NoActivateEvent(false);
                                        }

                                        
                                        if ( GlobalVar.StoryTooltip_Check_Flag == true )
                                        {
                                            // 사라짐 
                                            GlobalVar.StoryTooltip_Show_Flag = false;
                                            DummyDataManager.Instance.ToolTip_Name_Additional = 0;
                                        }
                                        else
                                        {
                                            if( !GlobalVar.StoryTooltip_Show_Flag )
                                            {
                                                if( GlobalVar.bTooltip_Close_Force ) 
                                                    DummyDataManager.Instance.ToolTip_Name_Additional = 0;
                                            }
                                        }

                                    }, MessageBox.PopupDepth.RefPrefab );

        // This runs as soon as the failure box has been created, so any difficulty notice opens
        // alongside it.
        ShowNotifyDifficultyUp();
    }    
}
