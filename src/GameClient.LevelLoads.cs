using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;



public partial class GameClient : MonoBehaviour {

    /// <summary>
    /// Runs its single step as soon as it is started and ends on the first resume, so starting it
    /// shows the back button for the current stage within the same frame.
    /// </summary>
    IEnumerator ShowBackButtonRoutine() {
        UIBackButton.Instance.SetStage(true, GameClient.Instance.CurrentStage);
        yield break;
    }

    /// <summary>
    /// Rebuilds the current level. It clears the buffs, drops the utility objects, loads the scene
    /// by looked-up name behind the loading screen, then rebuilds the pools, utility and data
    /// before hiding the loading screen.
    /// </summary>
    IEnumerator ReloadLevelRoutine() {
        // Each buff slot is reset to type code 0 and item value -1, so no buff carries over into
        // the reloaded level.
        for (int i = 0; i < InGameData.Buff_TypeCode.Length; i++)
        {
            InGameData.Buff_TypeCode[i].set(0);
            InGameData.Buff_ItemValue[i].set(-1);
        }

        // The utility objects are destroyed before the scene load and created again once it
        // finishes, so only one set exists afterwards.
        GameClient.Instance.DestroyUtility();
        UIManager.Instance.Loading.Show(true);

        yield return Application.LoadLevelAsync(StaticHolders.StringLookup.GetString2(215645));

        Load_CharResPool();
        GameClient.Instance.CreateUtility();
        GameClient.Instance.DataManager.Init();
        UIManager.Instance.Loading.Show(false);

        // A pending in-game quest clears the stage UI once, and the flag is lowered so later
        // reloads skip this step.
        if (InGameData.bIngameQuest)
        {
            GameClient.Instance.UIStage.Clear();
            InGameData.bIngameQuest = false;
        }

        // The back button is left alone only when the mode is daily adventure and the pause menu
        // reports the adventure button value 1; every other case resets it.
        if (GlobalVar.GameMode != EGameMode.E_GM_DAILY_ADVENTURE || InGamePause.Instance.GetClickAdventureBtn() != 1)
        {
            UIBackButton.Instance.SetStage(true, GameClient.Instance.CurrentStage);
            // Stage 0 hides the top bar's back button, and any other stage shows it.
            if (GameClient.Instance.CurrentStage == 0)
            {
                UITopBar.Instance.IsBackButton(false);
            }
            else
            {
                UITopBar.Instance.IsBackButton(true);
            }
        }
    }

    IEnumerator CoLoadBossRaidLevels() {
        // LoadStage stays false for the whole load and is set true only after the scene and its UI
        // fixes are in place.
        LoadStage = false;

        string bossRaidMapName = String.Empty;

        // The map follows the picked raid's difficulty (1 to 3).
        switch(BossRaidManager.GetSelectBossRaidDifficulty())
		{
		// Any difficulty other than 1, 2 or 3 leaves the name empty.
		case 1:
			bossRaidMapName = "BossRaid_Ground";
			break;

		case 2:
			bossRaidMapName = "BossRaid_Bomb";
			break;

		case 3:
			bossRaidMapName = "BossRaid_Boom";
			break;
		}

        // If this map name is already recorded as loading, the routine ends here before any game
        // state is changed.
        if (DummyDataManager.Instance != null && DummyDataManager.Instance.isEqualsloadingMapName(bossRaidMapName))
        {
            yield break;
        }

        // The boss raid random buff is cleared on the user (-1) and for the current mode (null)
        // before entering.
        DummyDataManager.Instance.GameUser.m_nBossRaid_RandomBuff_TypeCode = -1;
        InGameData.RandomBuffItem[GlobalVar.GameMode] = null;

        InGameData.bInGameEnter = true;
        InGameData.nbossRaidDifficulty = BossRaidManager.GetSelectBossRaidDifficulty();
        InGameData.nCurrentMobLevel = BossRaidManager.SelectBossRaidInfo.level;

        DontDestroyOnLoad(UIManager.Instance.Loading.obj);

        // The character-select bundles unload at the same time as the scene load; the returned
        // coroutine is not waited on.
        Coroutine mLoadLevelByNameCo = StartCoroutine(AssetBundleManager.Instance.UnLoadCharacterSelectScene_BundleProc());

        if (DummyDataManager.Instance != null )
        {
            // Recording the name before the load starts makes the check at the top turn back a
            // repeat request for the same map.
            DummyDataManager.Instance.setloadingMapName(bossRaidMapName);
        }
        yield return Application.LoadLevelAsync(bossRaidMapName);
        // One more frame passes after the scene finishes so its objects exist before the popup is
        // removed and the out-game camera is turned off.
        yield return null;

        UIManager.Instance.ReadyPopupDestory();

        GameObject OutGameCam = UIManager.Instance.getOutGameUICamera();
        OutGameCam.SetActive(false);

        // The in-game back button under GUI_TopRoot is hidden when both objects are found; a
        // missing object is skipped.
        GameObject ingame = GameObject.Find("GUI_TopRoot");
        if (null != ingame)
        {
            Transform back_btn = ingame.transform.FindChild("Back_btn");
            if (null != back_btn)
            {
                back_btn.gameObject.SetActive(false);
            }
        }

        LoadStage = true;
        GameClient.Instance.isGameStart = false;

    }





