/*
 * Builds and drives the adventure map screen: it loads a chapter map prefab under a root object,
 * places the player's equipped character model on it, registers the map's stage objects and fills
 * the achievement and star-mission panels. Start calls LoadInitializer, which copies
 * _userSelectChapter into currentChapter, resolves the named child objects in InitWoardMap, and
 * then loads either a chapter or, in boss raid mode, the boss prefab. Chapter changes from the
 * arrow handlers first run OnPreDestory, which destroys the current map and hands the model back
 * to the character pool when one exists, then update the index and call LoadChapter. Friend
 * popups, mission lists and model visibility share the static InGameData, GlobalVar and GameClient
 * state with other screens. Visibility uses bit flags that either change the Camera3D culling mask
 * or switch child roots on and off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public partial class UIAdventure : MonoBehaviour
{
    /// <summary>
    /// Bit flags that Show_Model and Hide_Model combine with | and test with &amp;. Each value is a
    /// distinct power of two, so any mix fits in one int; for example map enemy plus map player is
    /// 0x0001 | 0x0002 = 3.
    /// </summary>
    public enum MODEL_VISIBLE
    {
        e_MAP_ENEMY     = 0x0001,
        e_MAP_PLAYER    = 0x0002,
        e_INFO_ENEMY    = 0x0004
    };
    private static string Navi;
    private static string ForeGround;
    private static int AdventureTutirialCode = 0;
    private static int LukeCode = 0;
    private static int LyelCode = 0;
    private static int BangoCode = 0;
    private static int adventureStarAchievementCode = 0;
    
    private GameObject chapterRoot;            // Reference to the root object
    private GameObject localMapInfo;
    private GameObject OutGame_PvP;

    private bool _showStageLevel = false;
    /// <summary>
    /// OnSelectGameMode sets this to 3 for the 3vs3 button and to 1 for the 1vs1 button, just
    /// before DungeonEnter.
    /// </summary>
    private int nPVPNumber = 0;

    #region.Select_Edtion------------------SET 최 초

    /// <summary>
    /// InitWoardMap fills this from the direct child "Local_Map_Information". It is public so that
    /// onReadyPopup can reach it through the Adventure panel's own UIAdventure component.
    /// </summary>
    [HideInInspector]
    public LocalMapInfo _localMapInfo;

    #endregion
    #region 맵선택
    private GameObject LocalMapCharacterImage   = null;     // 캐릭터 이미지
    /// <summary>
    /// Only IsCompletedChapter writes this. It is reset to false on each call and set to true only
    /// when the checked chapter lies strictly before the progressing chapter.
    /// </summary>
    private bool bCompleted = false;                        // 클리어가 끝난상태
    private int FirstTutorialIdx = 0;
    private int _currentStage = 0;                          // 현재 스테이지
    private GameObject CharacterRoot            = null;     // 캐릭터 에니메이션에 쓰이는 Root
    private GameObject chapter_Left_Arrow = null;
    private GameObject chapter_Right_Arrow = null;
    /// <summary>
    /// Holds the stage objects of the loaded map, keyed by the number at the end of their names.
    /// SortedList keeps them in ascending stage order. AddStageList clears and rebuilds it on every
    /// chapter load, and a repeated number makes Add throw ArgumentException.
    /// </summary>
    SortedList<int, GameObject> goListStage = new SortedList<int, GameObject>();
    #endregion


    #region INGAME_CHARACTER
    private int m_CharacterCode = -1;
    /// <summary>
    /// The character model currently parented under CharacterRoot. SetCreateCharater sets it, and
    /// OnPreDestory sets it back to null once the model has been pushed to the pool. PlayAnim and
    /// StopAnim do nothing while it is null.
    /// </summary>
    private GameObject m_CurrentModel = null;
    #endregion
    #region mission_list
    /// <summary>
    /// Split point in achievementDataList for the act view. Rows before it are entries still in
    /// progress. Rows from it onward are entries whose proceed state is Receipt, which ShowMission
    /// moves to the end.
    /// </summary>
    private int actClearReceiptIndex = default(int);
    /// <summary>
    /// Split point in achievementDataList for the star view. Rows from this index onward are
    /// entries whose data step is lower than the proceed step. SetStarMissionData uses it to choose
    /// the frame for each row.
    /// </summary>
    private int adventureStarReceiptIndex = default(int);
    private AchievementRefer currentAchievementRefer = null;
    /// <summary>
    /// The achievement callback in SetupAdventureAchievement resets this to -1 on every chapter
    /// load.
    /// </summary>
    private int currentActClearAchievementReferCode = -1;
    private GameObject adventureStarReward = null;
    private GameObject mission_List_Prefab;
    private GameObject mission_List;
    private UIGrid mission_List_Grid;
    /// <summary>
    /// Backing rows for the draggable mission list. The row callbacks SetActMissionData and
    /// SetStarMissionData read it by index, so it has to be filled before the panel is initialised
    /// and left unchanged while the list is shown.
    /// </summary>
    private List<AchievementData> achievementDataList = new List<AchievementData>();

    #endregion
    #region #stagelevel
    private GameObject StageLevel;
    #endregion

    private GameObject FriendButton;

    #region Friends
    private GameObject FriendsButton;
    private GameObject FriendsPanel;
    /// <summary>
    /// Indexed by stage number minus one, so stage 1 reads element 0.
    /// </summary>
    private Dictionary<long, CFriendInfo>[] friendsList;
    private AdventureFriendList adventureFriendList;
    #endregion
    //드레그 이동
    private Vector3 startClickPosition = Vector3.zero;
    /// <summary>
    /// Vector3.zero stands for "not recorded". ChapterMoveUsingDrag sets both positions back to
    /// zero after it evaluates a drag.
    /// </summary>
    private Vector3 endClickPosition = Vector3.zero;
    /// <summary>
    /// Loads the initializer.
    /// </summary>
    private void Start()
    {
        // LoadInitializer must run first, because it resolves FriendsPanel and loads the chapter.
        // The models are then shown only when the friends panel is closed; a popup reopened by
        // CheckShowFriendPopup keeps them hidden.
        LoadInitializer();
        SetBossAndCharacterActive(!FriendsPanel.activeSelf);
    }
    private void Update()
    {
    }

    /// <summary>
    /// Resolves named descendants into fields once. LoadChapter, the navigation arrows, the popups
    /// and the mission list all use these fields, so both LoadInitializer and SetTutorialStage call
    /// this before any chapter load.
    /// </summary>
    private void InitWoardMap()
    {
        chapterRoot = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "AdventureChapterRoot");
        localMapInfo = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "Local_Map_Information");
        CharacterRoot = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "CharacterRoot");
        chapter_Left_Arrow = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "chapter_Left_Arrow");
        chapter_Right_Arrow = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "chapter_Right_Arrow");

        FriendButton = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "FriendButton");
        FriendsButton = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "FriendsButton");
        FriendsPanel = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "FriendsPanel");
        adventureFriendList = FriendsPanel.GetComponent<AdventureFriendList>();

        adventureStarReward = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "adventureStarReward");

        mission_List = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "mission_List");
        mission_List_Grid = Util.ObjectFunc.GetComponentInGameObject<UIGrid>(this.gameObject, "mission_List_Grid");
        mission_List_Prefab = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "mission_Prefab");

        StageLevel = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "StageLevel");

        // Unlike the helper calls above, transform.Find looks only at direct children (or a slash
        // path), so Local_Map_Information must be an immediate child of this object.
        _localMapInfo = transform.Find("Local_Map_Information").GetComponent<LocalMapInfo>();
    }

    /// <summary>
    /// Dispatches on whether the clicked button's name contains a key, and the order of the tests
    /// matters. "btn_Bossraid" is checked before "btn_Boss", so a name containing "btn_Bossraid"
    /// stops at its empty branch and never reaches the boss raid branch.
    /// </summary>
    public void OnSelectGameMode(MessageArg _arg)
    {
        if (_arg.gameObject.name.Contains("btn_Story_Mode"))
        {
            GlobalVar.GameMode = EGameMode.E_GM_STORY;
            DungeonEnter();
            // Story mode saves through DungeonEnter first, then loads the map for
            // InGameData.currentChapter through the max-chapter check.
            CurrentLocalMapidx(InGameData.currentChapter);
        }
        else if (_arg.gameObject.name.Contains("btn_Arcade"))
        {
            GlobalVar.GameMode = EGameMode.E_GM_ARCADE;
        }
        else if (_arg.gameObject.name.Contains("btn_Bossraid"))
        {
        }
        else if (_arg.gameObject.name.Contains("btn_3vs3"))
        {
            GlobalVar.GameMode = EGameMode.E_GM_PVP_3vs3;
            nPVPNumber = 3;
            DungeonEnter();
        }
        else if (_arg.gameObject.name.Contains("btn_1vs1"))
        {
            GlobalVar.GameMode = EGameMode.E_GM_PVP_1vs1;
            nPVPNumber = 1;
            DungeonEnter();
        }
        else if (_arg.gameObject.name.Contains("btn_Boss"))
        {
            GlobalVar.GameMode = EGameMode.E_GM_BOSSRAID;
            DungeonEnter();
        }
    }

    public void DungeonEnter()
    {
        // Walks a fixed object path from a scene root. If any link is missing, GameObject.Find or
        // FindChild returns null and the next member access throws before the mode checks run.
        GameObject startpoint = UnityEngine.GameObject.Find("Middle_World_ChoiceGame(UI)/Anchor_5_Tc/CharacterContentRoot/CharacterLayer/SelectedCharacter").transform.FindChild("gae_eat_Root").FindChild("Bip001").FindChild("Bip001 Pelvis").FindChild("Start_Position").gameObject;
        // Only arcade and story modes act here: arcade loads the "ingame" scene and story saves
        // the in-game data. The other modes return without further work.
        if (GlobalVar.GameMode == EGameMode.E_GM_ARCADE)
        {
            Application.LoadLevel("ingame");
        }
        else if (GlobalVar.GameMode == EGameMode.E_GM_STORY)
        {
            InGameSave.Save();
        }
    }

    /// <summary>
    /// Places the boss chapter prefab under chapterRoot with zero local position and unit scale so
    /// it lines up with the chapter root. It also turns on the top bar back button.
    /// </summary>
    public void ShowBossRade()
    {
        GameObject ui_Boss_Prefab = Instantiate(UIManager.Instance.Adventure_Chapter_Boss.Load()) as GameObject;
        ui_Boss_Prefab.transform.parent = chapterRoot.transform;
        ui_Boss_Prefab.transform.localPosition = Vector3.zero;
        ui_Boss_Prefab.transform.localScale = Vector3.one;
        UITopBar.Instance.IsBackButton(true);
    }

    /// <summary>
    /// UIManager invokes the method by its name string, so this string must match ShowBossRaidUI
    /// exactly.
    /// </summary>
    private void OnClickBossRaid()
    {
        UIManager.Instance.StartIndicatorAndExecMethod(this, "ShowBossRaidUI");
    }

    /// <summary>
    /// Sets boss raid mode before pushing the ranking stage, so the ranking screen sees the boss
    /// raid mode.
    /// </summary>
    private void ShowBossRaidUI()
    {
        GlobalVar.GameMode = EGameMode.E_GM_BOSSRAID;
        GameClient.Instance.PushStage(UIStats.e_RANKING);
        UITopBar.Instance.IsBackButton(true);
    }

    /// <summary>
    /// An index at or past InGameData.MaxChapter is clamped to the last chapter only when
    /// UserLimitLevel is 2 or more; that case also forces the progressing and selected stage to
    /// MaxStageLevelHard. Otherwise the index passes through unchanged, and GetAdventureChapter
    /// returns null for anything past 14, so LoadChapter then loads nothing.
    /// </summary>
    private void CurrentLocalMapidx(int selectMapIndex)
    {
        // max map 검사
        if(selectMapIndex >= InGameData.MaxChapter)
        {
            if (DummyDataManager.Instance.GameUser.UserLimitLevel >= 2)
            {
                selectMapIndex = InGameData.MaxChapter - 1;
                DummyDataManager.Instance.GameUser.m_nProgressingStage = InGameData.MaxStageLevelHard;
                InGameData._userSelectStage = InGameData.MaxStageLevelHard;

            }
        }
        LoadChapter(selectMapIndex);
    }

    /// <summary>
    /// Maps chapter indexes 0 to 14 onto the fifteen chapter panels. Any other index, negative ones
    /// included, returns null.
    /// </summary>
    private UIManager.Panel GetAdventureChapter(int chapterIndex)
    {
        switch (chapterIndex)
        {
            case 0: return UIManager.Instance.Adventure_Chapter_01;
            case 1: return UIManager.Instance.Adventure_Chapter_02;
            case 2: return UIManager.Instance.Adventure_Chapter_03;
            case 3: return UIManager.Instance.Adventure_Chapter_04;
            case 4: return UIManager.Instance.Adventure_Chapter_05;
            case 5: return UIManager.Instance.Adventure_Chapter_06;
            case 6: return UIManager.Instance.Adventure_Chapter_07;
            case 7: return UIManager.Instance.Adventure_Chapter_08;
            case 8: return UIManager.Instance.Adventure_Chapter_09;
            case 9: return UIManager.Instance.Adventure_Chapter_10;
            case 10: return UIManager.Instance.Adventure_Chapter_11;
            case 11: return UIManager.Instance.Adventure_Chapter_12;
            case 12: return UIManager.Instance.Adventure_Chapter_13;
            case 13: return UIManager.Instance.Adventure_Chapter_14;
            case 14: return UIManager.Instance.Adventure_Chapter_15;
            default: return null;
        }
    }
    /// <summary>
    /// Builds one chapter. It instantiates the map under chapterRoot, requests the character model
    /// (possibly asynchronously), registers the stages, reads the achievements, then refreshes the
    /// arrows and the difficulty label.
    /// </summary>
    private void LoadChapter(int chapterIndex)
    {
        UIManager.Panel adventureChapter = GetAdventureChapter(chapterIndex);
        // When the index has no panel, nothing is instantiated, and the navigation and label keep
        // their previous state.
        if (adventureChapter == null) return;

        GameObject map = Instantiate(adventureChapter.Load()) as GameObject;
        map.transform.parent = chapterRoot.transform;
        map.transform.localPosition = Vector3.zero;
        map.transform.localScale = Vector3.one;
        // The model always follows the equipped character in InGameData.CharItemInfo, whatever
        // chapter is loaded.
        CreateModel(InGameData.CharItemInfo.Character.Code);

        // The arrow handlers call UpdateProgressChapterStage before this, so on their path this
        // compares equal and passes true.
        bool isCurrentChapter = chapterIndex == InGameData.currentChapter;
        AddStageList(map, isCurrentChapter);

        // The map may have no AchievementRefer. The null is passed on, and the achievement
        // callback then skips the star panel.
        AchievementRefer achievementRefer = map.GetComponent<AchievementRefer>(); 
        SetupAdventureAchievement(achievementRefer);
        UpdateNavigation();
        SetStageLevelText(chapterIndex);
    }

    /// <summary>
    /// Removes everything under chapterRoot, which covers both chapter maps and the boss prefab.
    /// </summary>
    private void UnloadCurrentStates()
    {
        Util.ObjectFunc.DeactiveAndDestroyAllChild(chapterRoot);
    }

    // 스테이지 표시 시 무브시킴
    private void StageListMove(GameObject _MapObj, Vector3 _ObjPos)
    {
        // Picks one of two fixed panel placements from the zero-based selected stage. Stages 1 to
        // 5 (index 0 to 4) put the panel at x 272 with clip x -13; index 5 and above put it at x
        // 131 with clip x 126. Clip y, z and w are kept. For example, _userSelectStage 6 gives 7,
        // which is at least 6, so the panel goes to x 131.
        UIScrollView stageScrollView = _MapObj.GetComponent<UIScrollView>();
        UIPanel stagePanel = _MapObj.GetComponent<UIPanel>();

        if (InGameData._userSelectStage + 1 <= 5)
        {
            stagePanel.transform.localPosition = new Vector3(272f, stagePanel.transform.localPosition.y, 0f);
            stagePanel.clipRange = new Vector4(-13f, stagePanel.clipRange.y, stagePanel.clipRange.z, stagePanel.clipRange.w);
        }
        else if (InGameData._userSelectStage + 1 >= 6)
        {
            stagePanel.transform.localPosition = new Vector3(131f, stagePanel.transform.localPosition.y, 0f);
            stagePanel.clipRange = new Vector4(126f, stagePanel.clipRange.y, stagePanel.clipRange.z, stagePanel.clipRange.w);
        }
        else
        {
            Vector3 nMove = new Vector3(-_ObjPos.x - stagePanel.transform.localPosition.x + 272f, 0, 0);
            stageScrollView.MoveRelative(nMove);            
        }
    }
    /// <summary>
    /// 챕터 컴플릿 검사
    /// </summary>
    private bool IsCompletedChapter(int nClickChapter)
    {
        // Chapters up to and including the progressing chapter count as selectable. For example,
        // with progressing chapter 3: chapter 2 returns true with bCompleted true, chapter 3
        // returns true with bCompleted false, and chapter 4 returns false.
        bCompleted = false;
        int nCurrentChapter = DummyDataManager.Instance.GameUser.m_nProgressingChapter;
        if (nClickChapter < nCurrentChapter)
        {
            bCompleted = true;
            return true;
        }
        else if (nClickChapter == nCurrentChapter)
        {
            return true;
        }
        return false;
    }

    private void AddStageList(GameObject stage, bool attachCharacter = false)
    {
        // Cleared first so that stages from the previous map do not stay registered.
        goListStage.Clear();
        // GetComponentsInChildren without includeInactive returns only active objects plus the
        // root itself, so inactive stage objects are skipped.
        Transform[] childTransforms = stage.transform.GetComponentsInChildren<Transform>();
        foreach (Transform childTransform in childTransforms)
        {
            if (childTransform.name.Contains("Stage_"))
            {
                if (!childTransform.name.Contains("Stage_Boss"))
                {
                    // The key is the last underscore-separated segment, so "Stage_12" becomes 12.
                    // Boss stage names are excluded above, but any other "Stage_" name that ends
                    // in non-digits makes int.Parse throw FormatException.
                    string[] splitName = childTransform.name.Split('_');
                    int key = int.Parse(splitName[splitName.Length - 1]);
                    goListStage.Add(key, childTransform.gameObject);
                }
            }
        }
        SetupStages(attachCharacter);
    }
    /// <summary>
    /// Fills a fixed set of named children of targetUI from one achievement. The slider is Count
    /// divided by CheckCount in float: 3 of 12 gives 0.25. A CheckCount of 0 gives infinity, or NaN
    /// when Count is also 0, instead of an exception.
    /// </summary>
    private void RefreshAdventureAchievementUI(GameObject targetUI, AchievementPresent present)
    {
        UILabel contentLabel = targetUI.transform.FindChild("MissionContents").GetComponent<UILabel>();
        contentLabel.text = present.Name;

        UISlider slider = targetUI.transform.FindChild("Slider").GetComponent<UISlider>();
        slider.value = (float)present.Count / (float)present.CheckCount;

        UILabel sliderText = targetUI.transform.FindChild("Text").GetComponent<UILabel>();
        StringBuilder text = new StringBuilder();
        text.AppendFormat(StringTable.Get(StringTable.Key.StarCollect), present.Count, present.CheckCount);
        sliderText.text = text.ToString();

        // A Complete state shows Reward and Completed and hides Collect; every other state shows
        // only Collect.
        if(present.State == AchievementEnums.eProceedState.Complete)
        {
            targetUI.transform.FindChild("Reward").gameObject.SetActive(true);
            targetUI.transform.FindChild("Collect").gameObject.SetActive(false);
            targetUI.transform.FindChild("Completed").gameObject.SetActive(true);
        }
        else
        {
            targetUI.transform.FindChild("Reward").gameObject.SetActive(false);
            targetUI.transform.FindChild("Collect").gameObject.SetActive(true);
            targetUI.transform.FindChild("Completed").gameObject.SetActive(false);
        }

        AchievementReward reward = present.RewardInfo;
        targetUI.transform.FindChild("RewardIcon").GetComponent<UISprite>().spriteName = reward.ItemIcon;
        // The amount is inserted into the MultipleExpression format string from the string table.
        targetUI.transform.FindChild("AmountBackground").GetComponent<UILabel>().text = string.Format(StringTable.Get(StringTable.Key.MultipleExpression), reward.Amount);
    }

    /// <summary>
    /// Reopens the friends popup when the screen is rebuilt, using the chapter and stage that
    /// OnClick_FriendsBtn stored in InGameData. LoadInitializer calls this after LoadChapter, so
    /// the arrow hiding here overrides UpdateNavigation.
    /// </summary>
    private void CheckShowFriendPopup()
    {
        if (InGameData.isShowFriendPopup)
        {
            FriendsPanel.SetActive(true);
            chapter_Right_Arrow.SetActive(false);
            chapter_Left_Arrow.SetActive(false);
            SetBossAndCharacterActive(false);

            int chapter = InGameData.friendPopup_chapter;
            int stage = InGameData.friendPopup_stage;
            // The stage is one-based, so stage 1 reads friendsList[0].
            adventureFriendList.Reflash(friendsList[stage - 1], chapter, stage);
        }
    }

    /// <summary>
    /// Opens the friends list for the stage button that was clicked. It hides the arrows and models
    /// and records the previous and current UI stage so that back handling sees the popup. It also
    /// stores chapter and stage in InGameData so CheckShowFriendPopup can restore the popup later.
    /// </summary>
    public void OnClick_FriendsBtn(MessageArg _arg)
    {
        chapter_Right_Arrow.SetActive(false);
        chapter_Left_Arrow.SetActive(false);
        FriendsPanel.SetActive(true);

        // PrevStage is saved before CurrentStage is replaced, so the previous stage is not lost.
        GameClient.Instance.PrevStage = GameClient.Instance.CurrentStage;
        GameClient.Instance.CurrentStage = UIStats.e_ADVENTURE_FRIEND_INFO_POPUP;
        SetBossAndCharacterActive(false);
        // 스테이지
        string numText = _arg.gameObject.transform.parent.FindChild("Num").GetComponent<UILabel>().text;
        // The sibling "Num" label has the form chapter-stage: "3-7" gives chapter 3 and stage 7,
        // which reads friendsList[6]. Text that is not numeric makes int.Parse throw.
        string[] numSplit = numText.Split('-');
        int chapter = int.Parse(numSplit[0]);
        int stage = int.Parse(numSplit[numSplit.Length - 1]); ;

        adventureFriendList.Reflash(friendsList[stage - 1], chapter, stage);
        InGameData.isShowFriendPopup = true;
        InGameData.friendPopup_chapter = chapter;
        InGameData.friendPopup_stage = stage;
    }

    /// <summary>
    /// Undoes OnClick_FriendsBtn. It shows both arrows and the models, closes the list, and clears
    /// the flag so CheckShowFriendPopup will not reopen the popup.
    /// </summary>
    public void CloseFriendsPanel()
    {
        chapter_Right_Arrow.SetActive(true);
        chapter_Left_Arrow.SetActive(true);
        FriendsPanel.SetActive(false);

        // CurrentStage goes back to the top of the UIStage stack only while the popup stage is
        // still current and the stack is not empty.
        if(GameClient.Instance.CurrentStage == UIStats.e_ADVENTURE_FRIEND_INFO_POPUP)
        {
            if (GameClient.Instance.UIStage.Count > 0)
            {
                GameClient.Instance.CurrentStage = (UIStats)(int)GameClient.Instance.UIStage.Peek();
            }
        }
        SetBossAndCharacterActive(true);
        adventureFriendList.ClosePopup();
        InGameData.isShowFriendPopup = false;
    }
	#region 캐릭터 이동

    /// <summary>
    /// Moves CharacterRoot to the stage's world x and y, taking z from the direct child
    /// CharacterRoot, and turns it to a 300 degree yaw. Boss stages hide BossSprite and play
    /// AttackIdle instead of Idle. For example, a stage at (1.2, 0.4) with code 1000200 gives
    /// (1.15, 0.45, z).
    /// </summary>
    private void SetupCharacterPos(GameObject stage, bool bossStage = false)
    {
        Vector3 pos = new Vector3();
        float PosX = stage.transform.position.x;
        float PosY = stage.transform.position.y;
        float PosZ = base.gameObject.transform.FindChild("CharacterRoot").position.z;
        if (bossStage)
        {
            Transform BossSprite = stage.transform.FindChild("BossSprite");
            if (BossSprite != null) BossSprite.gameObject.SetActive(false);
            PlayAnim(PlayerBasicAnimationSetData.Type.AttackIdle);
        }
        else
        {
            PlayAnim(PlayerBasicAnimationSetData.Type.Idle);
        }

        // Each character code has its own small offset. Codes other than the two listed use a
        // +0.05 lift on y.
        if (InGameData.CharItemInfo.Character.Code == 1000100)
        {
            pos = new Vector3(PosX, PosY + 0.08f, PosZ);
        }
        else if (InGameData.CharItemInfo.Character.Code == 1000200)
        {
            pos = new Vector3(PosX - 0.05f, PosY + 0.05f, PosZ);

        }
        else
        {
            pos = new Vector3(PosX, PosY + 0.05f, base.gameObject.transform.FindChild("CharacterRoot").position.z);
        }
        CharacterRoot.transform.position = pos;
        CharacterRoot.transform.localRotation = Quaternion.Euler(new Vector3(0,300, 0));
    }

    /// <summary>
    /// Resets the local map info through the Adventure panel's own component, then branches on the
    /// sender. A null argument or a "btn_Boss" button requests a recommended friend list and pushes
    /// the next stage only in the request callback. Any other button records the map's position and
    /// pushes story mode at once.
    /// </summary>
    public void onReadyPopup(MessageArg _arg = null)
    {
        UIAdventure adventure = UIManager.Instance.Adventure.obj.GetComponent<UIAdventure>();
        adventure._localMapInfo.GetBack();

        // With no sender, the map's one-based stage is stored zero-based: nStage 3 sets
        // currentStage 2. Story mode is pushed after a friend request with party type 2 and at
        // most 20 entries.
        if (_arg == null)
        {
            GameObject localMap = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "Local_Map_Information");
            LocalMapInfo _mapInfo = localMap.GetComponent<LocalMapInfo>();
            InGameData.currentStage = _mapInfo.nStage - 1;


            string rankPageTag = FenretoRanking.GameCode_Init;
            string rankType = FenretoRanking.RankModePCI;

            GameClient.HelperManager.RequestRecommendFriendList(rankPageTag, rankType, 2, 20,
            () =>
            {
                GameClient.Instance.PushStage(UIStats.e_STORYMODE);
            });
        }
        else if (_arg.gameObject.name.Contains("btn_Boss"))
        {

            string rankPageTag = FenretoRanking.GameCode_Init;
            string rankType = FenretoRanking.RankModePCI;
            int partyType = 4;
            // 4 + 14 gives at most 18 entries for the boss party request.
            int maxCount = 4 + 14;

            GameClient.HelperManager.RequestRecommendFriendList(rankPageTag, rankType, partyType, maxCount,
            () =>
            {
                GameClient.Instance.PushStage(UIStats.e_BOSSRAIDMODE);
            });
        }
        else
        {
            // Stores the last entered chapter and stage zero-based. Show_Model compares
            // userLastEnterdChapter with currentChapter to decide whether the character is
            // visible.
            GameObject localMap = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "Local_Map_Information");
            LocalMapInfo _mapInfo = localMap.GetComponent<LocalMapInfo>();
            InGameData.userLastEnterdChapter = _mapInfo.nChapter - 1;
            InGameData.userLastEnterdStage = _mapInfo.nStage - 1;
            InGameData.currentStage = _mapInfo.nStage - 1;
            GameClient.Instance.PushStage(UIStats.e_STORYMODE);
        }
    }

    /// <summary>
    /// The trailing number of the button name is a zero-based index: a name ending in "_2" gives
    /// senderIndex 2 and currentStage 3. It then shows the difficulty popup at y -35 and passes the
    /// index to SetBossImg.
    /// </summary>
    private void OnSelectDifficulty(MessageArg _arg)
    {
        string[] sender = _arg.gameObject.name.Split('_');
        int senderIndex = int.Parse(sender[sender.Length - 1]);
        InGameData.currentStage = senderIndex + 1;
        UIManager.Instance.SelectDifficulty.Show(true);
        UIManager.Instance.SelectDifficulty.obj.transform.localPosition = new Vector3(0, -35, 0);
        UIManager.Instance.SelectDifficulty.obj.GetComponent<SelectDifficulty>().SetBossImg(senderIndex);
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Builds the screen the same way as the story path of LoadInitializer, but always opens
    /// chapter 0. It re-resolves the child references first.
    /// </summary>
    public void SetTutorialStage()
    {
        UpdateProgressChapterStage();
        InitWoardMap();
        CurrentLocalMapidx(0);
    }
    /// <summary>
    /// UI상태에 대한 초기 설정 함수
    /// </summary>
    private void LoadInitializer()
    {        
        // Starts a loading indicator with a 0.25 lifetime before the screen is built.
        IIndicator indicator = IndicatorManager.StartIndicatorLifeTime(0.25f, string.Empty, false, true);

        // currentChapter has to match the selection before loading, because LoadChapter compares
        // the two to decide whether the character attaches to the stages.
        UpdateProgressChapterStage();
        InitWoardMap();
        if (GlobalVar.GameMode == EGameMode.E_GM_STORY)
        {
            // During the tutorial, chapter 0 is forced and the friend popup is not restored.
            // Otherwise the saved chapter selection is loaded and a pending popup is reopened.
            if (GlobalVar.isTutorialPlaying)
            {
                CurrentLocalMapidx(0);
            }
            else
            {
                CurrentLocalMapidx(InGameData._userSelectChapter);
                CheckShowFriendPopup();
            }
        }
        else if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
        {
            // Boss raid mode skips chapter maps and puts the boss prefab under chapterRoot with an
            // identity local transform.
            GameObject ui_Boss_Prefab = Instantiate(UIManager.Instance.Adventure_Chapter_Boss.Load()) as GameObject;
            ui_Boss_Prefab.transform.parent = chapterRoot.transform;
            ui_Boss_Prefab.transform.localPosition = Vector3.zero;
            ui_Boss_Prefab.transform.localScale = Vector3.one;
            // The three boss buttons send their messages to the Adventure panel object, so its
            // components receive the clicks.
            ui_Boss_Prefab.transform.FindChild("btn_start").GetComponent<Raven_ButtonMessage>().target = UIManager.Instance.Adventure.obj;
            ui_Boss_Prefab.transform.FindChild("btn_ranking").GetComponent<Raven_ButtonMessage>().target = UIManager.Instance.Adventure.obj;
            ui_Boss_Prefab.transform.FindChild("btn_reward").GetComponent<Raven_ButtonMessage>().target = UIManager.Instance.Adventure.obj;

            // Chapter navigation does not apply to the boss screen, so both arrows are hidden.
            chapter_Left_Arrow.SetActive(false);
            chapter_Right_Arrow.SetActive(false);

            SetBossEventInfo();
        }
    }

    /// <summary>
    /// Copies the selected chapter into currentChapter. The arrow handlers call it after changing
    /// _userSelectChapter and before LoadChapter.
    /// </summary>
    private void UpdateProgressChapterStage()
    {
        InGameData.currentChapter = InGameData._userSelectChapter;
    }

    /// <summary>
    /// For each boss event with difficulty 4, finds the direct child "bossbox_" plus the zero-based
    /// stage and sets its effect and collider. An Open entry inside its start and end window turns
    /// the effect on and disables the collider; every other case turns the effect off and enables
    /// the collider. A null list means no change.
    /// </summary>
    public void SetBossEventInfo()
    {
        if (InGameData.BossEventInfoList == null)
            return;

        for (int i = 0; i < InGameData.BossEventInfoList.Count; i++)
        {
            if (InGameData.BossEventInfoList[i].difficulty == 4)
            {
                // openFlag is a string, so it is compared with the enum's integer value written as
                // text.
                if (InGameData.BossEventInfoList[i].openFlag == ((int)BossInfo.OpenFlag.Locked).ToString())
                {
                    string stageStr = (InGameData.BossEventInfoList[i].stage - 1).ToString();
                    // Stage 3 looks for "bossbox_2".
                    Transform boss_Transform = this.gameObject.transform.FindChild("bossbox_" + stageStr);

                    // A missing box returns from the whole method, so later entries in the list
                    // are not processed.
                    if (boss_Transform == null)
                        return;


                    DateTime dt_StartTime = Util.UtilTime.ConvertLocalTime(InGameData.BossEventInfoList[i].startTime);
                    DateTime dt_EndTime = Util.UtilTime.ConvertLocalTime(InGameData.BossEventInfoList[i].endTime);

                    if (DateTime.UtcNow >= dt_StartTime && DateTime.UtcNow <= dt_EndTime)
                    {
                        boss_Transform.FindChild("EffectRoot").gameObject.SetActive(false);
                        boss_Transform.GetComponent<BoxCollider>().enabled = true;
                    }
                    else
                    {
                        boss_Transform.FindChild("EffectRoot").gameObject.SetActive(false);
                        boss_Transform.GetComponent<BoxCollider>().enabled = true;
                    }
                }
                else if (InGameData.BossEventInfoList[i].openFlag == ((int)BossInfo.OpenFlag.Open).ToString())
                {
                    string stageStr = (InGameData.BossEventInfoList[i].stage - 1).ToString();
                    Transform boss_Transform = this.gameObject.transform.FindChild("bossbox_" + stageStr);

                    if (boss_Transform == null)
                        return;


                    DateTime dt_StartTime = Util.UtilTime.ConvertLocalTime(InGameData.BossEventInfoList[i].startTime);
                    DateTime dt_EndTime = Util.UtilTime.ConvertLocalTime(InGameData.BossEventInfoList[i].endTime);

                    if (DateTime.UtcNow >= dt_StartTime && DateTime.UtcNow <= dt_EndTime)
                    {
                        boss_Transform.FindChild("EffectRoot").gameObject.SetActive(true);
                        boss_Transform.GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        boss_Transform.FindChild("EffectRoot").gameObject.SetActive(false);
                        boss_Transform.GetComponent<BoxCollider>().enabled = true;
                    }
                }
            }
        }
    }
    // -------------------------------
    // @@ OnDestory
    // -------------------------------
    private void OnPreDestory()
    {
        // Tears down the current chapter and hands the model back to the character pool. The map
        // children are destroyed first. If the pool exists and a model is held, the collider and
        // rotation changes from SetCreateCharater are undone, the animation stops, and the model
        // is pushed with its current equipment codes.
        UnloadCurrentStates();

        if (null != CharRes_Pool_OutGame.Instance)
        {
            if (null != m_CurrentModel)
            {
                // SetCreateCharater turns the capsule collider off for display, so it is turned
                // back on before the model goes to the pool.
                m_CurrentModel.GetComponent<PlayerTotalSet>().Model.gameObject.GetComponent<CapsuleCollider>().enabled = true;
                m_CurrentModel.GetComponent<PlayerTotalSet>().Model.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
                StopAnim();

                long _nWeaponISN = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN;
                int nWeaponCode = -1;
                // The weapon code stays -1 unless the character has a weapon ISN greater than 0
                // that is also present in the weapon inventory.
                if (_nWeaponISN > 0)
                {
                    if (DummyDataManager.Instance.GameUser.GetWeaponInven.ContainsKey(_nWeaponISN))
                    {
                        nWeaponCode = DummyDataManager.Instance.GameUser.GetWeaponInven[_nWeaponISN].ItemCode;
                    }
                }

                CharResInfo_OutGame charResInfo = new CharResInfo_OutGame
                {
                    CharModel = m_CurrentModel,
                    Character_Code = InGameData.CharItemInfo.Character.Code,
                    Weapon_Code = nWeaponCode,
                    ArmorBody_Code = InGameData.CharItemInfo.Body.Code,
                    ArmorHelmet_Code = InGameData.CharItemInfo.Helmet.Code,
                    ArmorGloves_Code = InGameData.CharItemInfo.Gloves.Code,
                    ArmorShoes_Code = InGameData.CharItemInfo.Shoes.Code,
                };

                // Pooled entries are keyed by character code. The recorded equipment lets
                // CreateModel's Pull_CharRes match a later request.
                CharRes_Pool_OutGame.Instance.Push_CharRes(InGameData.CharItemInfo.Character.Code, charResInfo);

                // Dropping the reference keeps CreateModel from destroying the pooled object. If
                // no pool exists, the model stays referenced.
                m_CurrentModel = null;
            }
        }
    }

    #endregion

    #region Chapter Public Function Events
    /// <summary>
    /// Goes back one step. Nothing happens while a message box is shown. If "Middle_Left_Side" is
    /// active, the step is by stage, otherwise by chapter. For example, chapter 2 at stage 1 loads
    /// chapter 1 and jumps to its last stage, GetStageCount(1).
    /// </summary>
    public void ChapterLeftArrow()
    {
        if (MessageBox.isShow) return;
        bool isStageShowState = localMapInfo.transform.FindChild("Middle_Left_Side").gameObject.activeSelf;

        if (isStageShowState)
        {
            // currentStage is one-based here: stage 1 is the first stage, and going below it
            // crosses into the previous chapter.
            if (InGameData.currentStage > 1)
            {
                InGameData.currentStage -= 1;
                // SendMessage calls SetStageButtonEvent by name on the components of the local map
                // object, so the string has to match that method name.
                localMapInfo.SendMessage("SetStageButtonEvent");
            }
            else
            {
                if (InGameData.currentStage == 1)
                {
                    // Chapter 0 at stage 1 has nothing before it, so the call does nothing.
                    if (InGameData.currentChapter > 0)
                    {
                        OnPreDestory();
                        InGameData._userSelectChapter -= 1;
                        UpdateProgressChapterStage();
                        LoadChapter(InGameData._userSelectChapter);
                        InGameData.currentStage = GlobalVar.GetStageCount(InGameData._userSelectChapter);
                        localMapInfo.SendMessage("SetStageButtonEvent");
                    }
                }
            }
        }
        else
        {         
            if (InGameData._userSelectChapter == 0) return;
            OnPreDestory();
            InGameData._userSelectChapter -= 1;
            UpdateProgressChapterStage();
            LoadChapter(InGameData._userSelectChapter);
        }
    }

    /// <summary>
    /// Goes forward one step, by stage when "Middle_Left_Side" is active and by chapter otherwise.
    /// In a chapter the user has already passed, stages advance up to GetStageCount and then roll
    /// into the next chapter at stage 1. In the progressing chapter, the step is capped both by the
    /// stage count and by one past the progressing stage.
    /// </summary>
    public void ChapterRightArrow()
    {
        if (MessageBox.isShow) return;
        bool isStageShowState = localMapInfo.transform.FindChild("Middle_Left_Side").gameObject.activeSelf;

        if (isStageShowState)
        {
            if (InGameData.currentChapter < DummyDataManager.Instance.GameUser.m_nProgressingChapter)
            {
                if (InGameData.currentStage < GlobalVar.GetStageCount(InGameData._userSelectChapter))
                {
                    InGameData.currentStage += 1;
                    localMapInfo.SendMessage("SetStageButtonEvent");
                }
                else
                {
                    OnPreDestory();
                    InGameData._userSelectChapter += 1;
                    UpdateProgressChapterStage();
                    LoadChapter(InGameData._userSelectChapter);
                    InGameData.currentStage = 1;
                    localMapInfo.SendMessage("SetStageButtonEvent");
                }
            }
            else if (InGameData.currentChapter == DummyDataManager.Instance.GameUser.m_nProgressingChapter)
            {
                // With m_nProgressingStage 4, currentStage can reach at most 5, the next unplayed
                // stage, and never goes past the chapter's stage count. Stages are not rolled into
                // a further chapter here.
                if (InGameData.currentStage < DummyDataManager.Instance.GameUser.m_nProgressingStage + 1)
                {
                    if (InGameData.currentStage < GlobalVar.GetStageCount(InGameData._userSelectChapter))
                    {
                        InGameData.currentStage += 1;
                        localMapInfo.SendMessage("SetStageButtonEvent");
                    }
                }
            }
        }
        else
        {         
            // 14 is the highest chapter index in GetAdventureChapter.
            if (InGameData._userSelectChapter == 14) return;
            OnPreDestory();
            InGameData._userSelectChapter += 1;
            UpdateProgressChapterStage();
            LoadChapter(InGameData._userSelectChapter);
        }
    }

    /// <summary>
    /// Jumps back five chapters and clamps at 0: chapter 3 becomes -2 and then 0. At chapter 0 it
    /// returns before anything is torn down.
    /// </summary>
    public void LevelLeftArrow()
    {
        if (MessageBox.isShow) return;
        if (InGameData._userSelectChapter == 0)
            return;

        OnPreDestory();
        InGameData._userSelectChapter -= 5;
        if (InGameData._userSelectChapter <= 0)
        {
            InGameData._userSelectChapter = 0;
        }
        UpdateProgressChapterStage();
        LoadChapter(InGameData._userSelectChapter);
    }
    /// <summary>
    /// Jumps forward five chapters and clamps at 14: chapter 12 becomes 17 and then 14. At chapter
    /// 14 it returns before anything is torn down.
    /// </summary>
    public void LevelRightArrow()
    {
        if (MessageBox.isShow) return;
        if (InGameData._userSelectChapter == 14)
            return;

        OnPreDestory();
        InGameData._userSelectChapter += 5;

        if (InGameData._userSelectChapter >= 14)
        {
            InGameData._userSelectChapter = 14;
        }
        UpdateProgressChapterStage();

        LoadChapter(InGameData._userSelectChapter);
    }

    private void UpdateNavigation()
    {
        // The left arrow is hidden at chapter 0 and the right arrow at GlobalVar.MaxStageCount -
        // 1. Every other chapter shows both arrows.
        if (InGameData._userSelectChapter == 0)
        {
            chapter_Left_Arrow.SetActive(false);
            chapter_Right_Arrow.SetActive(true);
        }
        else if (InGameData._userSelectChapter == GlobalVar.MaxStageCount - 1)
        {
            chapter_Left_Arrow.SetActive(true);
            chapter_Right_Arrow.SetActive(false);
        }
        else
        {
            chapter_Left_Arrow.SetActive(true);
            chapter_Right_Arrow.SetActive(true);
        }
    }

    /// <summary>
    /// Tears down the current chapter and loads the user's progressing chapter directly, without
    /// stepping through the chapters in between.
    /// </summary>
    private void GoProcessingChapter()
    {
        OnPreDestory();
        InGameData._userSelectChapter = DummyDataManager.Instance.GameUser.m_nProgressingChapter;
        LoadChapter(InGameData._userSelectChapter);
    }

    #endregion

    #region Chapter Utility
    /// <summary>
    /// Turns a horizontal mouse drag into a chapter or stage step. The press and release positions
    /// are stored. Once both are nonzero, a horizontal distance of less than 200 pixels counts as a
    /// tap and is discarded. For example, a press at x 500 and a release at x 800 give -300, which
    /// calls ChapterLeftArrow.
    /// </summary>
    private void ChapterMoveUsingDrag()
    {
        //보스 레이드에선 사용할 수 없음
        if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            startClickPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            endClickPosition = Input.mousePosition;
        }

        // Zero means "not recorded", so a press exactly at the screen origin is never treated as
        // the start of a drag.
        if (startClickPosition != Vector3.zero & endClickPosition != Vector3.zero)
        {
            float distance = startClickPosition.x - endClickPosition.x;
            if (-200 < distance && distance < 200)
            {
                startClickPosition = endClickPosition = Vector3.zero;
                return;
            }

            // A negative distance means the pointer moved right, which steps back; a positive
            // distance steps forward.
            if (distance < 0)
            {
                ChapterLeftArrow();
            }
            else if (distance > 0)
            {
                ChapterRightArrow();
            }
            startClickPosition = endClickPosition = Vector3.zero;
        }
    }
    #endregion

    /// <summary>
    /// Leaves this screen by popping the top of the GameClient UI stage stack.
    /// </summary>
    public void GoToMainUI()
    {
        GameClient.Instance.PopStage();
    }

    #region INGAME_CHARACTER_MODEL
    /// <summary>
    /// Gets a display model for the character. The pool is tried first with a description of the
    /// current weapon and armor; a pooled model is reused and the method returns. Otherwise a model
    /// already held is kept when its name contains the prefab name, or else it is destroyed and the
    /// prefab is loaded asynchronously.
    /// </summary>
    private void CreateModel(int _Code)
    {
        CharacterData_TorraLor characterData = DataManager.Instance.GetCharacterData(_Code, 1);

        // Pool
        if (null != CharRes_Pool_OutGame.Instance)
        {
            long _nWeaponISN = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN;
            int nWeaponCode = -1;
            if (_nWeaponISN > 0)
            {
                if (DummyDataManager.Instance.GameUser.GetWeaponInven.ContainsKey(_nWeaponISN))
                {
                    nWeaponCode = DummyDataManager.Instance.GameUser.GetWeaponInven[_nWeaponISN].ItemCode;
                }
            }

            CharResInfo_OutGame inCharResInfo = new CharResInfo_OutGame
            {
                Character_Code = _Code,
                Weapon_Code = nWeaponCode,
                ArmorBody_Code = InGameData.CharItemInfo.Body.Code,
                ArmorHelmet_Code = InGameData.CharItemInfo.Helmet.Code,
                ArmorGloves_Code = InGameData.CharItemInfo.Gloves.Code,
                ArmorShoes_Code = InGameData.CharItemInfo.Shoes.Code,
            };

            // A hit needs both a returned entry and a model inside it. Anything else falls through
            // to the load path below.
            CharResInfo_OutGame charResInfo = CharRes_Pool_OutGame.Instance.Pull_CharRes(inCharResInfo);

            if (charResInfo != null)
            {
                if (null != charResInfo.CharModel)
                {
                    SetCreateCharater(charResInfo.CharModel, _Code, charResInfo);
                    return;
                }
            }
        }

        if (null != m_CurrentModel)
        {
            if (m_CurrentModel.name.Contains(characterData.ModelPrefName))
            {
                return;
            }
            DestroyObject(m_CurrentModel);
        }

        // The model is created in the load callback, so until that callback runs, code using
        // m_CurrentModel sees null.
        AssetBundleManager.Instance.GetCharacterAsync(characterData.ModelPrefName, _Code, (InLoadObject) =>
        {
            SetCreateCharater(InLoadObject, _Code, null);
        }
        );
    }

    /// <summary>
    /// Sets up a model for display. It takes the pooled instance or instantiates the loaded asset,
    /// then renames it, parents it under CharacterRoot, zeroes its position and scales it by 60. It
    /// makes sure a SpinWithMouse exists and hides the weapon, back, aura and dash slots. A pooled
    /// model gets its equipment reapplied; a new one gets animation sets and DressItem.
    /// </summary>
    private void SetCreateCharater(GameObject inOrginalObject, int _nCode, CharResInfo_OutGame charResInfo)
    {
        if (charResInfo != null)
        {
            if (null != charResInfo.CharModel)
            {
				m_CurrentModel = charResInfo.CharModel;
            }
            else
            {
				m_CurrentModel = Instantiate(inOrginalObject) as GameObject;
            }
        }
        else
        {	
		    m_CurrentModel = Instantiate(inOrginalObject) as GameObject;
        }

        m_CurrentModel.transform.name = "CharacterModel";
        // FindChild searches only direct children, so CharacterRoot must be an immediate child of
        // this object.
        m_CurrentModel.transform.parent = base.gameObject.transform.FindChild("CharacterRoot");
        m_CurrentModel.transform.localPosition = new Vector3(0, 0, 0);
        m_CurrentModel.transform.localRotation = new Quaternion(0, 180, 0, 0);
        m_CurrentModel.transform.localScale = new Vector3(60, 60, 60);
        SpinWithMouse spins = m_CurrentModel.GetComponent<PlayerTotalSet>().Model.gameObject.GetComponent<SpinWithMouse>();
        if (spins == null)
        {
            spins = m_CurrentModel.GetComponent<PlayerTotalSet>().Model.gameObject.AddComponent<SpinWithMouse>();
        }
        // The collider is turned off for display. OnPreDestory turns it back on before pooling.
        m_CurrentModel.GetComponent<PlayerTotalSet>().Model.gameObject.GetComponent<CapsuleCollider>().enabled = false;
        m_CurrentModel.transform.Find("WeaponSlot_Left").gameObject.SetActive(false);
        m_CurrentModel.transform.Find("WeaponSlot_Right").gameObject.SetActive(false);
        m_CurrentModel.transform.Find("BackWeapons").gameObject.SetActive(false);
        m_CurrentModel.transform.Find("Stigma_Back").gameObject.SetActive(false);
        m_CurrentModel.transform.Find("Aura_Back").gameObject.SetActive(false);
        m_CurrentModel.transform.Find("CashItem_Dash").gameObject.SetActive(false);
        m_CurrentModel.SetActive(true);

        if (charResInfo != null)
        {
            long _nWeaponISN = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN;
            int nWeaponCode = -1;
            if (_nWeaponISN > 0)
            {
                if (DummyDataManager.Instance.GameUser.GetWeaponInven.ContainsKey(_nWeaponISN))
                {
                    nWeaponCode = DummyDataManager.Instance.GameUser.GetWeaponInven[_nWeaponISN].ItemCode;
                }
            }

            charResInfo.Change_Weapon(nWeaponCode);

            charResInfo.Change_Armor(
                InGameData.CharItemInfo.Body.Code,
                InGameData.CharItemInfo.Helmet.Code,
                InGameData.CharItemInfo.Gloves.Code,
                InGameData.CharItemInfo.Shoes.Code
            );

            PlayAnim(PlayerBasicAnimationSetData.Type.Idle);
        }
        else
        {
            PlayerTotalSet tempPlayerTotalSet = m_CurrentModel.GetComponent<PlayerTotalSet>();
            if (tempPlayerTotalSet != null)
            {
                // The loop casts indexes 0 to 8 to eWeaponType, so SetDatas must hold at least
                // nine entries, one for each weapon type value.
                for (int i = 0; i < 9; ++i)
                {
                    tempPlayerTotalSet.SetDatas[i].Set_BasicAnimation((eCharacterCode)_nCode, EWeapon.ConvertWType_ToRootWT((eWeaponType)i));
                }
            }


            DressItem();
        }
    }

    /// <summary>
    /// Dresses a newly created model. The weapon is equipped through the shop manager unless the
    /// ISN is -1; then the armor meshes are applied and the idle animation starts.
    /// </summary>
    private void DressItem()
    {
        long _nWeaponISN = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN;

        if (_nWeaponISN != -1)
        {
            UIShopManager.Instance.EquipUpdate((eCharacterCode)InGameData.CharItemInfo.Character.Code, m_CurrentModel, _nWeaponISN, -1, false);
        }

        UIShopManager.Instance.InitAromrMeshData(m_CurrentModel, InGameData.CharItemInfo.Character.Code, InGameData.CharItemInfo.Body.Code, InGameData.CharItemInfo.Helmet.Code, InGameData.CharItemInfo.Gloves.Code, InGameData.CharItemInfo.Shoes.Code);
        PlayAnim(PlayerBasicAnimationSetData.Type.Idle);
    }

    /// <summary>
    /// Plays one basic animation for the equipped weapon type. With a weapon ISN of 0 or below, the
    /// type stays DualSword. The clip is the first one in the set for that type and animation kind.
    /// It is added to the model's Animation component under its own name and then played by that
    /// name.
    /// </summary>
    private void PlayAnim(PlayerBasicAnimationSetData.Type _animType)
    {
        if (null == m_CurrentModel)
            return;

       long _nWeaponISN = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN;

        PlayerTotalSet tempPlayerTotalSet = m_CurrentModel.GetComponent<PlayerTotalSet>();
        int nCode = 0;
        eWeaponType iWeaponType = eWeaponType.DualSword;

        if (_nWeaponISN > 0)
        {
            nCode = DummyDataManager.Instance.GameUser.GetWeaponInven[_nWeaponISN].ItemCode;
            iWeaponType = DataManager.Instance.GetWeaponData_Code(nCode).Type;
        }

        // Both the weapon type and the animation kind are used as array indexes, so their enum
        // values must fall inside SetDatas and AnimSetData.
        AnimationClip tempIdleAni = tempPlayerTotalSet.SetDatas[(int)iWeaponType].BasicAnimation.AnimSetData[(int)_animType].animation[0];
        tempPlayerTotalSet.Model.animation.AddClip(tempIdleAni, tempIdleAni.name);

        bool bIdleResult = tempPlayerTotalSet.Model.animation.Play(tempIdleAni.name);
    }

    /// <summary>
    /// Stops every clip on the model's Animation component. Nothing happens when no model is held.
    /// </summary>
    private void StopAnim()
    {
        if (null == m_CurrentModel)
            return;
        PlayerTotalSet tempPlayerTotalSet = m_CurrentModel.GetComponent<PlayerTotalSet>();
        tempPlayerTotalSet.Model.animation.Stop();
    }
    #endregion

    #region Adventure Achievement
    /// <summary>
    /// Refreshes achievement progress from the server first. Only in the callback are the chapter's
    /// refer stored and the act clear code reset. The star panel is filled only when the chapter
    /// map carries an AchievementRefer.
    /// </summary>
    private void SetupAdventureAchievement(AchievementRefer achievementRefer)
    {
        AchievementManager.Instance.RequestAchievementProceed(
        () =>
        {
            currentAchievementRefer = achievementRefer;
            currentActClearAchievementReferCode = -1;
            if (null != achievementRefer)
            {
                SetupAdventureStarAchievement();
            }
        });
    }
    /// <summary>
    /// Fills the adventureStarReward panel from the achievement with code 9001. Nothing changes
    /// when the manager has no such entry.
    /// </summary>
    private void SetupAdventureStarAchievement()
    {
        AchievementPresent present = AchievementManager.Instance.GetAchievementPresent(9001);
        if (null != present)
        {
            RefreshAdventureAchievementUI(adventureStarReward, present);
        }
    }
    #endregion

    #region Adventure_Star_Mission_List
    /// <summary>
    /// Opens the mission list as the star help tooltip and builds its rows the same way as the star
    /// case of ShowMission. Entries whose data step is lower than the proceed step go after the
    /// rest. For example, steps 1, 2 and 3 with proceed step 2 give the order 2, 3, 1 with
    /// adventureStarReceiptIndex 2.
    /// </summary>
    private void OnClick_Advice2(MessageArg _arg)
    {
        mission_List.SetActive(true);
        UIBackButton.Instance.SetCurStage(UIStats.e_STAGE_GETSTAR_HELP_TOOLTIP);
        mission_List.transform.FindChild("Title").GetComponent<UILabel>().text = StringTable.Get(StringTable.Key.GetStarHelpTooltip);

        // Value List는 짧은 기간 내 유지되니 이렇게 호출
        this.achievementDataList.Clear();
        List<AchievementPresent> achievementPresentList = new List<AchievementPresent>();
        List<AchievementData> achievementDataList = new List<AchievementData>();
        List<AchievementData> tempReceiptList = new List<AchievementData>();

        tempReceiptList = new List<AchievementData>();

        UICustomDraggablePanel draggablePanel = mission_List_Grid.transform.parent.GetComponent<UICustomDraggablePanel>();
        achievementPresentList = AchievementManager.Instance.GetAchievementPresent(AchievementEnums.eViewType.Star, true, true);
        for (int i = 0; i < achievementPresentList.Count; i++)
        {
            // This local achievementDataList hides the field, so "this." is what selects the field
            // that the row callbacks read.
            achievementDataList = achievementPresentList[i].GetContainAchievementDatas();
            for (int index = 0; index < achievementDataList.Count; index++)
            {
                AchievementProceed proceed = AchievementManager.Instance.GetAchievementProceed(achievementDataList[index].Code);

                if (null != proceed)
                {
                    if (achievementDataList[index].Step < proceed.Step)
                    {
                        tempReceiptList.Add(achievementDataList[index]);
                        continue;
                    }
                }
                this.achievementDataList.Add(achievementDataList[index]);
            }
        }
        // The index is taken before the moved entries are appended, so it marks where they begin.
        adventureStarReceiptIndex = this.achievementDataList.Count;
        this.achievementDataList.AddRange(tempReceiptList);
        // The panel gets only the row count and a callback; each row then reads
        // this.achievementDataList at its index.
        draggablePanel.Init<AdventureMissionPrefab>(this.achievementDataList.Count, SetStarMissionData);

        tempReceiptList.Clear();
        tempReceiptList = null;

        // The 3D models are hidden while the list overlays the map, and OnClick_CloseMissionList
        // shows them again.
        SetBossAndCharacterActive(false);
    }

    /// <summary>
    /// Closes the mission list. If the tooltip stage is still current, the back state is cleared
    /// and CurrentStage goes back to the top of UIStage. The models are shown again.
    /// </summary>
    public void OnClick_CloseMissionList(MessageArg _arg)
    {
        if (GameClient.Instance.CurrentStage == UIStats.e_STAGE_GETSTAR_HELP_TOOLTIP)
        {
            UIBackButton.Instance.isBackState = false;
            GameClient.Instance.CurrentStage = (UIStats)(int)GameClient.Instance.UIStage.Peek();
        }
        
        mission_List.SetActive(false);
        SetBossAndCharacterActive(true);
    }

    private void OnClick_Reward2(MessageArg _arg)
    {
        // The proceed entry is read before the reward request so that its Code and Step can be
        // reported in the callback.
        AchievementProceed proceed = AchievementManager.Instance.GetAchievementProceed(9001);
        AchievementManager.Instance.RequestAchievementReward(9001,
        (res) =>
        {
            SetupAdventureStarAchievement();

            AchievementPresent present = AchievementManager.Instance.GetAchievementPresent(proceed.Code);
            // After the star panel is refreshed, the code, step and final-receipt flag are
            // reported to the GameCenterController.
            bool result = GameCenterController.Instance.UnlockAchievement(proceed.Code, (int)proceed.Step, present.isFinalReceipted);
        });
    }

    /// <summary>
    /// Rebuilds the mission list for a tab: 1 is the act tab and 2 is the star tab. Any other value
    /// clears the list and leaves the panel as it was.
    /// </summary>
    private void ShowMission(int inType)
    {
        this.achievementDataList.Clear();
        List<AchievementPresent> achievementPresentList = new List<AchievementPresent>();
        List<AchievementData> achievementDataList = new List<AchievementData>();
        List<AchievementData> tempReceiptList = new List<AchievementData>();

        tempReceiptList = new List<AchievementData>();

        UICustomDraggablePanel draggablePanel = mission_List_Grid.transform.parent.GetComponent<UICustomDraggablePanel>();

        switch (inType)
        {
            case 1: //act
                achievementPresentList = AchievementManager.Instance.GetAchievementPresent(AchievementEnums.eViewType.Act, true, false);
                for (int i = 0; i < achievementPresentList.Count; i++)
                {
                    achievementDataList = achievementPresentList[i].GetContainAchievementDatas();
                    for (int index = 0; index < achievementDataList.Count; index++)
                    {
                        AchievementProceed proceed = AchievementManager.Instance.GetAchievementProceed(achievementDataList[index].Code);

                        if (null != proceed)
                        {
                            // Act entries whose proceed state is Receipt go after the rest. For
                            // example, states Complete, Receipt, Complete give the order Complete,
                            // Complete, Receipt with actClearReceiptIndex 2.
                            if(proceed.State == AchievementEnums.eProceedState.Receipt)
                            {
                                tempReceiptList.Add(achievementDataList[index]);
                                continue;
                            }
                        }
                        this.achievementDataList.Add(achievementDataList[index]);
                    }
                }
                actClearReceiptIndex = this.achievementDataList.Count;
                this.achievementDataList.AddRange(tempReceiptList);
                draggablePanel.Init<AdventureMissionPrefab>(this.achievementDataList.Count, SetActMissionData);
                break;

            case 2: //star
                achievementPresentList = AchievementManager.Instance.GetAchievementPresent(AchievementEnums.eViewType.Star, true, true);
                for (int i = 0; i < achievementPresentList.Count; i++)
                {
                    achievementDataList = achievementPresentList[i].GetContainAchievementDatas();
                    for (int index = 0; index < achievementDataList.Count; index++)
                    {
                        AchievementProceed proceed = AchievementManager.Instance.GetAchievementProceed(achievementDataList[index].Code);

                        if (null != proceed)
                        {
                            if (achievementDataList[index].Step < proceed.Step)
                            {
                                tempReceiptList.Add(achievementDataList[index]);
                                continue;
                            }
                        }
                        this.achievementDataList.Add(achievementDataList[index]);
                    }
                }
                adventureStarReceiptIndex = this.achievementDataList.Count;
                this.achievementDataList.AddRange(tempReceiptList);
                draggablePanel.Init<AdventureMissionPrefab>(this.achievementDataList.Count, SetStarMissionData);
                break;
        }

        tempReceiptList.Clear();
        tempReceiptList = null;
    }

    /// <summary>
    /// Row callback for the act list. It fills the icon, the text and the reward sprite from the
    /// entry at the index, and the label shows the raw amount. Rows below actClearReceiptIndex use
    /// the normal frame; the moved Receipt rows use the receipt frame.
    /// </summary>
    private void SetActMissionData(UIListItem item, int index)
    {
        AdventureMissionPrefab medalMissionPrefab = item.Target.GetComponent<AdventureMissionPrefab>();
        medalMissionPrefab.Init();
        medalMissionPrefab.Item = item;
        medalMissionPrefab.missionIcon.spriteName = "BTN_ActClear";
        medalMissionPrefab.missionContents.text = achievementDataList[index].Name;
        string spriteName = string.Empty;
        spriteName = InGameData.GetSpriteNameFromItemCode(achievementDataList[index].CatalogueID);
        medalMissionPrefab.rewardSprite.spriteName = spriteName;
        medalMissionPrefab.rewardLabel.text = achievementDataList[index].Amount.ToString();

        if(index < actClearReceiptIndex)
        {
            medalMissionPrefab.backFrame.SetActive(true);
            medalMissionPrefab.ReceiptBackFrame.SetActive(false);
        }
        else
        {
            medalMissionPrefab.backFrame.SetActive(false);
            medalMissionPrefab.ReceiptBackFrame.SetActive(true);
        }
    }
    /// <summary>
    /// Row callback for the star list, filled the same way as the act rows. Rows from
    /// adventureStarReceiptIndex onward use the receipt frame.
    /// </summary>
    private void SetStarMissionData(UIListItem item, int index)
    {
        AdventureMissionPrefab medalMissionPrefab = item.Target.GetComponent<AdventureMissionPrefab>();
        medalMissionPrefab.Init();
        medalMissionPrefab.Item = item;
        medalMissionPrefab.missionIcon.spriteName = "BTN_ActClear";
        medalMissionPrefab.missionContents.text = achievementDataList[index].Name;
        string spriteName = string.Empty;
        spriteName = InGameData.GetSpriteNameFromItemCode(achievementDataList[index].CatalogueID);
        medalMissionPrefab.rewardSprite.spriteName = spriteName;
        // The reward label shows either the item name from the post table or the amount. Any other
        // label type leaves the label text untouched here.
        switch (DataManager.Instance.GetItemShowLabelType(achievementDataList[index].CatalogueID))
        {
            case GlobalEnums.eShowItmeLabelType.eItemName:
                medalMissionPrefab.rewardLabel.text = DataManager.Instance.GetItemNameFromPostTable(achievementDataList[index].CatalogueID);
                break;

            case GlobalEnums.eShowItmeLabelType.eItemCount: medalMissionPrefab.rewardLabel.text = achievementDataList[index].Amount.ToString();
                break;
        }
        

        if (index < adventureStarReceiptIndex)
        {
            medalMissionPrefab.backFrame.SetActive(true);
            medalMissionPrefab.ReceiptBackFrame.SetActive(false);
        }
        else
        {
            medalMissionPrefab.backFrame.SetActive(false);
            medalMissionPrefab.ReceiptBackFrame.SetActive(true);
        }
    }
    /// <summary>
    /// "Act" is tested first, so a button name that contains both keys opens the act tab.
    /// </summary>
    private void MissionTab(MessageArg _arg)
    {
        if (_arg.gameObject.name.Contains("Act"))
        {
            //act
            ShowMission(1);
        }
        else if (_arg.gameObject.name.Contains("Get_Star"))
        {
            //star
            ShowMission(2);
        }
    }

    
    #endregion
    #region #stagelevel

    /// <summary>
    /// Sets the difficulty label from the chapter band: 0 to 4 is Easy in green (80, 200, 40), 5 to
    /// 9 is Medium in blue, and 10 to 14 is Hard in red. For example, chapter 7 shows Medium. An
    /// index outside 0 to 14 leaves the label unchanged.
    /// </summary>
    private void SetStageLevelText(int chapterIndex)
    {
        //1~5
        if (0 <= chapterIndex && chapterIndex < 5)
        {
            StageLevel.transform.FindChild("NumText").GetComponent<UILabel>().text = StringTable.Get(StringTable.Key.Easy);
            StageLevel.transform.FindChild("NumText").GetComponent<UILabel>().color = new Color(80f / 255f, 200f / 255f, 40f / 255f);
        }
        //6~10
        if (5 <= chapterIndex && chapterIndex < 10)
        {
            StageLevel.transform.FindChild("NumText").GetComponent<UILabel>().text = StringTable.Get(StringTable.Key.Medium);
            StageLevel.transform.FindChild("NumText").GetComponent<UILabel>().color = new Color(90f / 255f, 180f / 255f, 1f);
        }
        //11~15
        else if (10 <= chapterIndex && chapterIndex < 15)
        {
            StageLevel.transform.FindChild("NumText").GetComponent<UILabel>().text = StringTable.Get(StringTable.Key.Hard);
            StageLevel.transform.FindChild("NumText").GetComponent<UILabel>().color = new Color(230f / 255f, 50f / 255f, 50f / 255f);
        }
    }
    #endregion

    /// <summary>
    /// Shows the face sprite. The atlas is chosen from the character's index and the sprite name
    /// from the character and helmet codes. The atlas is assigned before spriteName, so the name is
    /// looked up in the face atlas.
    /// </summary>
    public void SetFaceIcon(UISprite faceSprite, int charCode, int helmatCode)
    {
        faceSprite.gameObject.SetActive(true);
        UIAtlas atlas = Util.ObjectFunc.GetFaceAtlas(ECharacter.GetCharaterIndex((eCharacterCode)charCode));
        string spriteName = DataManager.Instance.GetIconFromItemCode(charCode, helmatCode);
        faceSprite.atlas = atlas;
        faceSprite.spriteName = spriteName;
    }

    /// <summary>
    /// Forwards to the static Show_Model or Hide_Model, which choose their flags from whether
    /// BossGroup is active.
    /// </summary>
    public void SetBossAndCharacterActive(bool active)
    {
        Camera cam3d = UnityEngine.GameObject.Find("Camera3D").GetComponent<Camera>();

        if(active)
        {
            Show_Model();
        }
        else
        {
            Hide_Model();
        }

    }
    /// <summary>
    /// When BossGroup is active, only the boss info model is shown (flag 4). Otherwise the map
    /// enemy layer and the player are shown (flag 3).
    /// </summary>
    public static void Show_Model()
    {
        GameObject currentUI = UIManager.Instance.Adventure.obj;
        if (currentUI != null)
        {
            int flag = 0;

            if (currentUI.transform.FindChild("BossGroup").gameObject.activeSelf)
            {
                flag |= (int)MODEL_VISIBLE.e_INFO_ENEMY;
            }
            else
            {
                flag = (int)MODEL_VISIBLE.e_MAP_ENEMY | (int)MODEL_VISIBLE.e_MAP_PLAYER;
            }

            Show_Model(flag);
        }

    }

    /// <summary>
    /// The map enemy layer and the player are always hidden (flag 3). The boss info model is added
    /// when BossGroup is active, giving flag 7. Hiding therefore covers more than Show_Model
    /// restores.
    /// </summary>
    public static void Hide_Model()
    {
        GameObject currentUI = UIManager.Instance.Adventure.obj;
        if (currentUI != null)
        {
            int flag = 0;
            flag = (int)MODEL_VISIBLE.e_MAP_ENEMY | (int)MODEL_VISIBLE.e_MAP_PLAYER;

            if (currentUI.transform.FindChild("BossGroup").gameObject.activeSelf)
            {
                flag |= (int)MODEL_VISIBLE.e_INFO_ENEMY;
            }

            Hide_Model(flag);
        }
    }

    /// <summary>
    /// Applies each set flag separately. The map enemy flag removes the Enemy layer from the
    /// Camera3D culling mask, the player flag deactivates CharacterRoot, and the info enemy flag
    /// deactivates BossModelRoot.
    /// </summary>
    public static void Hide_Model(int nFlag)
    {
        if ((nFlag & (int)MODEL_VISIBLE.e_MAP_ENEMY) != 0)
        {
            Camera cam3d = UnityEngine.GameObject.Find("Camera3D").GetComponent<Camera>();
            // The bit is removed only when it is set. If the Enemy layer is 9, the bit is 512 and
            // the mask drops by exactly 512. If no layer has that name, NameToLayer gives -1 and
            // both shifts resolve to bit 31.
            if ((cam3d.cullingMask & (1 << LayerMask.NameToLayer("Enemy"))) != 0)
            {
                // The check above ensures the bit is set, so subtracting removes exactly that bit.
                // The & 0x1F keeps the shift count within 0 to 31.
                cam3d.cullingMask -= 1 << (LayerMask.NameToLayer("Enemy") & 0x1F);
            }
        }

        if ((nFlag & (int)MODEL_VISIBLE.e_MAP_PLAYER) != 0)
        {
            GameObject currentUI = UIManager.Instance.Adventure.obj;
            if (currentUI != null)
            {
                GameObject charModel = currentUI.transform.FindChild("CharacterRoot").gameObject;
                charModel.SetActive(false);
            }
        }

        if ((nFlag & (int)MODEL_VISIBLE.e_INFO_ENEMY) != 0)
        {
            GameObject currentUI = UIManager.Instance.Adventure.obj;
            if (currentUI != null)
            {
                GameObject bossModel = currentUI.transform.FindChild("BossModelRoot").gameObject;
                bossModel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reverses Hide_Model for each flag. The Enemy layer bit is added only when it is absent, so
    /// repeated calls never add it twice.
    /// </summary>
    public static void Show_Model(int nFlag)
    {
        if ((nFlag & (int)MODEL_VISIBLE.e_MAP_ENEMY) != 0)
        {
            Camera cam3d = UnityEngine.GameObject.Find("Camera3D").GetComponent<Camera>();
            if ((cam3d.cullingMask & (1 << LayerMask.NameToLayer("Enemy"))) == 0)
            {
                cam3d.cullingMask += 1 << (LayerMask.NameToLayer("Enemy") & 0x1F);
            }
        }

        if ((nFlag & (int)MODEL_VISIBLE.e_MAP_PLAYER) != 0)
        {
            GameObject currentUI = UIManager.Instance.Adventure.obj;
            if (currentUI != null)
            {
                // The character is shown only when the chapter on display is the chapter the user
                // last entered a stage from.
                if (InGameData.userLastEnterdChapter == InGameData.currentChapter)
                {
                    GameObject charModel = currentUI.transform.FindChild("CharacterRoot").gameObject;
                    charModel.SetActive(true);
                }
            }

        }

        if ((nFlag & (int)MODEL_VISIBLE.e_INFO_ENEMY) != 0)
        {
            GameObject currentUI = UIManager.Instance.Adventure.obj;
            if (currentUI != null)
            {
                // The boss model is shown only while the local map information panel is active.
                if (currentUI.transform.FindChild("Local_Map_Information").gameObject.activeSelf)
                {
                    GameObject bossModel = currentUI.transform.FindChild("BossModelRoot").gameObject;
                    bossModel.SetActive(true);
                }
            }
        }
    }
}
