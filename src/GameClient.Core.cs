using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using UnityEngine;

/// <summary>
/// The parts of GameClient that the other files call: the managers made at start, the settings
/// files of the boot, the UI stage stack, the utility objects of a scene and the entry points
/// of the game modes.
/// </summary>
public partial class GameClient : MonoBehaviour
{
    private const string rawFolderName = "Raw";
    private const float fadeDuration = 1.0f;

    public bool AutoSkip;

    /// <summary>
    /// The result screen skips its wait while auto skip is on; it is the same flag as AutoSkip.
    /// </summary>
    public bool doAutoSkip
    {
        get { return AutoSkip; }
    }

    public PVPGameMode pvpGameModeInfo
    {
        get { return _pvpGameModeInfo; }
        set { _pvpGameModeInfo = value; }
    }

    private Coroutine tipRoutine;

    /// <summary>
    /// The PVP match rules the in-game HUD reads: a match lasts GETPlayTime seconds, the limit at
    /// which PVP1vs1GameMode ends it.
    /// </summary>
    public static class PVPManager
    {
        public const float GETPlayTime = 120f;
    }

    #region Start

    void InitializeManager()
    {
        Contents_On_Off_Data = new ContentsOnOffData();
        NetworkCacheSystem = new NetworkCacheSystem();
        HelperManager = new HelperManager();
        BattleSystem = new BattleSystem(this);
        BossRaidManager = new BossRaidManager();
        TcpChatGameServer = new TcpChatGameServer();

        MyGuildManager = new GuildManager();
        GuildWar_OutGameManager = new GuildWar.GuildWar_OutGameMan();
        MyFriendManager = new FriendManager();
        MyEventItemMnger = new EventItemMnger();
        MyForbiddenWordManger = new ForbiddenWordManger();
    }

    /// <summary>
    /// Messages of the native side. A change of the network state is read again at once.
    /// </summary>
    void OnReceivedMessage(string message)
    {
        Debug.Log("[GameClient] native message : " + message);
        NativeUtils.UpdateNetworkState();
    }

    /// <summary>
    /// The screen stays on while the game runs.
    /// </summary>
    void StartSleepTimeOut()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Fades the screen in from black over fadeDuration seconds; OnGUI draws it.
    /// </summary>
    void StartFadeScreen()
    {
        if (fadeTexture == null)
        {
            fadeTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
        }
        fadeColor = UnityEngine.Color.black;
        fadeTargetColor = new UnityEngine.Color(0f, 0f, 0f, 0f);
        fadeStartTime = Time.time;
        fadeTargetTime = fadeStartTime + fadeDuration;
    }

    /// <summary>
    /// The chat client hands its received messages on once a frame.
    /// </summary>
    void Update()
    {
        if (TcpChatGameServer != null)
            TcpChatGameServer.FrameMove();
    }

    void OnGUI()
    {
        if (fadeTexture == null || fadeTargetTime <= 0f)
            return;

        float rate = Mathf.Clamp01((Time.time - fadeStartTime) / (fadeTargetTime - fadeStartTime));
        UnityEngine.Color color = UnityEngine.Color.Lerp(fadeColor, fadeTargetColor, rate);

        sPrevColor = GUI.color;
        GUI.color = color;
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeTexture);
        GUI.color = sPrevColor;