    IEnumerator CoLoadAdvLevels() {
        LoadStage = false;

        StartCoroutine(AssetBundleManager.Instance.UnLoadCharacterSelectScene_BundleProc());

        DummyDataManager.Instance.GameUser.m_nBossRaid_RandomBuff_TypeCode = -1;
        InGameData.RandomBuffItem[GlobalVar.GameMode] = null;

        UIManager.Instance.ReadyPopupDestory();

        int startLevel = 0;

        string strMapName = string.Empty;
        // The chapter modulo 5 picks the start level; for example chapter 6 gives 1 and 21, and
        // with stage 2 the map is "Map_Adventure_7-3" and _level is 23. Every branch uses the same
        // name pattern.
        int chapterFirst = InGameData.currentChapter % 5;
        if (chapterFirst == 0) { startLevel = 6; strMapName = "Map_Adventure_{0}-{1}"; }
        else if (chapterFirst == 1) { startLevel = 21; strMapName = "Map_Adventure_{0}-{1}"; }
        else if (chapterFirst == 2) { startLevel = 36; strMapName = "Map_Adventure_{0}-{1}"; }
        else if (chapterFirst == 3) { startLevel = 51; strMapName = "Map_Adventure_{0}-{1}"; }
        else if (chapterFirst == 4) { startLevel = 66; strMapName = "Map_Adventure_{0}-{1}"; }

        int _level = startLevel + InGameData.currentStage;

        string mapName = String.Format(strMapName, InGameData.currentChapter + 1, InGameData.currentStage + 1);

        DontDestroyOnLoad(UIManager.Instance.Loading.obj);
        // Waits for the full scene load before preloading the hit sounds, so they belong to the
        // new scene.
        yield return StartCoroutine(CoLoadLevelByName(mapName));

        LoadAttackedSounds("stoneboss_punch");
        LoadAttackedSounds("stoneboss_smash");
        LoadAttackedSounds("stoneboss_stomp");
        LoadAttackedSounds("explode-laser");
        LoadAttackedSounds("BOSS_explosion");

        yield return null;

        // LoadStage is raised one frame after the sounds are queued, and isGameStart is reset so
        // the stage start runs anew.
        LoadStage = true;
        GameClient.Instance.isGameStart = false;
    }

