/*
 * Brings the player from an in-game session back to the out-game lobby, using Unity coroutines on
 * GameClient. The main routine first waits for the achievement progress request. It then stops
 * time, shows the loading screen and loads out-game bundles. Next it switches on
 * GlobalVar.GameMode to unload that mode's bundles, sometimes reload the level, and rebuild the
 * UIStage stack from InGameData.eResultButton. After that it restores time, lighting and sound,
 * hides the loading screen after a delay and may slide in a story tooltip. The two inventory
 * routines take shorter paths that skip the per-mode switch.
 */
using System;
using System.Collections;
using UnityEngine;
using StaticHolders;

public partial class GameClient : MonoBehaviour 
{
	/// <summary>
	/// 인게임 -> 메인로비 불러오는 함수
	/// </summary>
	public IEnumerator Beging_Quick_Send_LoadingMain()
	{
		// The indicator is stopped only at the very end, after every mode branch and any tooltip
		// delay have finished.
		IIndicator indicator = IndicatorManager.StartIndicator("");

		UIBackButton.lockBackbutton = false;

        InGameUIStats = eInGameUIStats.e_IN_PLAYING;
        MessageStats = eMessageStats.e_NONE;

        BegingTipProc();

        // The flag is set before the request and cleared only by its callback. The loop below
        // yields one frame at a time until then, so nothing past it runs before the achievement
        // list has returned.
        isAchievementUpdateProgress = true;
        AchievementManager.Instance.RequestAchievementProceedList(
            () =>
            {
                isAchievementUpdateProgress = false;
            }
        );

        while (isAchievementUpdateProgress){
			yield return 0;
		}
		isAchievementFirstLoad = true;
        bool templeEntered = false;
        // At timeScale 0, scaled-time waits such as WaitForSeconds cannot finish. Coroutine yields
        // on frames and bundle loads still advance, so no WaitForSeconds is used until time is set
        // back to 1 further down.
        UnityEngine.Time.timeScale = 0.0f;                              // Time Stop.
        {
			UIManager.Instance.Loading.Show(true);                      // Loading 출력.

            DummyDataManager.Instance.GameUser.UpdateCombatPower_All();     // Combat Power Refresh.
            InGameData.DicBufflist.Clear();
			// bStartQuest forces quest mode, so the switch below takes the quest branch even when
			// GameMode held another value.
			if (GlobalVar.GameMode == EGameMode.E_GM_QUEST || GlobalVar.bStartQuest) { // Quest Mode.
                GlobalVar.GameMode = EGameMode.E_GM_QUEST;
			}

            // Asset Load. (Character Select)
            Coroutine co_unloadCharacterSelectBundle = StartCoroutine(AssetBundleManager.Instance.LoadCharacterSelectScene_BundleProc());       // 데이터 불러오기.
            // The character-select bundle routine just above is started but not awaited, so it
            // runs alongside this awaited out-game UI bundle load.
            yield return StartCoroutine(AssetBundleManager.Instance.LoadUIOutGameBundlesProc());
        }
        yield return StartCoroutine(AssetBundleManager.Instance.LoadOutGame_ResTutorial_BundlesProc());       // 데이터 불러오기.

        UIManager.Instance.Load_OutGameTutorialImg();
        UITopLoad();

        // Proc_Enable is false only for this Show call. The inventory object is then deactivated,
        // so the window goes through Show(true) but is left hidden.
        Inventory.Proc_Enable = false;
        UIManager.Instance.Inventory.Show(true);
        Inventory.Proc_Enable = true;
        if (UIManager.Instance.Inventory.obj != null)
            UIManager.Instance.Inventory.obj.SetActive(false);

        #region 결과창에서 다음게임 진행 하는 부분
        // Each case unloads the finished mode's bundles and rebuilds UIStage. The pattern is
        // Clear, then Push calls that set the back history, with CurrentStage matching the last
        // screen pushed. StartCoroutine with a string starts a method on this component by name,
        // and the name here comes from StringLookup.
        switch (GlobalVar.GameMode) // Result Scene.
        {
            case EGameMode.E_GM_QUEST: // Quest Mode.

                //퀘스트 로비를 들어와서는 안되는 부분에 대한 처리 및 퀘스트 로딩화면 고도화 작업
                if (InGameData.nOutGmaeQuestCode == 10051004)
                {
                    // Only quest code 10051004 unloads the story-mode bundles; every other quest
                    // code unloads the quest bundles. Neither unload is awaited.
                    if (AssetBundleManager.Instance != null)
                    {
                        Coroutine unloadStoryModeBundle = StartCoroutine(AssetBundleManager.Instance.UnLoadStoryMode_BundlesProc(false));       // UnLoad Story Data
                    }
                }
                else
                {
                    if (AssetBundleManager.Instance != null)
                    {
                        Coroutine unloadQuestModeBundle = StartCoroutine(AssetBundleManager.Instance.UnLoad_Quest_BundlesProc(false));              // UnLoad Quest Data
                    }
                }
                //퀘스트 로비를 들어와서는 안되는 부분에 대한 처리 및 퀘스트 로딩화면 고도화 작업

                yield return StartCoroutine(AssetBundleManager.Instance.LoadOutGame_AllForChar_BundlesProc());		        // Load Common Equipment Data

                GameClient.Instance.UIStage.Clear();
                GameClient.Instance.CurrentStage = UIStats.e_MAIN;
                yield return StartCoroutine(StringLookup.GetString2(215691));

                // After the stack is cleared and CurrentStage is set to main, the temple stage is
                // pushed. templeEntered later keeps the story tooltip from opening on this path.
                GameClient.Instance.PushStage(UIStats.e_TEMPLE);
                UIBackButton.Instance.SetStage(true, GameClient.Instance.CurrentStage);
                UITopBar.Instance.IsBackButton(true);
                templeEntered = true;
                break;
            case EGameMode.E_GM_ARCADE:  // Arcade mode.
                // Arcade only runs and awaits the named coroutine; no bundles are unloaded and
                // UIStage is left as it was.
                yield return StartCoroutine(StringLookup.GetString2(215691));
                break;
            case EGameMode.E_GM_BOSSRAID:  // Boss Raid.
                {
                    // The boss-raid unload is started without waiting, while the common equipment
                    // bundles load and are awaited.
                    Coroutine unloadBossRaidBundle = StartCoroutine(AssetBundleManager.Instance.UnLoad_BossRaid_BundlesProc());       // UnLoad BossRaid Data

                    yield return StartCoroutine(AssetBundleManager.Instance.LoadOutGame_AllForChar_BundlesProc());		 // Load Common Equipment Data

                    // Each listed result button leaves a one-entry stack with that screen current.
                    // Any other button leaves an empty stack with main current and skips the named
                    // coroutine for that case.
                    if (InGameData.eResultButton == E_RESULT_BUTTON.e_Rank)
                    {
                        GameClient.Instance.UIStage.Clear();
                        GameClient.Instance.UIStage.Push(UIStats.e_RANKING);
                        GameClient.Instance.CurrentStage = UIStats.e_RANKING;
                        yield return StartCoroutine(StringLookup.GetString2(215662));
                    }
                    else if (InGameData.eResultButton == E_RESULT_BUTTON.e_ItemShop)
                    {
                        GameClient.Instance.UIStage.Clear();
                        GameClient.Instance.UIStage.Push(UIStats.e_ITEMSHOP);
                        GameClient.Instance.CurrentStage = UIStats.e_ITEMSHOP;
                        yield return StartCoroutine(StringLookup.GetString2(215662));
                    }
                    else if (InGameData.eResultButton == E_RESULT_BUTTON.e_Smithy)
                    {
                        GameClient.Instance.UIStage.Clear();
                        GameClient.Instance.UIStage.Push(UIStats.e_SMITHY);
                        GameClient.Instance.CurrentStage = UIStats.e_SMITHY;
                        yield return StartCoroutine(StringLookup.GetString2(215662));
                    }
                    else if (InGameData.eResultButton == E_RESULT_BUTTON.e_ReStart)
                    {
                        GameClient.Instance.UIStage.Clear();
                        GameClient.Instance.UIStage.Push(UIStats.e_BOSSRAIDMODE);
                        GameClient.Instance.CurrentStage = UIStats.e_BOSSRAIDMODE;
                        yield return StartCoroutine(StringLookup.GetString2(215662));
                    }
                    else
                    {
                        GameClient.Instance.UIStage.Clear();
                        GameClient.Instance.CurrentStage = UIStats.e_MAIN;
                    }

                    // Resets the buff slots for the next run: every type code becomes 0 and every
                    // item value -1. Buff_ItemValue is indexed with Buff_TypeCode's length, so it
                    // must be at least as long. The same reset is repeated in the PvP, story,
                    // guild war and daily branches.
                    for (int bossRaidBuffIndex = 0; bossRaidBuffIndex < InGameData.Buff_TypeCode.Length; bossRaidBuffIndex++)
                    {
                        InGameData.Buff_TypeCode[bossRaidBuffIndex].set(0);
                        InGameData.Buff_ItemValue[bossRaidBuffIndex].set(-1);
                    }
                    // This mode's random buff entry is refreshed with GetBuffItem(-1) only when
                    // DataManager.Instance exists; otherwise the previous entry stays.
                    if (null != DataManager.Instance)
                        InGameData.RandomBuffItem[EGameMode.E_GM_BOSSRAID] = DataManager.Instance.GetBuffItem(-1);

                    // The cached global raid ranking is dropped once a raid has ended.
                    NetworkCacheSystem.ClearRaidRankingGlobalCache();
                    yield return StartCoroutine(StringLookup.GetString2(215691));
                }
                break;
            case EGameMode.E_GM_PVP_1vs1:
                {
					// Unlike the other modes, the PvP unload is awaited before the common bundles
					// load.
					yield return StartCoroutine(AssetBundleManager.Instance.UnLoad_PvP_1vs1_BundlesProc(false));       // UnLoad PvP_1vs1 Data
                    yield return StartCoroutine(AssetBundleManager.Instance.LoadOutGame_AllForChar_BundlesProc());		 // Load Common Equipment Data

                    InGamePause.PVPResult pvpResult = InGamePause.Instance.GetPVPResult();
                    // A None result skips all of the reload: no level load and no stack change.
                    // The loading screen then stays up until LoadingClose hides it.
                    if (pvpResult != InGamePause.PVPResult.None)
                    {
                        NetworkCacheSystem.ClearPVPRankingGlobalCache();
                        // The utility objects are destroyed before the level loads. Afterwards
                        // they are recreated and DataManager.Init runs before any stage is pushed.
                        DestroyUtility();
                        yield return UnityEngine.Application.LoadLevelAsync(StringLookup.GetString2(215645));

                        CreateUtility();
                        this.DataManager.Init();
                        UIManager.Instance.Loading.Show(false);
                        UIStage.Clear();
                        // Repeat and OK both leave the PvP rank screen on top. Any other result
                        // puts the rank screen underneath and opens the visit screen for
                        // pvpGameModeInfo.EnemyInfo1 over it.
                        if (pvpResult == InGamePause.PVPResult.Repeat)
                        {
                            PushStage(UIStats.e_PVP_RANK);
                        }
                        else if (pvpResult == InGamePause.PVPResult.OK)
                        {
                            PushStage(UIStats.e_PVP_RANK);
                        }
                        else
                        {
                            GameClient.Instance.UIStage.Push(UIStats.e_PVP_RANK);
                            PushStage(UIStats.e_PLAYERVISIT);
                            UIManager.Instance.PlayerVisit.obj.GetComponent<PlayerVisit>().PlayerVisitStart(pvpGameModeInfo.EnemyInfo1);
                        }

                        for (int previousRank = 0; previousRank < InGameData.Buff_TypeCode.Length; previousRank++)
                        {
                            InGameData.Buff_TypeCode[previousRank].set(0);
                            InGameData.Buff_ItemValue[previousRank].set(-1);
                        }
                        if (null != DataManager.Instance)
                            InGameData.RandomBuffItem[EGameMode.E_GM_PVP_1vs1] = DataManager.Instance.GetBuffItem(-1);

                        UITopBar.Instance.IsBackButton(true);
                    }
                }
				break;
			case EGameMode.E_GM_PVP_3vs3:
                {
					// The 3vs3 and friendly branches only start their named coroutine, without
					// waiting, and change nothing else.
					Coroutine pvp3vs3Routine = StartCoroutine(StringLookup.GetString2(215691));
                }
                break;
            case EGameMode.E_GM_PVP_Friendly:
                {
                    Coroutine pvpFriendlyRoutine = StartCoroutine(StringLookup.GetString2(215691));
                }
                break;
            case EGameMode.E_GM_STORY:  // Story Mode.
                // The story unload is not awaited, but the level reload waits until the common
                // equipment bundles have loaded.
                Coroutine unloadStoryModeBundleClear = StartCoroutine(AssetBundleManager.Instance.UnLoadStoryMode_BundlesProc(false));

                yield return StartCoroutine(AssetBundleManager.Instance.LoadOutGame_AllForChar_BundlesProc());		 // Load Common Equipment Data

                GameClient.Instance.DestroyUtility();
                yield return UnityEngine.Application.LoadLevelAsync(StringLookup.GetString2(215645));

                GameClient.Instance.CreateUtility();
                GameClient.Instance.DataManager.Init();
                UIManager.Instance.Loading.Show(false);

                // The four listed buttons each put the stage map under the chosen screen. The
                // result button can also match none of them, which leaves the stack as it was.
                if (InGameData.eResultButton == E_RESULT_BUTTON.e_ItemShop)
                {
                    GameClient.Instance.UIStage.Clear();
                    GameClient.Instance.UIStage.Push(UIStats.e_STAGEMAP);
                    GameClient.Instance.UIStage.Push(UIStats.e_ITEMSHOP);
                    GameClient.Instance.CurrentStage = UIStats.e_ITEMSHOP;
                    yield return StartCoroutine(StringLookup.GetString2(215662));
                }
                else if (InGameData.eResultButton == E_RESULT_BUTTON.e_StageSelect)
                {
                    GameClient.Instance.UIStage.Clear();
                    GameClient.Instance.UIStage.Push(UIStats.e_STAGEMAP);
                    GameClient.Instance.CurrentStage = UIStats.e_STAGEMAP;
                    yield return StartCoroutine(StringLookup.GetString2(215662));
                }
                else if (InGameData.eResultButton == E_RESULT_BUTTON.e_Inventory)
                {
                    GameClient.Instance.UIStage.Clear();
                    GameClient.Instance.UIStage.Push(UIStats.e_STAGEMAP);
                    GameClient.Instance.UIStage.Push(UIStats.e_INVENTORY);
                    GameClient.Instance.CurrentStage = UIStats.e_INVENTORY;
                    // Only the inventory path updates the top bar's position info for the new
                    // CurrentStage.
                    UITopBar.Instance.UpdatePositionInfo(CurrentStage);
                    yield return StartCoroutine(StringLookup.GetString2(215662));
                }
                else if (InGameData.eResultButton == E_RESULT_BUTTON.e_Smithy)
                {
                    GameClient.Instance.UIStage.Clear();
                    GameClient.Instance.UIStage.Push(UIStats.e_STAGEMAP);
                    GameClient.Instance.UIStage.Push(UIStats.e_SMITHY);
                    GameClient.Instance.CurrentStage = UIStats.e_SMITHY;
                    yield return StartCoroutine(StringLookup.GetString2(215662));
                }

                // This is a separate if from the chain above. For e_Main the stack becomes main
                // only; for every other button the back button is enabled over whatever stack is
                // left.
                if (InGameData.eResultButton == E_RESULT_BUTTON.e_Main)
                {
                    GameClient.Instance.UIStage.Clear();
                    GameClient.Instance.CurrentStage = UIStats.e_MAIN;
                    yield return StartCoroutine(StringLookup.GetString2(215662));
                }
                else
                {
                    UIBackButton.Instance.SetStage(true, GameClient.Instance.CurrentStage);
                    UITopBar.Instance.IsBackButton(true);
                }

                for (int loopIndex = 0; loopIndex < InGameData.Buff_TypeCode.Length; loopIndex++)
                {
                    InGameData.Buff_TypeCode[loopIndex].set(0);
                    InGameData.Buff_ItemValue[loopIndex].set(-1);
                }
                if (null != DataManager.Instance)
                    InGameData.RandomBuffItem[EGameMode.E_GM_STORY] = DataManager.Instance.GetBuffItem(-1);

                // bIngameQuest is cleared only on the story path.
                InGameData.bIngameQuest = false;
                break;
            case EGameMode.E_GM_GUILD_WAR:
                {
                    Coroutine unloadGuildWar_Main = StartCoroutine(AssetBundleManager.Instance.UnLoad_GuildWar_ForChar_BundlesProc(false));       // UnLoad Old Share Data
                    yield return StartCoroutine(AssetBundleManager.Instance.LoadOutGame_AllForChar_BundlesProc());		 // Load Common Equipment Data

                    // Guild war does not destroy the utility objects; it deactivates three of them
                    // before the level load. After End_GuildWar it builds a three-deep stack that
                    // ends on the war-ready screen.
                    Utility_InGameInitializer.SetActive(false);
                    Utility_InputDispatcher.SetActive(false);
                    Utility_EnenmyManager.SetActive(false);
                    yield return UnityEngine.Application.LoadLevelAsync(StringLookup.GetString2(215645));

                    GuildWar_OutGameManager.End_GuildWar();
                    UIManager.Instance.Loading.Show(false);
                    GameClient.Instance.UIStage.Clear();
                    GameClient.Instance.PushStage(UIStats.e_UIGUILDSETTING);
                    GameClient.Instance.PushStage(UIStats.e_UIGUILDWAR_SERACH);
                    GameClient.Instance.PushStage(UIStats.e_UIGUILDWAR_READY);
                    UITopBar.Instance.IsBackButton(true);

                    for (int currentRank = 0; currentRank < InGameData.Buff_TypeCode.Length; currentRank++)
                    {
                        InGameData.Buff_TypeCode[currentRank].set(0);
                        InGameData.Buff_ItemValue[currentRank].set(-1);
                    }
                    if (null != DataManager.Instance)
                        InGameData.RandomBuffItem[EGameMode.E_GM_GUILD_WAR] = DataManager.Instance.GetBuffItem(-1);
                }
                break;
            case EGameMode.E_GM_DAILY_ADVENTURE:
                // Asset Load. (Story Mode)
                Coroutine unloadStoryModeBundleAdventure = StartCoroutine(AssetBundleManager.Instance.UnLoadStoryMode_BundlesProc(false));       // UnLoad Story Data

                yield return StartCoroutine(AssetBundleManager.Instance.LoadOutGame_AllForChar_BundlesProc());		 // Load Common Equipment Data

                // GetClickAdventureBtn values 1, 0 and 2 are checked before the result button, so
                // the shop and smithy branches apply only when it returns some other value.
                // Example: a return of 2 with result e_ItemShop gives daily adventure under
                // inventory, not the shop.
                if (InGamePause.Instance.GetClickAdventureBtn() == 1)
                {
                    // The server callback runs whenever the response arrives. The buff reset and
                    // the awaited coroutine below do not wait for it, so the UI set inside the
                    // callback can come after them.
                    HttpGameServer.RequestWeeklyDungeoninfo(res =>
                    {
                        // A null response still opens the daily adventure UI and checks the post
                        // icon; only the result data is skipped.
                        if (res != null)
                            SetReultShowDailyAdventureUI(res);
                        SetShowDailyAdventureUI();
                        UITopBar.Instance.CheckPostNewIcon();
                    });
                }
                else if (InGamePause.Instance.GetClickAdventureBtn() == 0)
                {
                    GameClient.Instance.UIStage.Clear();
                    GameClient.Instance.UIStage.Push(UIStats.e_MAIN);
                    GameClient.Instance.CurrentStage = UIStats.e_MAIN;
                    UITopBar.Instance.IsBackButton(true);
                    UITopBar.Instance.CheckPostNewIcon();
                }
                else if (InGamePause.Instance.GetClickAdventureBtn() == 2)
                {
                    GameClient.Instance.UIStage.Clear();
                    GameClient.Instance.UIStage.Push(UIStats.e_DAILYADVENTURE);
                    GameClient.Instance.UIStage.Push(UIStats.e_INVENTORY);
                    GameClient.Instance.CurrentStage = UIStats.e_INVENTORY;
                    UITopBar.Instance.IsBackButton(true);
                }
                else if (InGameData.eResultButton == E_RESULT_BUTTON.e_ItemShop)
                {
                    GameClient.Instance.UIStage.Clear();
                    GameClient.Instance.UIStage.Push(UIStats.e_ITEMSHOP);
                    GameClient.Instance.CurrentStage = UIStats.e_ITEMSHOP;
                    UITopBar.Instance.IsBackButton(true);
                }
                else if (InGameData.eResultButton == E_RESULT_BUTTON.e_Smithy)
                {
                    GameClient.Instance.UIStage.Clear();
                    GameClient.Instance.UIStage.Push(UIStats.e_SMITHY);
                    GameClient.Instance.CurrentStage = UIStats.e_SMITHY;
                    UITopBar.Instance.IsBackButton(true);
                }
                else
                {
                    // In this fallback the whole stack is built inside the callback, so UIStage
                    // keeps its previous contents until the response arrives.
                    HttpGameServer.RequestWeeklyDungeoninfo(res =>
                    {
                        if (res != null)
                            SetReultShowDailyAdventureUI(res);
                        GameClient.Instance.UIStage.Clear();
                        GameClient.Instance.UIStage.Push(UIStats.e_DAILYADVENTURE);
                        GameClient.Instance.UIStage.Push(UIStats.e_STORYMODE);
                        GameClient.Instance.CurrentStage = UIStats.e_STORYMODE;
                        UITopBar.Instance.IsBackButton(true);
                    });
                }

                for (int dailyBuffIndex = 0; dailyBuffIndex < InGameData.Buff_TypeCode.Length; dailyBuffIndex++)
                {
                    InGameData.Buff_TypeCode[dailyBuffIndex].set(0);
                    InGameData.Buff_ItemValue[dailyBuffIndex].set(-1);
                }
                if (null != DataManager.Instance)
                    InGameData.RandomBuffItem[EGameMode.E_GM_DAILY_ADVENTURE] = DataManager.Instance.GetBuffItem(-1);

                yield return StartCoroutine(StringLookup.GetString2(215691));
                break;
            default:
                // Any other mode waits one frame and then shows the start, main and main-button
                // screens directly, with main as CurrentStage.
                yield return 0;

                //시작화면에서 메뉴화면으로 가는 부분이 없어서 추가한 코드
                InGameData.EnemySpawnTotalCount = 0;
                UIManager.Instance.StartScene.Show(false);
                UIManager.Instance.Main.Show(true);
                UIManager.Instance.MainButton.Show(true);
                // The own guild is loaded, then the chat logs on (a member's on his guild's chat).
                MyGuildManager.GetMyGuildInfo((res) =>
                {
                    // The chat connection waits for the guild info. It uses the guild chat block
                    // if the player has joined a guild, and the channel chat block otherwise.
                    TcpChatGameServer.Connect(MyGuildManager.IsJoinGuild() ? NetManager.block_GuildChat : NetManager.block_ChannelChat);
                });

                this.CurrentStage = UIStats.e_MAIN;
                break;
        }
		#endregion

        // Only while the top UI is active is the AudioListener on the named child of its parent
        // turned back on, and only if it was off.
        if (UIManager.Instance.Top.obj.activeSelf)
        {
            Transform audioListenerHolder = UIManager.Instance.Top.obj.transform.parent.Find(StringLookup.GetString2(64091));
            if (!audioListenerHolder.GetComponent<AudioListener>().enabled)
                audioListenerHolder.GetComponent<AudioListener>().enabled = true;
        }

        Util.UtilTime.playMainSound();
        // Color Heavy.
        AmbientLightSetting(60f, 60f, 60f);
        // Time resumes here, before LoadingClose and the tooltip delay, because both wait with
        // WaitForSeconds on scaled time.
        UnityEngine.Time.timeScale = 1.0f;
        // Quest Character Res Pool Load.
        Load_CharResPool();

        // UI Npc Image!
        UIManager.Instance.Load_OutGameNpcImage();

        //튜터리얼 처음 진행시 HUD Custom 화면 나오지 않도록 처리
        AchievementManager.Instance.SetNoticeHoldback(false);

        TutorialManager.Instance.GoMainForConditionTutorial();

        // The boss-raid discovery popup shows only when the notice condition holds and
        // CheckNoticePopup returns false.
        if (AchievementManager.Instance.NoticePopupCondition()){
            if (!AchievementManager.Instance.CheckNoticePopup()){
                BossRaidManager.ShowBossRaidDiscoveryPopup();
            }
        }

        // Not awaited: the loading screen is hidden about one second later while the rest of this
        // routine carries on.
        Coroutine _loadingClose = StartCoroutine(this.LoadingClose());

        if (GlobalVar.StoryTooltip_Check_Flag == true)
        {
            // For quest code 10051001 this picks the story entry for the next stage. If the last
            // entry's param2 is below the next stage, the first pass takes the last entry's code.
            // Otherwise it scans for param2 equal to the next stage. Example: stage 4 with last
            // param2 3 takes the last code. With last param2 9 it takes the entry whose param2 is
            // 5. With no match the code is left unchanged.
            if(DummyDataManager.Instance.GameUser.m_nProgressingQuestCode == 10051001)
            {
                for(int offset =0; offset< DataManager.Instance.storyData.Length;offset++)
                {
                    if (DataManager.Instance.storyData[(DataManager.Instance.storyData.Length - 1)].param2 < (DummyDataManager.Instance.GameUser.m_nProgressingStoryStage + 1))
                    {
                        DummyDataManager.Instance.GameUser.m_nProgressingQuestCode = DataManager.Instance.storyData[(DataManager.Instance.storyData.Length - 1)].code;
                        break;
                    }
                    else if(DataManager.Instance.storyData[offset].param2 == (DummyDataManager.Instance.GameUser.m_nProgressingStoryStage + 1))
                    {
                        DummyDataManager.Instance.GameUser.m_nProgressingQuestCode = DataManager.Instance.storyData[offset].code;
                        break;
                    }
                }
            }

            int itemLevel = DummyDataManager.Instance.GetMyCurrentCharater().ItemLevel;
            StoryData matchedStory = Array.Find(DataManager.Instance.storyData, data => data.code == DummyDataManager.Instance.GameUser.m_nProgressingQuestCode);
            // A stage count equal to storyData.Length turns both tooltip flags off. matchedStory
            // is still checked below, but the show flag is now false, so no tooltip appears.
            if (DummyDataManager.Instance.GameUser.m_nProgressingStoryStage == DataManager.Instance.storyData.Length)
            {
                GlobalVar.StoryTooltip_Show_Flag = false;
                GlobalVar.StoryTooltip_Check_Flag = false;
            }
            if (matchedStory != null)
            {
                // The tooltip appears only when the story's level is at most the item level, the
                // show flag is set, the item level is above 1 and the temple was not entered. Both
                // flags are cleared first, so it shows once. Example: a level 5 story with item
                // level 7 shows after 0.8 s; item level 1 never shows.
                if (matchedStory.level <= itemLevel)
                {
                    if (GlobalVar.StoryTooltip_Show_Flag == true && itemLevel > 1)
                    {
                        GlobalVar.StoryTooltip_Show_Flag = false;
                        GlobalVar.StoryTooltip_Check_Flag = false;

                        if (!templeEntered)
                        {
                            yield return new WaitForSeconds(0.8f);

                            string title = string.Format(StringLookup.GetString2(215716), StringTable.Get(StringLookup.GetString2(193301)));
                            string body = matchedStory.name;
                            string buttonText = StringTable.Get(StringLookup.GetString2(215731));
                            UIManager.Instance.ToolTip_Sliding.Show(true);
                            UIManager.Instance.ToolTip_Sliding.obj.GetComponent<ToolTip_Sliding>().initialize(title, body, buttonText);

                            // When the sliding tooltip's callback runs, it replaces the stack with
                            // the temple stage and turns on the back buttons.
                            UIManager.Instance.ToolTip_Sliding.obj.GetComponent<ToolTip_Sliding>().Beging_RIGHT(0.75f, 2.0f, () =>
                            {
                                GameClient.Instance.UIStage.Clear();
                                GameClient.Instance.PushStage(UIStats.e_TEMPLE);

                                UIBackButton.Instance.SetStage(true, GameClient.Instance.CurrentStage);
                                UITopBar.Instance.IsBackButton(true);

                                return true;
                            });
                        }
                    }
                }
            }
        }

        indicator.Stop();
    }