        if (rate >= 1f)
        {
            fadeTargetTime = 0f;
        }
    }

    #endregion

    #region Settings files

    /// <summary>
    /// Path of a settings file: the saved copy under persistentDataPath, or the copy shipped under
    /// dataPath/Raw.
    /// </summary>
    string GetConfigInfoFilePath(string fileName, string fileExt, bool persistent)
    {
        string folder = persistent ? Application.persistentDataPath : Path.Combine(Application.dataPath, rawFolderName);
        return Path.Combine(folder, fileName + "." + fileExt);
    }

    /// <summary>
    /// Path of the first copy of the file found (saved copy first, then the shipped one), with
    /// the name as given or with the xml extension; null when there is none.
    /// </summary>
    string Config_isExistFile(string fileName)
    {
        string[] folders = { Application.persistentDataPath, Path.Combine(Application.dataPath, rawFolderName) };
        foreach (string folder in folders)
        {
            string path = Path.Combine(folder, fileName);
            if (File.Exists(path))
                return path;

            path = Path.Combine(folder, fileName + "." + xmlFileExt);
            if (File.Exists(path))
                return path;
        }
        return null;
    }

    /// <summary>
    /// True when the text reads as XML, i.e. the file is stored decoded.
    /// </summary>
    bool Config_CheckFileDecode(string text)
    {
        if (string.IsNullOrEmpty(text))
            return false;

        try
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(text);
        }
        catch (XmlException)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Keeps a copy of the file under persistentDataPath; false when it cannot be written.
    /// </summary>
    bool Config_FileSave(byte[] bytes, string fileName)
    {
        try
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName), bytes);
        }
        catch (IOException)
        {
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
        return true;
    }

    void Config_onNoFile()
    {
        string content = StringTable.Get(StringData.STR_MESSAGE_CONFIG_DOWNLOAD_FAIL_RETRY_MSG);
        MessageBox.Show(null, content, true, Application.Quit, MessageBox.PopupDepth.RefPrefab);
    }

    /// <summary>
    /// The review popup's chapter and stage and the level of the BM package offer, from the
    /// attributes chapter, stage and bm_package_level of the config node.
    /// </summary>
    void SetUserReviewData(XmlNode _Node)
    {
        if (_Node == null)
        {
            return;
        }

        XmlNode attribute = _Node.Attributes.GetNamedItem("chapter");
        if (attribute != null)
            UserReview_Chapter = int.Parse(attribute.Value);

        attribute = _Node.Attributes.GetNamedItem("stage");
        if (attribute != null)
            UserReview_Stage = int.Parse(attribute.Value);

        attribute = _Node.Attributes.GetNamedItem("bm_package_level");
        if (attribute != null)
            UserBMPageage_Level = int.Parse(attribute.Value);
    }

    /// <summary>
    /// Reads url_info_&lt;server&gt;_v&lt;version&gt;.xml: the root's attributes game_server,
    /// session_server and config give the addresses URLSetting.SetURL applies.
    /// </summary>
    IEnumerator LoadURLInfoFile()
    {
        string uri = "file://" + GetConfigInfoFilePath(urlInfoFileName, xmlFileExt, false);
        WWW file = new WWW(uri);
        while (!file.isDone)
        {
            yield return null;
        }

        if (file.error != null && file.error.Length > 0)
        {
            Config_onNoFile();
            yield break;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(file.text);

        XmlNode root = xmlDoc.DocumentElement;
        URLSetting.GameServerURL = root.Attributes.GetNamedItem("game_server").Value;
        URLSetting.SessionServerURL = root.Attributes.GetNamedItem("session_server").Value;
        URLSetting.ConfigURL = root.Attributes.GetNamedItem("config").Value;
    }

    /// <summary>
    /// Reads chat_server_info_&lt;server&gt;_v&lt;version&gt;.json: a ServerInfo with the chat
    /// servers' addresses, which URLSetting.SetChat hands to the chat client.
    /// </summary>
    IEnumerator LoadChatInfoFile()
    {
        string uri = "file://" + GetConfigInfoFilePath(chatServerInfoFileName, "json", false);
        WWW file = new WWW(uri);
        while (!file.isDone)
        {
            yield return null;
        }

        if (file.error != null && file.error.Length > 0)
        {
            Config_onNoFile();
            yield break;
        }

        chatServer = file.text;
        URLSetting.ChatServerInfo = JsonParse.Deserialize<ServerInfo>(chatServer);
    }

    #endregion

    #region Server connection

    /// <summary>
    /// Waits until the session request sent at sign-in has answered, logs in (the player's record
    /// is taken in), then goes on to the out-game for a player whose login steps are done, or to
    /// the account creation for a new one. A failed login stops here; its error popup is shown.
    /// </summary>
    void GoServerConnection()
    {
        StartCoroutine(CoGoServerConnection());
    }

    IEnumerator CoGoServerConnection()
    {
        while (DummyDataManager.Instance == null || string.IsNullOrEmpty(DummyDataManager.Instance.DefalutUserInfo.SessionID))
        {
            yield return null;
        }

        bool answered = false, loggedIn = false;
        string deviceOS = Application.platform == RuntimePlatform.Android ? "aos" : Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "winphone";
        HttpGameServer.RequestPlayerLoginAll(CertValue, deviceOS, (res) =>
        {
            answered = true;
            loggedIn = res != null;
        });
        while (!answered)
        {
            yield return null;
        }
        if (!loggedIn)
        {
            yield break;
        }

        bool firstUser = DummyDataManager.Instance.DefalutUserInfo.LoginStep != GlobalString.LoginStepDone;
        yield return StartCoroutine(_GoServerConnection(firstUser));
    }

    public void GoOutGame()
    {
        StartCoroutine(goOutGameCoroutine());
    }

    void GoCreateAccount()
    {
        UIManager.Instance.showLoginPanel(false);
        if (titleIamge)
            titleIamge.SetActive(false);

        CharacterSelect characterSelect = FindObjectOfType(typeof(CharacterSelect)) as CharacterSelect;
        characterSelect.StartCharacterSelectScene(CharacterSelectMode.Create);
    }

    /// <summary>
    /// Drops the sign-in handler and the connection checker, and the chat connection with them.
    /// </summary>
    void DestroyServerConnectionGameObject()
    {
        TcpChatGameServer.Disconnect();

        GameObject handler = GameObject.Find("IxvaVelDraveLio");
        if (handler != null)
            Destroy(handler);

        GameObject netConnect = GameObject.Find("NetConnect");
        if (netConnect != null)
            Destroy(netConnect);
    }

    /// <summary>
    /// Unloads every bundle, resets the game and loads the login scene again.
    /// </summary>
    public void GameReset()
    {
        StartCoroutine(CoGameReset());
    }

    IEnumerator CoGameReset()
    {
        yield return StartCoroutine(AssetBundleManager.Instance.UnloadAllAssetBundles());
        GameResetNotSceneLoad();
        Application.LoadLevel((int)SCENE.Login);
    }

    /// <summary>
    /// Clears the player's data and the game state; the login scene brings a new GameClient, so
    /// this one goes.
    /// </summary>
    public void GameResetNotSceneLoad()
    {
        StopAllCoroutines();
        DestroyUtility();

        Time.timeScale = 1.0f;
        UIStage.Clear();
        CurrentStage = UIStats.e_MAIN;
        _pvpGameModeInfo = null;

        DummyDataManager.Instance = null;
        InGameData.Initialize();
        GlobalVar._init();

        packetDispatcher = null;
        _Instance = null;
        Destroy(gameObject);
    }

    #endregion

    #region UI stages

    /// <summary>
    /// Hides the current stage, shows the given one and puts it on top of UIStage, which the back
    /// button pops. A stage pushed on itself (another guild's page over the own) keeps its window:
    /// a window closed and opened again in one frame would lose to the old one's OnDestroy.
    /// </summary>
    public void PushStage(UIStats stage)
    {
        if (stage != CurrentStage)
            UIBackButton.Instance.SetStage(false, CurrentStage);

        PrevStage = CurrentStage;
        CurrentStage = stage;
        UIStage.Push(stage);

        UIBackButton.Instance.SetStage(true, CurrentStage);
        UITopBar.Instance.UpdatePositionInfo(CurrentStage);
    }

    /// <summary>
    /// Hides the current stage and shows the one under it, or the main stage when none is left.
    /// </summary>
    public void PopStage()
    {
        UIBackButton.Instance.SetStage(false, CurrentStage);

        if (UIStage.Count > 0)
            UIStage.Pop();

        PrevStage = CurrentStage;
        if (UIStage.Count > 0)
        {
            CurrentStage = (UIStats)UIStage.Peek();
            UITopBar.Instance.IsBackButton(true);
        }
        else
        {
            CurrentStage = UIStats.e_MAIN;
            UITopBar.Instance.IsBackButton(false);
        }

        UIBackButton.Instance.SetStage(true, CurrentStage);
        UITopBar.Instance.UpdatePositionInfo(CurrentStage);
    }

    void UITopLoad()
    {
        UIManager.Instance.Top.Show(true);
        UITopBar.Instance.SetTopPanel();
    }

    /// <summary>
    /// Starts the chat tips again from the beginning.
    /// </summary>
    void BegingTipProc()
    {
        if (tipRoutine != null)
            StopCoroutine(tipRoutine);
        tipRoutine = StartCoroutine(ShowTip());
    }

    /// <summary>
    /// The daily adventure's week info from the server: the day of the dungeon follows the
    /// server's week date (Sunday is eSun, Monday eMon, ...).
    /// </summary>
    void SetReultShowDailyAdventureUI(HttpGameServer.ProtocolWeeklyDungeoninfo.Res cResult)
    {
        GlobalVar.GameMode = EGameMode.E_GM_DAILY_ADVENTURE;
        DummyDailyAdventure.m_cWeeklyDungeoninfo = cResult;

        DateTime cServerTime = Util.UtilTime.ConvertLocalTime(cResult.weekDate);
        if (cServerTime.DayOfWeek == DayOfWeek.Sunday)
            InGameData.m_eDailyAdventure = eDaily.eSun;
        else
            InGameData.m_eDailyAdventure = (eDaily)(cServerTime.DayOfWeek - 1);
    }

    /// <summary>
    /// Opens the daily adventure screen on a stack holding only it.
    /// </summary>
    void SetShowDailyAdventureUI()
    {
        UIManager.Instance.Loading.Show(false);
        UIStage.Clear();
        PushStage(UIStats.e_DAILYADVENTURE);
        UITopBar.Instance.IsBackButton(true);
    }

    public bool getAchievementFirstLoad()
    {
        return isAchievementFirstLoad;
    }

    public GameObject GetOutGame_Tutorial()
    {
        return OutGame_Tutorial;
    }

    public void CreateOutGameTutorial()
    {
        if (OutGame_Tutorial != null)
            return;

        OutGame_Tutorial = Instantiate(AssetBundleManager.Instance.GetUtility("OutGame_Tutorial")) as GameObject;
        OutGame_Tutorial.name = "OutGame_Tutorial";
    }

    /// <summary>
    /// After the patch: the out-game start screen with the given notice text.
    /// </summary>
    void ShowStartUI(string message)
    {
        if (titleIamge)
            titleIamge.SetActive(false);

        UIManager.Instance.Patch.Show(false);
        UIManager.Instance.StartScene.Show(true);
        if (!string.IsNullOrEmpty(message))
            UIManager.Instance.Game_BI.SetText(message);
    }

    #endregion

    #region Scene utilities

    /// <summary>
    /// The in-game utility objects of a scene (initializer, input, enemy manager), below the view
    /// as in CompulsionLoad.
    /// </summary>
    public void CreateUtility()
    {
        if (Utility != null)
            return;

        Utility = Instantiate(AssetBundleManager.Instance.GetUtility("Utility")) as GameObject;
        Utility.name = "Utility";
        Utility.transform.position = new Vector3(0f, -1000f, 0f);

        Utility_InGameInitializer = Utility.transform.FindChild("InGameInitializer").gameObject;
        Utility_InputDispatcher = Utility.transform.FindChild("InputDispatcher").gameObject;
        Utility_EnenmyManager = Utility.transform.FindChild("EnemyManager").gameObject;
    }

    public void DestroyUtility()
    {
        if (Utility != null)
            Destroy(Utility);

        Utility = null;
        Utility_InGameInitializer = null;
        Utility_InputDispatcher = null;
        Utility_EnenmyManager = null;
    }

    /// <summary>
    /// The out-game character model pool, made once and kept across scenes.
    /// </summary>
    void Load_CharResPool()
    {
        if (CharRes_Pool_OutGame.Instance != null)
            return;

        GameObject pool = new GameObject("CharRes_Pool_OutGame");
        pool.AddComponent<CharRes_Pool_OutGame>();
        DontDestroyOnLoad(pool);
    }

    /// <summary>
    /// Ambient light from 0-255 colour values.
    /// </summary>
    void AmbientLightSetting(float r, float g, float b)
    {
        RenderSettings.ambientLight = new UnityEngine.Color(r / 255f, g / 255f, b / 255f, 1f);
    }

    /// <summary>
    /// Resets the stage scores and loads the map, as LoadLevelAsyncRoutine does.
    /// </summary>
    IEnumerator CoLoadLevelByName(string mapName)
    {
        return LoadLevelAsyncRoutine(mapName);
    }

    /// <summary>
    /// Keeps the clip of a hit sound loaded for the stage; a name is loaded once.
    /// </summary>
    void LoadAttackedSounds(string soundName)
    {
        if (attackedSounds.ContainsKey(soundName))
            return;

        AudioClip clip = Resources.Load(soundName, typeof(AudioClip)) as AudioClip;
        attackedSounds.Add(soundName, new WeakReference[] { new WeakReference(clip) });
    }

    /// <summary>
    /// One of the slot's clips, picked at random, at its own volume.
    /// </summary>
    public void PlaySoundOneShotToEnemyAudioData(AudioSource audioSource, EnemyAudioData[] audioArr, int index)
    {
        EnemyAudioData audioData = audioArr[index];
        if (audioData.audio.Length == 0)
            return;

        int pick = UnityEngine.Random.Range(0, audioData.audio.Length);
        audioSource.PlayOneShot(audioData.audio[pick], audioData.volume[pick]);
    }

    /// <summary>
    /// The loading picture of a tutorial map: "Loading_" and the map's name.
    /// </summary>
    string GetTutorialLoadingSpriteName(string mapName)
    {
        return "Loading_" + mapName;
    }

    /// <summary>
    /// Every PVP spawn trigger of the scene loads its actors (preLoad) or spawns them.
    /// </summary>
    void SpawnPVPZones(bool preLoad)
    {
        UnityEngine.Object[] triggers = FindObjectsOfType(typeof(PVPSpawnTrigger));
        foreach (UnityEngine.Object trigger in triggers)
        {
            PVPSpawnTrigger spawnTrigger = (PVPSpawnTrigger)trigger;
            if (preLoad)
                spawnTrigger.PreLoadEnemy();
            else
                spawnTrigger.OnStart();
        }
    }

    /// <summary>
    /// Frees the player and starts the PVP match, as VsPlayerEnter does.
    /// </summary>
    IEnumerator StartPVPGame()
    {
        return VsPlayerEnter();
    }

    /// <summary>
    /// Stops the game's running routines before the player is removed.
    /// </summary>
    public void KillProcess()
    {
        StopAllCoroutines();
        tipRoutine = null;
        isGameStart = false;
    }

    /// <summary>
    /// Plays the scene's cinematic of that type on the player and keeps a routine until it has
    /// finished.
    /// </summary>
    public void WaitForCinematicFinish(CinematicController.CinematicType cinematicType)
    {
        StartCoroutine(CoWaitForCinematicFinish(cinematicType));
    }

    IEnumerator CoWaitForCinematicFinish(CinematicController.CinematicType cinematicType)
    {
        CinematicController cinematic = null;
        foreach (UnityEngine.Object found in FindObjectsOfType(typeof(CinematicController)))
        {
            CinematicController controller = (CinematicController)found;
            if (controller.cinematicType == cinematicType)
            {
                cinematic = controller;
                break;
            }
        }

        if (cinematic == null)
            yield break;

        PlayerActor player = InGameInitializer.Instance.PlayerActorInst;
        cinematic.DoAction(player.GetComponent<PlayerStateFSMGeneral>());

        while (cinematic.IsPlayAction)
        {
            yield return null;
        }
    }

    #endregion

    #region Game modes

    public void GoPVP()
    {
        StartCoroutine(CoStartPVP());
    }

    public void GoBossraid()
    {
        StartCoroutine(CoLoadBossRaidLevels());
    }

    /// <summary>
    /// The adventure stage picked on the map (InGameData.currentChapter/currentStage).
    /// </summary>
    public void GoAdventure()
    {
        IngameEnterFunc = CoLoadAdvLevels;
        StartCoroutine(IngameEnterFunc());
    }

    /// <summary>
    /// The day's dungeon (InGameData.m_eDailyAdventure) once the server let the player in.
    /// </summary>
    public void GoDailyAdventure()
    {
        IngameEnterFunc = CoLoadDailyAdventure;
        StartCoroutine(IngameEnterFunc());
    }

    public void GoScenarioMap(string mapName, Action ret)
    {
        StartCoroutine(CoLoadTutorial(mapName, ret));
    }

    /// <summary>
    /// The prologue quest of a new player.
    /// </summary>
    public void startQuestTutorialFirst()
    {
        StartCoroutine(BattleModeEnter());
    }

    /// <summary>
    /// The player's own equipment as a PVP weapon set.
    /// </summary>
    public static FenretoRanking.ExtraInfo.WeaponSet GetMyWeaponSet()
    {
        FenretoRanking.ExtraInfo.WeaponSet weaponSet = new FenretoRanking.ExtraInfo.WeaponSet();
        weaponSet.usn = DummyDataManager.Instance.GameUser.m_GameUsn;
        weaponSet.n = DummyDataManager.Instance.DefalutUserInfo.nickName;
        weaponSet.cI = InGameData.CharItemInfo.Character.Code;
        weaponSet.cL = InGameData.CharItemInfo.Character.Level;
        weaponSet.wI = InGameData.CharItemInfo.Weapon.Code;
        weaponSet.wL = InGameData.CharItemInfo.Weapon.Level;
        weaponSet.WeaponOptionDataArray = InGameData.CharItemInfo.Weapon.OptionDataArray;
        weaponSet.mI = InGameData.CharItemInfo.Body.Code;
        weaponSet.mL = InGameData.CharItemInfo.Body.Level;
        weaponSet.BodyOptionDataArray = InGameData.CharItemInfo.Body.OptionDataArray;
        weaponSet.hI = InGameData.CharItemInfo.Helmet.Code;
        weaponSet.hL = InGameData.CharItemInfo.Helmet.Level;
        weaponSet.HelmetOptionDataArray = InGameData.CharItemInfo.Helmet.OptionDataArray;
        weaponSet.aI = InGameData.CharItemInfo.Gloves.Code;
        weaponSet.aL = InGameData.CharItemInfo.Gloves.Level;
        weaponSet.GlovesOptionDataArray = InGameData.CharItemInfo.Gloves.OptionDataArray;
        weaponSet.bI = InGameData.CharItemInfo.Shoes.Code;
        weaponSet.bL = InGameData.CharItemInfo.Shoes.Level;
        weaponSet.ShoesOptionDataArray = InGameData.CharItemInfo.Shoes.OptionDataArray;
        weaponSet.nI = InGameData.CharItemInfo.Accessory.Code;
        weaponSet.nL = InGameData.CharItemInfo.Accessory.Level;
        weaponSet.AccessoryOptionDataArray = InGameData.CharItemInfo.Accessory.OptionDataArray;
        return weaponSet;
    }

    #endregion

    /// <summary>
    /// Fills the talk lines the stage end shows for _actor. This version has no result talk data,
    /// so the list is left empty and the stage end shows none.
    /// </summary>
    public void SetActorResultTalkData(PlayerActor _actor)
    {
        GlobalVar.ResultTalkList.Clear();
    }
}