    /// <summary>
    /// Loads a tutorial map behind the tutorial loading screen and busy indicator. ret is invoked
    /// right after the scene loads, before the two-second wait. If the map is already recorded as
    /// loading, nothing happens and ret is not called.
    /// </summary>
    IEnumerator CoLoadTutorial(string mapname, System.Action ret) {

        IIndicator wait = null;
        if (DummyDataManager.Instance.isEqualsloadingMapName(mapname) == false)
        {
            wait = IndicatorManager.StartIndicator();
            UIManager.Instance.LoadingTutorial.Show(true);

            DontDestroyOnLoad(UIManager.Instance.LoadingTutorial.obj);

            yield return null;

            // The equipped weapon's type is needed to choose which character bundles to unload and
            // which quest bundles to load.
            WeaponData_TorraLor weapon = DataManager.Instance.GetWeaponData_Code(InGameData.CharItemInfo.Weapon.Code);

            // The three unload routines run in parallel and are not waited on; only the quest
            // bundle load is awaited.
            StartCoroutine(AssetBundleManager.Instance.UnLoadCharacterSelectScene_BundleProc());
            StartCoroutine(AssetBundleManager.Instance.UnLoadOutGame_ResTutorial_BundlesProc(false));

            StartCoroutine(AssetBundleManager.Instance.UnLoadOutGame_AllForChar_BundlesProc((eCharacterCode)InGameData.CharItemInfo.Character.Code, weapon.Type, false));
            yield return StartCoroutine(AssetBundleManager.Instance.Load_Quest_BundlesProc((eCharacterCode)InGameData.CharItemInfo.Character.Code, weapon.Type));

            UIManager.Instance.Load_InGameNpcImage();

            if (UIManager.Instance.LoadingTutorial != null)
            {
                if (null != UIManager.Instance.LoadingTutorial.obj)
                {
                    // The loading sprite gets its name from the map and is then hidden.
                    UISprite sprite = Util.ObjectFunc.GetComponentInGameObject<UISprite>(UIManager.Instance.LoadingTutorial.obj, "sprite");
                    sprite.spriteName = GetTutorialLoadingSpriteName(mapname);
                    sprite.gameObject.SetActive(false);
                }
            }

            InGameData.bInGameEnter = true;


            InGameData.nCurrentMobLevel = DataManager.Instance.GetAdventureRewardData(2, 1, InGameData.currentStage).nMobLevel;
            InGameData._loadMapName = mapname;

            DontDestroyOnLoad(UIManager.Instance.LoadingTutorial.obj);

            if (DummyDataManager.Instance != null)
            {
                DummyDataManager.Instance.setloadingMapName(mapname);
            }

            yield return Application.LoadLevelAsync(mapname);

            ret();
            yield return new WaitForSeconds(2.0f);

            // The indicator is stopped only after the two-second wait that follows the scene load
            // and ret.
            wait.Stop();

            // When game data is missing, the routine stops here, so the tutorial loading screen
            // stays up and the cameras are not switched.
            if (GlobalVar.gameDataMiss == true)
            {
                yield break;
            }

            UIManager.Instance.LoadingTutorial.Show(false);


            GameObject OutGameCam = UIManager.Instance.getOutGameUICamera();
            OutGameCam.SetActive(false);
            UIManager.Instance.showIngameUICamera(true);
            GameClient.Instance.isGameStart = false;
        }

    }

    IEnumerator CoLoadGuildWarScene(){
        string mapname = "Map_Guild_War";

        // The empty branch means that a repeat request for a map already recorded as loading does
        // nothing.
        if (DummyDataManager.Instance != null && DummyDataManager.Instance.isEqualsloadingMapName(mapname))
        {

        }
        else
        {
            // The mode is set to guild war first, then the out-game panels are hidden before the
            // loading screen is shown.
            GlobalVar.GameMode = EGameMode.E_GM_GUILD_WAR;

            UIManager.Instance.GuildWar_Ready.Show(false);
            UIManager.Instance.Top.Show(false);
            UIManager.Instance.Inventory.Show(false);
            UIManager.Instance.Chat.Show(false);
            UIManager.Instance.ChatAlarm.Show(false);

            // Progress restarts at zero and is then driven by GuildWar_Manager.UpdateProgress from
            // the scene load operation.
            LoadingProgress = 0.0f;

            UIManager.Instance.GuildWar_Loading.Show(true);
            UIGuildWar_Loading script = UIManager.Instance.GuildWar_Loading.obj.GetComponent<UIGuildWar_Loading>();
            script.Initialize();
            script.Load_Datas();

            DontDestroyOnLoad(UIManager.Instance.GuildWar_Loading.obj);
            // The loading screen and Utility are kept across the scene change, so their three
            // child objects can be turned on once the map is in.
            DontDestroyOnLoad(Utility);


            StartCoroutine(AssetBundleManager.Instance.UnLoadOutGame_ResTutorial_BundlesProc(false));
            StartCoroutine(AssetBundleManager.Instance.UnLoadOutGame_AllForChar_BundlesProc_except_modelbase(false));
            StartCoroutine(AssetBundleManager.Instance.UnLoadCharacterSelectScene_BundleProc());
            // Only the guild war bundle load is awaited; the unloads run alongside it.
            yield return StartCoroutine(AssetBundleManager.Instance.Load_GuildWarScene_BundlesProc());

            // A collection is forced after the bundle swap and again after the scene load, so
            // memory from released assets is reclaimed between the two steps.
            GC.Collect();

            if (DummyDataManager.Instance != null)
            {
                DummyDataManager.Instance.setloadingMapName(mapname);
            }
            AsyncOperation operation = Application.LoadLevelAsync(mapname);

            StartCoroutine(GuildWar_Manager.UpdateProgress(operation));


            // do not start unless the level is loaded
            yield return operation;

            GC.Collect();


            Utility_InGameInitializer.SetActive(true);
            Utility_InputDispatcher.SetActive(true);
            Utility_EnenmyManager.SetActive(true);
            

            // One frame passes after the utilities are turned on before the guild war start
            // routine runs.
            yield return null;


            GameClient.Instance.isGameStart = false;

            StartCoroutine(InGameInitializer.Instance.Start_GuildWar());
        }
    }