    /// <summary>
    /// Hides the loading screen after one second of scaled time, so it must be started while
    /// timeScale is not zero.
    /// </summary>
    IEnumerator LoadingClose()
    {
        yield return new WaitForSeconds(1f);
        UIManager.Instance.Loading.Show(false);
    }

    // From Inventory. (Story Mode Multi Quest Sequence.)
    public IEnumerator BeginingGotoMainForhInventory()
    {
        // There is no yield before the final yield break, so all of this runs in one frame.
        // Loading is shown and hidden, and time is stopped and restarted, without a frame passing.
        UnityEngine.Time.timeScale = 0.0f;                              // Time Stop.
        {
            UIManager.Instance.Loading.Show(true);                      // Loading 출력.
            InGameData.DicBufflist.Clear();

            if (GlobalVar.GameMode == EGameMode.E_GM_QUEST || GlobalVar.bStartQuest )
            {
                GlobalVar.GameMode = EGameMode.E_GM_QUEST;
            }
        }

        InGameData.EnemySpawnTotalCount = 0;
        UIManager.Instance.StartScene.Show(false);
        UIManager.Instance.Main.Show(true);
        UIManager.Instance.MainButton.Show(true);
        UIManager.Instance.Loading.Show(false);

        // Color Heavy.
        AmbientLightSetting(60f, 60f, 60f);
        UnityEngine.Time.timeScale = 1.0f;
        // Quest Character Res Pool Load.
        Load_CharResPool();
        yield break;
    }

