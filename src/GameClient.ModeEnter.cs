/*
 * Holds GameClient's coroutines that move the client between patching, the tutorial prologue,
 * quest scenes and a PVP match. Each is started with StartCoroutine and works by changing shared
 * statics such as InGameData, GlobalVar and the UIManager panels rather than by returning a value.
 * Scene loads go through DummyDataManager's loading map name, which is recorded before each load
 * so a second request for the same map exits early. BattleModeEnter only sends a server request
 * and ends; StartPrologProc then runs from the response callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public partial class GameClient : MonoBehaviour {

    /// <summary>
    /// Delegate type that matches the parameterless IEnumerator entry routines in this class.
    /// </summary>
    public delegate IEnumerator IngameEnterFuncPointer();

    IEnumerator StartPatch() {
        UIManager.Instance.Patch.Show(true);
        GameClient.Instance._isPatch = true;
        var uiPatch = Util.ObjectFunc.GetComponentInGameObject<UIPatch>(UIManager.Instance.Patch.obj);
        if (uiPatch == null) {
            yield break;
        }
        uiPatch.SetProgressText(string.Empty);
        AssetBundleManager.Instance.Patch();
        // Polls every 0.1 seconds, refreshing the file count, message and percent, until both
        // download and decompression report completed. _isPatch stays true until the out-game
        // bundles have also loaded below.
        while (!AssetBundleManager.Instance.downloadCompleted || !AssetBundleManager.Instance.decompressingCompleted) {
            uiPatch.SetFileCountText(AssetBundleManager.Instance.StateFileCountStr);
            uiPatch.SetProgressText(AssetBundleManager.Instance.StateMessage);
            uiPatch.SetProgress(AssetBundleManager.Instance.statePercent);
            yield return new WaitForSeconds(0.1f);
        }

        NMUiView.ShowNoticeView(1, IxvaVelDraveLioHandler.Instance.OnShowNoticeView);
        NMUiView.ShowPromotionView(1, IxvaVelDraveLioHandler.Instance.OnShowPromotionView);

        yield return StartCoroutine(AssetBundleManager.Instance.LoadOutGame_AllForChar_BundlesProc());
        ShowStartUI(string.Empty);
        UIManager.Instance.showLoginPanel(false);
        GameClient.Instance._isPatch = false;
    }

    IEnumerator StartPrologProc()
    {
        // LoadStage stays false for the whole level load and becomes true only after the ingame UI
        // camera is shown.
        LoadStage = false;
        UIManager.Instance.Loading.Show(true);

        //스테이지맵 로직
        // The map's load by name: UIMainManager (the old lobby, which nothing makes) and GameClient
        // each hold this loader; the new lobby has GameClient's.
        InGameData.MapIndex = 81;
        yield return StartCoroutine(CoLoadLevelByName(StageManager.GetMapNameByChapter(InGameData.currentChapter)));

        // Waits one frame after the level load before the ingame UI camera is shown.
        yield return 0;

        UIManager.Instance.showIngameUICamera(true);
        LoadStage = true;
    }

    public IEnumerator BattleModeEnter() {
        if (DummyDataManager.Instance != null) DummyDataManager.Instance.initloadingMapName();
        DataManager.Instance.SetNudeItemCode_All(InGameData.mainCharacterCode, ref InGameData.CharItemInfo.Weapon, ref InGameData.CharItemInfo.Body, ref InGameData.CharItemInfo.Helmet, ref InGameData.CharItemInfo.Gloves, ref InGameData.CharItemInfo.Shoes);
        GlobalVar.GameMode = EGameMode.E_GM_QUEST;
        UIManager.Instance.LoadingTutorial.Show(true);

        InGameData.AutoPlay = false;
        OptionManager.Instance.ChangeAutoAttack();

        InGameData.currentChapter = 901;
        InGameData.currentStage = 1;
        // The coroutine ends right after sending this request, so a caller yielding on
        // BattleModeEnter does not wait for the prologue. A null response hides the tutorial
        // loading screen and stops; otherwise the potion count is stored and the prologue starts
        // from the callback.
        HttpGameServer.RequestEnterQuest(InGameData.currentChapter, InGameData.currentStage, res => 
                                         {

            if (res == null) {
                UIManager.Instance.LoadingTutorial.Show(false);
                return;
            }

            DummyDataManager.Instance.GameUser.m_nDungeonPotion = res.hpPotionCount;

            StartCoroutine(StartPrologProc());

        });
        yield break;
    }

    public IEnumerator LoadInGameSceneRoutine() {
        InGameData._loadMapName = StaticHolders.StringLookup.GetString2(216343);

        // 던전을 이미 탔으면 씬이 또로딩되지 않게한다.
        if (DummyDataManager.Instance != null && DummyDataManager.Instance.isEqualsloadingMapName(InGameData._loadMapName)) {
            yield break;
        }

        IIndicator ind = IndicatorManager.StartIndicator(string.Empty, false, true);

        GlobalVar.IsInGame = true;
        WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(InGameData.CharItemInfo.Weapon.Code);
        // These unloads run alongside the loads without being waited on, while the BGM and quest
        // bundle loads below are awaited in order.
        StartCoroutine(AssetBundleManager.Instance.UnLoadCharacterSelectScene_BundleProc());
        StartCoroutine(AssetBundleManager.Instance.UnLoadOutGame_ResTutorial_BundlesProc(false));

        StartCoroutine(AssetBundleManager.Instance.UnLoadOutGame_AllForChar_BundlesProc((eCharacterCode)InGameData.CharItemInfo.Character.Code, weaponData.Type, false));

        yield return StartCoroutine(AssetBundleManager.Instance.LoadBGMBundlesProc());
        yield return StartCoroutine(AssetBundleManager.Instance.Load_Quest_BundlesProc((eCharacterCode)InGameData.CharItemInfo.Character.Code, weaponData.Type));
        InGameData.nOutGmaeQuestCode = 10051001;
        UIManager.Instance.Load_InGameNpcImage();

        InGameData.bInGameEnter = true;

        // 전투승리 레벨로드값 대입.
        var rewardData = DataManager.Instance.GetAdventureRewardData((int)GlobalVar.GameMode, InGameData.currentChapter, InGameData.currentStage);
        if (rewardData != null) {
            InGameData.nCurrentMobLevel = rewardData.nMobLevel;
        }
        // 튜토리얼 로딩씬은 상주시켜준다
        GameObject.DontDestroyOnLoad(UIManager.Instance.LoadingTutorial.obj);

        // Recording the map name before the load makes a second call for the same map exit at the
        // early check.
        if(DummyDataManager.Instance != null) DummyDataManager.Instance.setloadingMapName(InGameData._loadMapName);

        yield return Application.LoadLevelAsync(InGameData._loadMapName);

        yield return new WaitForSeconds(2.0f);

        ind.Stop();

        // When gameDataMiss is set, the routine exits with the tutorial loading screen still shown
        // and the out-game UI camera still active.
        if (GlobalVar.gameDataMiss) {
            yield break;
        }
        UIManager.Instance.LoadingTutorial.Show(false);

        GameObject ff = UIManager.Instance.getOutGameUICamera();
        ff.SetActive(false);

        UIManager.Instance.showIngameUICamera(true);
    }

    public IEnumerator LoadLevelAsyncRoutine(string MapName) {
        if (DummyDataManager.Instance != null && DummyDataManager.Instance.isEqualsloadingMapName(MapName)) {
            yield break;
        }

        for (int scoreIndex = 0; scoreIndex < 3; scoreIndex++) {
            InGameData.MonsterTypeScore[scoreIndex] = 0;
        }
        for (int monsterIndex = 0; monsterIndex < InGameData.MonsterTypeScore.Length; monsterIndex++) {
            InGameData.MonsterTypeScore[monsterIndex] = 0;
        }
        InGameData.MonsterKillScore = 0;
        InGameData.StageGetGold = 0;
        InGameData.bInGameEnter = true;
        var stageRewardData = DataManager.Instance.GetAdventureRewardData((int)GlobalVar.GameMode, InGameData.currentChapter, InGameData.currentStage);
        if (stageRewardData != null) {
            InGameData.nCurrentMobLevel = stageRewardData.nMobLevel;
        }

        if (DummyDataManager.Instance != null) DummyDataManager.Instance.setloadingMapName(MapName);

        AsyncOperation loadOperation = Application.LoadLevelAsync(MapName);
        // While activation is held, Unity stops progress at 0.9. The loop waits for that point,
        // one more frame passes, and only then is the scene allowed to switch.
        loadOperation.allowSceneActivation = false;
        while (loadOperation.progress < 0.89f) {
            yield return null;
        }
        yield return null;
        loadOperation.allowSceneActivation = true;
    }
    
    public IEnumerator PVPModeEnter()
    {
        // Building the mode also makes it PVPGameMode.Instance, because the base constructor,
        // which every derived constructor runs, assigns itself there.
        PVP1vs1GameMode pvpMode = new PVP1vs1GameMode(this);

        pvpMode.Gsn = 0;
        pvpMode.MatchKakaoUSN = FenretoRanking.TestMyInfo[FenretoRanking.RankType.MyUsn];
        // The enemy slot gets the local player's own weapon set, so the opponent uses the player's
        // equipment.
        pvpMode.EnemyInfo1 = GetMyWeaponSet();

        // Two friend entries and three PVP entries start out as null.
        InGameData.listFriendsEquip = new List<InGameFriendData>();
        InGameData.listFriendsEquip.Add(null);
        InGameData.listFriendsEquip.Add(null);
        InGameData.listPVPEquip = new List<InGameFriendData>();
        InGameData.listPVPEquip.Add(null);
        InGameData.listPVPEquip.Add(null);
        InGameData.listPVPEquip.Add(null);

/*  ( 모드설정 )  */

        pvpMode.RealTime = false;
        pvpMode.Start = true;

        pvpGameModeInfo = pvpMode;

        // Zones spawn first, and one second later the UI camera is enabled before StartGame runs.
        SpawnPVPZones(true);

        yield return new WaitForSeconds(1.0f);

        GameObject.FindGameObjectWithTag("UICamera").GetComponent<UICamera>().camera.enabled = true;

        pvpMode.StartGame();
    }

    public IEnumerator VsPlayerEnter()
    {
        // Relies on pvpGameModeInfo already being set, as PVPModeEnter does; movement is unlocked
        // only when a player actor exists.
        PlayerActor playerActor = InGameInitializer.Instance.PlayerActorInst;
        if (playerActor != null)
        {
            playerActor.GetComponentInChildren<PlayerMoveController>().unLockMovement();
        }

        pvpGameModeInfo.StartGame();
        yield break;
    }
}