    IEnumerator CoStartPVP() {
        // Friendly matches use the 1vs1 map too; any mode other than these three leaves the map
        // name empty.
        bool is1vs1 = GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1 || GlobalVar.GameMode == EGameMode.E_GM_PVP_Friendly ? true : false;
        bool is3vs3 = GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3 ? true : false;
        string mapname = string.Empty;


        if (is1vs1)
        {
            mapname = "Map_PvP_IceAge";
        }
        else if (is3vs3)
        {
            mapname = "Map_PVP_DesertRuin";
        }

        if (DummyDataManager.Instance == null || DummyDataManager.Instance.isEqualsloadingMapName(mapname) == false)
        {
            
    		// The indicator is given a one-second lifetime. It is paused during the scene load and
    		// resumed after the title sequence.
    		IIndicator wait = IndicatorManager.StartIndicatorLifeTime(1f);
    		LoadStage = false;
    
    		UIManager.Instance.PVP_Loading.Show(true);
            
            WeaponData_TorraLor weap = DataManager.Instance.GetWeaponData_Code(pvpGameModeInfo.MyInfo.wI);
            WeaponData_TorraLor weap2 = DataManager.Instance.GetWeaponData_Code(pvpGameModeInfo.EnemyInfo1.wI);
            
            
            Coroutine co1 = StartCoroutine(AssetBundleManager.Instance.UnLoadOutGame_ResTutorial_BundlesProc(false));
            // The ResTutorial unload (co1) is not waited on, but the character unload for both
            // fighters must finish before their 1vs1 bundles load.
            yield return StartCoroutine(AssetBundleManager.Instance.UnLoadOutGame_AllForChar_BundlesProc((eCharacterCode)pvpGameModeInfo.MyInfo.cI, weap.Type, (eCharacterCode)pvpGameModeInfo.EnemyInfo1.cI, weap2.Type, false));
            
            
            yield return StartCoroutine(AssetBundleManager.Instance.Load_PvP_1vs1_BundlesProc(
                (eCharacterCode)pvpGameModeInfo.MyInfo.cI, weap.Type,
                (eCharacterCode)pvpGameModeInfo.EnemyInfo1.cI, weap2.Type));
    
            // The spawn triggers append each side's equipment in zone order.
            List<InGameFriendData> listEquip = new List<InGameFriendData>();
            InGameData.listPVPEquip = listEquip;
            // Fresh lists are set before the scene loads, so each match starts with empty
            // equipment for both lists.
            InGameData.listFriendsEquip = new List<InGameFriendData>();
    
            UIPVP_Loading script = UIManager.Instance.PVP_Loading.obj.GetComponent<UIPVP_Loading>();
            
            
            DontDestroyOnLoad(UIManager.Instance.PVP_Loading.obj);
    
    		AsyncOperation operation = null;
			if (DummyDataManager.Instance != null)
			{
				DummyDataManager.Instance.setloadingMapName(mapname);
			}
            operation = Application.LoadLevelAsync(mapname);
    		IndicatorManager.PauseIndicator();
    		
            // The load is polled each frame until isDone; script.Complete is then called on the
            // loading UI.
            while (operation.isDone == false)
            {
                yield return null;			
            }
            
            script.Complete();
            
            GameObject spawns = GameObject.Find("SpawnTable").gameObject;
            // The spawn table stays off until the title sequence ends, so no zone spawns during
            // the intro.
            spawns.SetActive(false);
            

            // Waits until IsStart is set elsewhere, then lowers it so the next match waits again.
            while (script.IsStart == false) 
            { 
                yield return null; 
            }
            script.IsStart = false;
    
    		SpawnPVPZones(true);


            //재매칭 씬전환 문제 해결
            PlayerActor player = InGameInitializer.Instance.PlayerActorInst;
            if (player != null)
            {
                PlayerMoveController move = player.GetComponentInChildren<PlayerMoveController>();
                // Movement is locked on an existing player actor until the match starts.
                move.lockMovement();
            }

            UIManager.Instance.PVP_Loading.Show(false);
            GameObject OutGameCam = UIManager.Instance.getOutGameUICamera();
            OutGameCam.SetActive(false);
            UIManager.Instance.showPvpIngameUICamera(true);

    		GameObject utility = GameObject.Find("Utility");
    		// Without a Utility object, LoadStage stays false, the spawns stay inactive and the
    		// match is not started.
    		if (utility != null)
    		{
    			LoadStage = true;
    
    			yield return StartCoroutine(InGameInitializer.Instance.CoStartTitle());

    			spawns.SetActive(true);

    			IndicatorManager.ResumeIndicator();

    			StartCoroutine(this.StartPVPGame());

    			GameClient.Instance.isGameStart = false;
    		}
        }
    }