    // From Inventory. (Story Mode Lobby)
    public IEnumerator BeginingGotoLobbyForhInventory()
    {
        // Like the main-screen variant, but it awaits the story unload and the common bundle load
        // while time is stopped.
        UnityEngine.Time.timeScale = 0.0f;                              // Time Stop.
        {
            UIManager.Instance.Loading.Show(true);                      // Loading 출력.
            InGameData.DicBufflist.Clear();

            if (GlobalVar.GameMode == EGameMode.E_GM_QUEST || GlobalVar.bStartQuest)
            {
                GlobalVar.GameMode = EGameMode.E_GM_QUEST;
            }
        }

        yield return StartCoroutine(AssetBundleManager.Instance.UnLoadStoryMode_BundlesProc(false));       // UnLoad Story Data
        yield return StartCoroutine(AssetBundleManager.Instance.LoadOutGame_AllForChar_BundlesProc());		 // Load Common Equipment Data
        // The character-select unload is started without waiting, so it may still be running when
        // the main UI is shown below.
        Coroutine co_unloadCharacterSelectBundle = StartCoroutine(AssetBundleManager.Instance.UnLoadCharacterSelectScene_BundleProc());

        InGameData.EnemySpawnTotalCount = 0;
        UIManager.Instance.StartScene.Show(false);
        UIManager.Instance.Main.Show(true);
        UIManager.Instance.MainButton.Show(true);
        UIManager.Instance.Loading.Show(false);

        // Color Heavy.
        AmbientLightSetting(60f, 60f, 60f);
        UnityEngine.Time.timeScale = 1.0f;
        // Quest Character Res Pool Load.
        Load_CharResPool();
    }
}