    IEnumerator CoLoadDailyAdventure() {
        LoadStage = false;
        string mapname = string.Empty;

        // Each weekday value picks its own map; a value outside these cases leaves the name empty.
        switch (InGameData.m_eDailyAdventure)
        {
            case eDaily.eMon: mapname = "MAP_DailyAdv_Monday"; break;
            case eDaily.eTue: mapname = "MAP_DailyAdv_Tuesday"; break;
            case eDaily.eWed: mapname = "MAP_DailyAdv_Wednesday"; break;
            case eDaily.eThu: mapname = "MAP_DailyAdv_Thursday"; break;
            case eDaily.eFri: mapname = "MAP_DailyAdv_Friday"; break;
            case eDaily.eSat: mapname = "MAP_DailyAdv_Saturday"; break;
            case eDaily.eSun: mapname = "MAP_DailyAdv_Sunday"; break;

        }


        if (DummyDataManager.Instance == null || DummyDataManager.Instance.isEqualsloadingMapName(mapname) == false)
        {
            InGameData.bInGameEnter = true;

            UIManager.Instance.ReadyPopupDestory();
            UIManager.Instance.Loading.Show(true);
            // The character-select unload runs in parallel and is not waited on.
            Coroutine co = StartCoroutine(AssetBundleManager.Instance.UnLoadCharacterSelectScene_BundleProc());

            DontDestroyOnLoad(UIManager.Instance.Loading.obj);

            if (DummyDataManager.Instance != null)
            {
                DummyDataManager.Instance.setloadingMapName(mapname);
            }

            yield return Application.LoadLevelAsync(mapname);
            yield return null;

            // Missing game data ends the routine with the loading screen still up and LoadStage
            // still false.
            if (GlobalVar.gameDataMiss == true)
            {
                yield break;
            }


            GameObject OutGameCam = UIManager.Instance.getOutGameUICamera();
            OutGameCam.SetActive(false);
            UIManager.Instance.showIngameUICamera(true);

            // LoadStage is set true only after the in-game camera is on, and isGameStart is reset
            // for the new level.
            LoadStage = true;
            GameClient.Instance.isGameStart = false;
        }


    }
}
