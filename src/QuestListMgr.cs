/*
 * Builds and keeps up a scrolling list of quest entries for one chapter, and marks each entry as
 * completed, current or locked against the player's progressing quest code. On Start,
 * LoadInitializer finds or creates the tutorial object to get its state machine, picks a chapter,
 * fills the grid through SetQuestList, and scrolls toward the current entry through
 * PanelMoveStart. Each entry GameObject is named with its mission code, and MoveQuestList and
 * _SelectQuestList parse that name back into an int, so entry names must stay numeric. A start
 * click passes the checks in _SelectQuestList and then runs the QuestStart coroutine.
 * OnClickRewardBtn grants the reward, advances the progress code, saves, and relabels the list
 * through Reflash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestListMgr : MonoBehaviour
{
    /// <summary>
    /// Template cloned once per listed mission. Its child paths, such as
    /// "CombatTitle/CombatTitle_label" and "StartBtn_group", are looked up by name, so renaming
    /// them in the prefab makes FindChild return null and the following GetComponent calls throw.
    /// </summary>
    public GameObject m_prefab;
    /// <summary>
    /// The grid's children are the quest entries, in the same filtered order as the mission data
    /// array. Reflash depends on that order when it walks the children by index.
    /// </summary>
    public UIGrid m_Grid;
    public UIPanel m_Panel;

    /// <summary>
    /// State machine on the out-game tutorial object, assigned in LoadInitializer. QuestStart sends
    /// events to it, so Start must have run before a quest is started.
    /// </summary>
    PlayMakerFSM	m_Fsm;
    /// <summary>
    /// Cached progress code: missions with a lower code are completed, an equal code is current,
    /// and a higher code is locked. LoadInitializer, Reflash and UpdateAchievementList reload it.
    /// </summary>
    private int     nCurrentQuestCode;
    /// <summary>
    /// When progress is at or above this code, LoadInitializer shows MaxQuestChapter. MoveQuestList
    /// looks for the entry named MaxQuestCode - 1 when the current entry is last in the grid.
    /// </summary>
    static private int MaxQuestCode = 10051031;
    static private int MaxQuestChapter = 1;

    /// <summary>
    /// For these three codes LoadInitializer leaves the chapter at 0. QuestStart shows the tutorial
    /// guide for the first code and skips hiding the top bar for the first two.
    /// </summary>
    private const int FirstTutorialQuestCode = 10051005;
    private const int SecondTutorialQuestCode = 10051006;
    private const int UpgradeTutorialQuestCode = 10051008;

    /// <summary>
    /// Set back to true whenever a start attempt ends: a failed weapon or level check, or the
    /// server callback with either result. CheckEnableStartBTN(true) clears it.
    /// </summary>
    public bool EnableStartBTN;

    void Start()
    {
        LoadInitializer();
    }

    void PanelMoveStart()
    {
        // Runs only after the grid has been filled, so the scroll step can find the current entry
        // among the children.
        GridReposition();
        MoveQuestList();
    }

    void GridReposition()
    {
        // Asks the grid to lay out its children on a later update instead of at once.
        m_Grid.repositionNow = true;
    }

    void MoveQuestList()
    {
        // Index stays 0 when no child matches nCurrentQuestCode. A child whose name is not a
        // number makes int.Parse throw.
        int Index = 0;
        UIPanel panel = m_Panel.GetComponent<UIPanel>();
        if (m_Grid != null)
        {
            m_Grid.repositionNow = true;
        }
        GameObject inCurrentQuestObj = null;
        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            if (nCurrentQuestCode == int.Parse(m_Grid.transform.GetChild(i).gameObject.name))
            {
                inCurrentQuestObj = m_Grid.transform.GetChild(i).gameObject;
                Index = i;
                break;
            }
        }
        // Index 0 or 1 returns without scrolling, and so does the not-found case. For example,
        // with 10 children, index 1 returns, indices 2 to 8 scroll by coroutine, and index 9
        // (greater than 10 - 2 = 8) takes the fixed-position branch below.
        if (Index < 2)
            return;

        // 마지막 부분은 패널을 움직일 필요가 없다.
        if (Index > m_Grid.transform.childCount - 2)
        {
            for (int i = 0; i < m_Grid.transform.childCount; i++)
            {
                if (MaxQuestCode - 1 == int.Parse(m_Grid.transform.GetChild(i).gameObject.name))
                {
                    inCurrentQuestObj = m_Grid.transform.GetChild(i).gameObject;
                    Index = i;
                    break;
                }
            }

            // Panel position and clip centre are changed together in opposite directions, which is
            // how a clipped panel shifts its visible content. Changing one value without the other
            // misaligns what is shown.
            panel.transform.localPosition = new Vector3(-10602, panel.transform.localPosition.y, 0.0f);
            panel.clipRange = new Vector4(10605, 43.9f, panel.clipRange.z, panel.clipRange.w);
            return;
        }//END : if
        // Scrolling is deferred to a coroutine so it runs after the wait inside MoveCurrentQuest.
        // inCurrentQuestObj is non-null here, because the not-found case already returned at Index
        // < 2.
        Coroutine coMove = StartCoroutine(MoveCurrentQuest(inCurrentQuestObj));
    }

    IEnumerator MoveCurrentQuest(GameObject inCurrentQuestObj)
    {
        // Waits before reading positions so the reposition requested above can take effect first.
        yield return new WaitByFrame();

        UIScrollView scrollView = m_Panel.GetComponent<UIScrollView>();
        // The shift puts the entry at x = 370 in the panel's parent space. For example, with the
        // entry at 1200 and the panel at -200, the shift is -1200 + 200 + 370 = -630, and
        // afterwards 1200 + (-200 - 630) = 370.
        Vector3 moveVector = new Vector3(-inCurrentQuestObj.transform.localPosition.x - m_Panel.transform.localPosition.x + 370.0f, 0.0f, 0.0f);
        scrollView.MoveRelative(moveVector);
    }
    

    void SetQuestList(int nChapter)
    {
        // Takes missions of Type 0 whose Zone equals nChapter, in array order. Existing children
        // are not removed here; _SelectChapter calls Reset first.
        MissionData[] missionData = DataManager.Instance.GetAllMissionData();

        bool isStatic = m_Panel.widgetsAreStatic;
        // Static widgets are switched off while entries are added and moved, and the previous
        // setting is restored at the end.
        m_Panel.widgetsAreStatic = false;

        int nLv = InGameData.CharItemInfo.Character.Level;

        foreach (MissionData data in missionData)
        {
            if( 0 != data.Type )
                continue;
            if( data.Zone != nChapter )
                continue;

            // The object's name is the mission code, which later lookups parse back into an int.
            GameObject questPrefab = Instantiate(m_prefab) as GameObject;
            questPrefab.transform.name = data.Code.ToString();
            // Parenting first and then resetting local position and scale places the clone in grid
            // space at unit scale, ready for the grid to lay it out.
            questPrefab.transform.parent = m_Grid.transform;
            questPrefab.transform.localPosition = Vector3.zero;
            questPrefab.transform.localScale = Vector3.one;

            string strItemImageName = string.Empty;
            // A gold reward shows "CrystalBox" and a gem reward shows "Crystal". Any other reward
            // type leaves the sprite name empty.
            if (data.RwdItem1 == (int)RewardItemList.RewardItem.GOLD)
            {
                strItemImageName = "CrystalBox";
            }
            else if (data.RwdItem1 == (int)RewardItemList.RewardItem.GEM)
            {
                strItemImageName = "Crystal";
            }

            questPrefab.transform.FindChild("ShowGoods_group/GoodsPicture").GetComponent<UISprite>().spriteName = strItemImageName;

            UILabel clearLevel = questPrefab.transform.FindChild("UserLvRecommend/UserLvText_label").GetComponent<UILabel>();
            UILabel quest_des = questPrefab.transform.FindChild("CombatTitle/CombatTitle_label").GetComponent<UILabel>();
            UILabel quest_des2 = questPrefab.transform.FindChild("CombatInfo/CombatInfo_label").GetComponent<UILabel>();
            UILabel acheive_btn = questPrefab.transform.FindChild("ShowGoods_group/ShowGoods_label").GetComponent<UILabel>();
            UILabel picCount = questPrefab.transform.FindChild("ShowGoods_group/ShowGoods_number").GetComponent<UILabel>();
            UISprite picture = questPrefab.transform.FindChild("ShowGoods_group/GoodsPicture").GetComponent<UISprite>();
            
            
            // These two objects are siblings of the recommended-level group inside the same entry.
            GameObject combatOn = clearLevel.transform.parent.FindChild("CombatOnTitle").gameObject;
            GameObject cancelBtn = clearLevel.transform.parent.FindChild("CancelBtn").gameObject;
            UISprite cleared = questPrefab.transform.FindChild("PopIcon_image").GetComponent<UISprite>();
            GameObject lockObj = questPrefab.transform.FindChild("Lock_image").gameObject;


            // The table string is used as a format pattern, with the mission level as its
            // argument.
            clearLevel.text = string.Format(StringTable.Get(STRING_DEF.RECOMMEND_LEVEL), data.Level);
           
            quest_des2.text = data.Text;
            picCount.text = data.ItemCount1.ToString();
            quest_des.text = data.Name;

            cleared.spriteName = data.QuestImg;

            // Compares codes against the progress code. With progress 10051010, mission 10051009
            // is completed, 10051010 is current and 10051011 is locked. Completed entries hide the
            // reward count, coin and picture but keep the start button enabled.
            if (nCurrentQuestCode > data.Code)
            {
                clearLevel.color = new Color(224.0f / 255.0f, 180.0f / 255.0f, 114.0f / 255.0f);
                quest_des.color = new Color(150.0f / 255.0f, 108.0f / 255.0f, 56.0f / 255.0f);
                acheive_btn.color = new Color(150.0f / 255.0f, 108.0f / 255.0f, 56.0f / 255.0f);
                acheive_btn.text = StringTable.Get(STRING_DEF.COMPLETE_QUEST);
                picCount.color = new Color(30.0f / 255.0f, 115.0f / 255.0f, 167.0f / 255.0f);
                picture.color = Color.white;
                picCount.gameObject.SetActive(false);
                picCount.transform.parent.FindChild("Coin_image").gameObject.SetActive(false);
                picture.gameObject.SetActive(false);
                combatOn.SetActive(false);
                cancelBtn.SetActive(true);
                lockObj.SetActive(false);

                Raven_ButtonMessage btnEvent = questPrefab.transform.FindChild("StartBtn_group").GetComponent<Raven_ButtonMessage>();
                btnEvent.enabled = true;

                BoxCollider btnEventCollider = questPrefab.transform.FindChild("StartBtn_group").GetComponent<BoxCollider>();
                btnEventCollider.enabled = true;
            }
            else if (nCurrentQuestCode == data.Code)
            {
                clearLevel.color = new Color(224.0f / 255.0f, 180.0f / 255.0f, 114.0f / 255.0f);
                quest_des.color = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
                acheive_btn.color = new Color(251.0f / 255.0f, 165.0f / 255.0f, 0.0f / 255.0f);
                acheive_btn.gameObject.SetActive(false); 
                picCount.color = new Color(30.0f / 255.0f, 115.0f / 255.0f, 167.0f / 255.0f);
                picture.color = Color.white;
                combatOn.SetActive(true);
                cancelBtn.SetActive(false);
                lockObj.SetActive(false);

                Raven_ButtonMessage btnEvent = questPrefab.transform.FindChild("StartBtn_group").GetComponent<Raven_ButtonMessage>();
                btnEvent.enabled = true;

                BoxCollider btnEventCollider = questPrefab.transform.FindChild("StartBtn_group").GetComponent<BoxCollider>();
                btnEventCollider.enabled = true;
            }
            else
            {
                // Locked entries show the lock image and disable both the message script and the
                // collider, so clicks on the start button do nothing.
                clearLevel.color = new Color(224.0f / 255.0f, 180.0f / 255.0f, 114.0f / 255.0f);
                quest_des.color = new Color(150.0f / 255.0f, 108.0f / 255.0f, 56.0f / 255.0f);
                acheive_btn.color = new Color(150.0f / 255.0f, 108.0f / 255.0f, 56.0f / 255.0f);
                acheive_btn.gameObject.SetActive(false);
                picCount.color = new Color(30.0f / 255.0f, 115.0f / 255.0f, 167.0f / 255.0f);
                picture.color = Color.white;
                combatOn.SetActive(false);
                cancelBtn.SetActive(true);
                lockObj.SetActive(true);

                Raven_ButtonMessage btnEvent = questPrefab.transform.FindChild("StartBtn_group").GetComponent<Raven_ButtonMessage>();
                btnEvent.enabled = false;

                BoxCollider btnEventCollider = questPrefab.transform.FindChild("StartBtn_group").GetComponent<BoxCollider>();
                btnEventCollider.enabled = false;
            }


        }//END : foreach

        // Requests one layout after all entries exist, then restores the panel's static setting.
        m_Grid.repositionNow = true;
        m_Panel.widgetsAreStatic = isStatic;
    }

    public void _SelectChapter(MessageArg _arg)
    {

        // The chapter is the last '_'-separated part of the sender's name, so "Chapter_3" gives 3.
        // A name without '_' is parsed whole, and a non-numeric ending throws.
        string strName = _arg.gameObject.name;
        string[] list = strName.Split('_');
        int nChapter = int.Parse(list[list.Length - 1]);

        // Old entries are cleared before the new chapter is added. This path does not update
        // nCurrentQuestCode and does not scroll.
        Reset();
        SetQuestList(nChapter);
    }

    void Reset()
    {
        int count = m_Grid.transform.childCount;

        // Always destroys child 0, count times, because DestroyImmediate removes the child at once
        // and shifts the rest down. A deferred Destroy would leave the children in place for the
        // rest of the loop.
        for (int i = 0; i < count; i++)
        {
            DestroyImmediate(m_Grid.transform.GetChild(0).gameObject);
        }

        // Lays out the now-empty grid immediately.
        m_Grid.Reposition();
    }

    //새로 진행할 퀘스트를 선택하면,
    //이전 데이터중 사라질 데이터를 지우고
    //새로운 퀘스트 버튼을 만들자.
    IEnumerator QuestStart(int nQuestCode)
    {
        // Stores the character's item level and current experience as the stage start values
        // before entering the quest.
        CCharacter modeCharacter = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CharItemInfo.Character.Code];
        InGameData.StageStartLevel = modeCharacter.ItemLevel;

        //퀘스트 시작 첫 경험치는 기본 로비 에서도 유지된다. 
        InGameData.StageStartExp = modeCharacter.m_nCurrentExpPoint;
        bool isSuccess = false;	//protocol 검사 통과 여부

        MissionData missionData = DataManager.Instance.GetMissionData(nQuestCode);
        StoryData storyData = DataManager.Instance.GetStoryData(nQuestCode);

        // Chapter and stage come from the story data params, replacing the values _SelectQuestList
        // set from the entry.
        InGameData.currentChapter = storyData.param1;
        InGameData.currentStage = storyData.param2;

        // The coroutine does not yield on this request, so the lines below run without waiting for
        // the callback. A null response counts as failure, and both outcomes re-enable the start
        // button.
        HttpGameServer.RequestEnterQuest(
            InGameData.currentChapter,
            InGameData.currentStage,
            res =>
            {
                if (res == null)
                {
                    EnableStartBTN = true;
                    return;
                }
                isSuccess = true;
                EnableStartBTN = true;
            }
        );

        if ( nQuestCode == FirstTutorialQuestCode )
        {
            // 튜토리얼인 경우 안내 켜주기.
            UIManager.Instance.OutgameTutorial.Show(true);
        }

        // The event name must match a state machine transition built from the code, for example
        // "StartQuest_10051005".
        string strQuestID = "StartQuest_" + nQuestCode.ToString();
        InGameData.nOutGmaeQuestCode = nQuestCode;
        m_Fsm.SendEvent(strQuestID);

        GlobalVar.GameMode = EGameMode.E_GM_QUEST;
        GlobalVar.bStartQuest = true;

        // For the two entry tutorials, the back button's stage and the top bar are left unchanged.
        if (nQuestCode != FirstTutorialQuestCode
            && nQuestCode != SecondTutorialQuestCode)
        {
            UIBackButton.Instance.SetStage(false, GameClient.Instance.CurrentStage);
            UIManager.Instance.Top.Show(false);

        }

        GameClient.MyEventItemMnger.EquipEventItem();
        // Nothing yields, so the whole body runs within the StartCoroutine call.
        yield break;
    }

    IEnumerator CompleteAchievement()
    {
        yield break;
    }

    public void OnClickRewardBtn(int nClickQuestCode)
    {
        // Activates this object first, since Unity cannot start a coroutine on an inactive
        // GameObject.
        gameObject.SetActive(true);

        MissionData data = DataManager.Instance.GetMissionData(nClickQuestCode);

        //100 번대 튜토리얼의 경우 퀘스트 완료 창을 띄워준다. 
        if (data.MissionType2 == 40)
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/UI/Widget/Popup/QuestComplete")) as GameObject;
            obj.GetComponent<QuestComplete>().nClickQuestCode = nClickQuestCode;
            obj.GetComponent<QuestComplete>().bFirstComplete = nClickQuestCode == DummyDataManager.Instance.GameUser.m_nProgressingQuestCode;

            obj.transform.parent = UIMainManager.Instance.CurrentCam.transform.FindChild("mode3D");
            obj.transform.localPosition = new Vector3(0, 0, -600);
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
        }

        // Only the quest in progress grants a reward. Clicking an already completed quest stops
        // after the popup.
        if (nClickQuestCode != DummyDataManager.Instance.GameUser.m_nProgressingQuestCode)
            return;

        Coroutine coComplete = StartCoroutine(CompleteAchievement());
        // Any reward type other than gold is treated as crystal here, whereas SetQuestList leaves
        // unknown types without a sprite.
        string rewardItemName = (data.RwdItem1 == (int)RewardItemList.RewardItem.GOLD) ? "Gold" : "Crystal";
        int goodsCount = data.ItemCount1;

        if ("Gold" == rewardItemName)
        {
            DummyDataManager.Instance.GameUser.m_nGold += goodsCount;
            UITopManager.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
        }
        else if ("Crystal" == rewardItemName)
        {
            DummyDataManager.Instance.GameUser.m_nCrystal += goodsCount;
            UITopManager.Instance.UpdateCrystalLabel(DummyDataManager.Instance.GameUser.m_nCrystal);
        }

        // The next quest is taken to be the clicked code plus one. The save then stores the new
        // currency and the progress together.
        DummyDataManager.Instance.GameUser.m_nProgressingQuestCode++;
        InGameSave.Save();

        // Relabels the clicked quest's chapter in place instead of recreating its entries.
        int nChapter = DataManager.Instance.GetMissionChapter(0, nClickQuestCode);
        Reflash(nChapter);

        UITopManager.Instance.UIBackButtonClick();
    }



    public bool CheckEnableStartBTN(bool _reset)
    {
        // With _reset true the method reads and clears the flag, so it returns false. With _reset
        // false it just returns the current value.
        if( _reset )
        {
            this.EnableStartBTN = false;
        }

        return this.EnableStartBTN;
    }

    ////////////////////////////////////////////////////
    // 메시지로만 접근하자.                           //
    ////////////////////////////////////////////////////
    public void _SelectQuestList(MessageArg _arg)
    {
        // Hides the tutorial highlight if it exists. The code then comes from the start button's
        // parent entry, or from the grandparent when another child sent the message.
        if(null != UIManager.Instance.HighLightHole.obj)
            UIManager.Instance.HighLightHole.Show(false);

        int nQuestCode;
        if (_arg.gameObject.name == "StartBtn_group")
        {
            // A start button inside the entry named "10051007" gives quest code 10051007.
            nQuestCode = int.Parse(_arg.gameObject.transform.parent.name);
        }
        else
        {
            nQuestCode = int.Parse(_arg.gameObject.transform.parent.transform.parent.name);
        }
        // Provisional chapter only: QuestStart replaces it with the story data value.
        InGameData.currentChapter = 1;

		string questName = "";
		// During the three tutorial types the name is a fixed string key. Otherwise it is the
		// title label text of the clicked entry.
		if( null != OutGameEventTutorial.Instance )
		{
			if(OutGameEventTutorial.Instance.OutGameTutorialType == OutGameEventTutorial.OUTGAME_TUTORIAL_TYPE.Quest )
				questName = "META_SUBTITLE_STARTSTAGE";
			else if(OutGameEventTutorial.Instance.OutGameTutorialType == OutGameEventTutorial.OUTGAME_TUTORIAL_TYPE.Quest_02_Start )
				questName = "META_SUBTITLE_CHARRELOAD";
			else if(OutGameEventTutorial.Instance.OutGameTutorialType == OutGameEventTutorial.OUTGAME_TUTORIAL_TYPE.Quest_03_Start )
				questName = "META_SUBTITLE_MANAINFO";
			else
				questName = _arg.gameObject.transform.parent.FindChild("CombatTitle/CombatTitle_label").GetComponent<UILabel>().text;
		}
		else
		{
			questName = _arg.gameObject.transform.parent.FindChild("CombatTitle/CombatTitle_label").GetComponent<UILabel>().text;
		}
		
        // A title containing '#' takes its stage from the text before the first '.', so "3.Forest
        // #1" gives stage 3. A non-numeric prefix throws. The tutorial keys contain no '#', so
        // they give stage 0.
        if (questName.Contains("#"))
        {
            string[] questStageList = questName.Split('.');
            InGameData.currentStage = int.Parse(questStageList[0]);
        }
        else
        {
            InGameData.currentStage = 0;
        }
        _SelectQuestList(nQuestCode);
    }

    public void _SelectQuestList(int nQuestCode)
    {
        // Runs the checks before starting the quest. Each check that fails shows a message, sets
        // the start button flag back to true and returns.
        MissionData data = DataManager.Instance.GetMissionData(nQuestCode);

        if (InGameData.CharItemInfo.Weapon.Code == 0)
        {
            // With no weapon equipped and progress still below the first tutorial, default gear is
            // filled in for the main character. Later in the game, the player is told to choose a
            // character instead.
            if (DummyDataManager.Instance.GameUser.m_nProgressingQuestCode < FirstTutorialQuestCode)
            {
                DataManager.Instance.SetNudeItemCode_All(
                    InGameData.mainCharacterCode,
                    ref InGameData.CharItemInfo.Weapon,
                    ref InGameData.CharItemInfo.Body,
                    ref InGameData.CharItemInfo.Helmet,
                    ref InGameData.CharItemInfo.Gloves,
                    ref InGameData.CharItemInfo.Shoes
                    );
            }
            else
            {
                MessageBox msgBox = MessageBox.Show(string.Empty, StringTable.Get(STRING_DEF.CHOOSE_CHARACTER), true);

                EnableStartBTN = true;
                return;
            }
        }

        // For a mission of level 12 and a character of level 10, the message is "12" followed by
        // the table string.
        if (data.Level > InGameData.CharItemInfo.Character.Level)
        {
            string strMsg = data.Level.ToString();
            strMsg += StringTable.Get(STRING_DEF.DONT_QUEST_LEVEL);
            MessageBox msgBox = MessageBox.Show(string.Empty, strMsg, true);

            EnableStartBTN = true;
            return;
        }

        Coroutine coStart = StartCoroutine(QuestStart(nQuestCode));
    }

    void Reflash(int nChapter)
    {
        // Walks the same filter as SetQuestList, with i counting only matched missions. The grid
        // therefore needs at least as many children as matching missions, in the same order.
        MissionData[] missionData = DataManager.Instance.GetAllMissionData();

        int i = 0;
        // Reads progress fresh, so the reward step's increment is reflected in the labels.
        nCurrentQuestCode = DummyDataManager.Instance.GameUser.m_nProgressingQuestCode;
        foreach (MissionData data in missionData)
        {
            if( 0 != data.Type )
                continue;
            if( data.Zone != nChapter )
                continue;

            UILabel quest_des = m_Grid.transform.GetChild(i).FindChild("CombatTitle/CombatTitle_label").GetComponent<UILabel>();
            UILabel quest_des2 = m_Grid.transform.GetChild(i).FindChild("CombatInfo/CombatInfo_label").GetComponent<UILabel>();
            // The status label carries both a localize key and a label. Setting the key switches
            // the localized status text.
            UILocalize quest_des3 = m_Grid.transform.GetChild(i).FindChild("CombatStatus/CombatStatus_label").GetComponent<UILocalize>();
            UILabel quest_des4 = m_Grid.transform.GetChild(i).FindChild("CombatStatus/CombatStatus_label").GetComponent<UILabel>();
            UILabel quest_des5 = m_Grid.transform.GetChild(i).FindChild("ShowGoods_group/ShowGoods_label").GetComponent<UILabel>();
            UISprite goodsImage = m_Grid.transform.GetChild(i).FindChild("ShowGoods_group/GoodsPicture").GetComponent<UISprite>();
            GameObject lockObj = m_Grid.transform.GetChild(i).FindChild("Lock_image").gameObject;

            GameObject combatOn = quest_des.transform.parent.FindChild("CombatOnTitle").gameObject;
            GameObject combatStatus = quest_des.transform.parent.FindChild("CombatStatus").gameObject;
            GameObject cancel_btn = quest_des4.transform.parent.FindChild("CancelBtn").gameObject;


            // Renames each child to its mission code, so later name parsing stays in step with the
            // relabelled entries.
            m_Grid.transform.GetChild(i).transform.name = data.Code.ToString();

            // Completed entries are white, labelled "META_COMPLETE", and show the status group.
            // Their start buttons are not touched here and keep whatever state they had before.
            if (nCurrentQuestCode > data.Code)
            {
                quest_des3.key = "META_COMPLETE";

                quest_des.color = Color.white;
                quest_des2.color = Color.white;
                quest_des4.color = Color.white;
                quest_des5.color = Color.white;
                goodsImage.color = Color.white;

                combatOn.SetActive(false);
                combatStatus.SetActive(true);
                lockObj.SetActive(false);
                cancel_btn.SetActive(false);
            }
            else if (nCurrentQuestCode == data.Code)
            {
                // The current entry is tinted orange, shows the in-combat title and has its start
                // button enabled.
                quest_des3.key = "META_UI_ONPROCEED";

                quest_des.color = new Color(0.93f, 0.63f, 0.12f);
                quest_des2.color = new Color(0.93f, 0.63f, 0.12f);
                quest_des4.color = new Color(0.93f, 0.63f, 0.12f);
                quest_des5.color = Color.white;
                goodsImage.color = Color.white;

                combatOn.SetActive(true);
                combatStatus.SetActive(false);
                lockObj.SetActive(false);
                cancel_btn.SetActive(false);


                Raven_ButtonMessage btnEvent = m_Grid.transform.GetChild(i).FindChild("StartBtn_group").GetComponent<Raven_ButtonMessage>();
                btnEvent.enabled = true;

                BoxCollider btnEventCollider = m_Grid.transform.GetChild(i).FindChild("StartBtn_group").GetComponent<BoxCollider>();
                btnEventCollider.enabled = true;
            }
            else
            {
                // Locked entries show the lock and the cancel button, and the start button stops
                // taking clicks.
                quest_des3.key = "META_LOCK";

                quest_des.color = Color.white;
                quest_des2.color = Color.white;
                quest_des4.color = Color.white;
                quest_des5.color = Color.white;
                goodsImage.color = Color.white;

                combatOn.SetActive(false);
                combatStatus.SetActive(true);
                lockObj.SetActive(true);
                cancel_btn.SetActive(true);


                Raven_ButtonMessage btnEvent = m_Grid.transform.GetChild(i).FindChild("StartBtn_group").GetComponent<Raven_ButtonMessage>();
                btnEvent.enabled = false;

                BoxCollider btnEventCollider = m_Grid.transform.GetChild(i).FindChild("StartBtn_group").GetComponent<BoxCollider>();
                btnEventCollider.enabled = false;
            }


            i++;
        }//END : foreach

        // Lays out immediately and refreshes the panel so colour and text changes show at once.
        m_Grid.Reposition();
        m_Panel.Refresh();
    }

    void LoadInitializer()
    {
        IIndicator pIndi = IndicatorManager.StartIndicatorLifeTime(0.25f);
        // If no tutorial object exists yet, one is created and fetched again. The state machine
        // must be assigned before any quest starts.
        GameObject objTutorial = GameClient.Instance.GetOutGame_Tutorial();
        if (objTutorial != null)
        {
            m_Fsm = objTutorial.GetComponent<PlayMakerFSM>();
        }
        else
        {
            GameClient.Instance.CreateOutGameTutorial();
            objTutorial = GameClient.Instance.GetOutGame_Tutorial();
            m_Fsm = objTutorial.GetComponent<PlayMakerFSM>();
        }

        nCurrentQuestCode = DummyDataManager.Instance.GameUser.m_nProgressingQuestCode;

        int nChapter = 0;

        // 최대 퀘스트 코드를 넘으면 마지막 챕터를 호출. 13110
        if (MaxQuestCode <= nCurrentQuestCode)
        {
            nChapter = MaxQuestChapter;
        }
        else
        {
            // 퀘스트 10005, 10006, 10008 는 퀘스트 진입 튜토리얼 및 강화 튜토리얼 처리를 위해 강제로 보여준다.
            if (nCurrentQuestCode != FirstTutorialQuestCode &&
                nCurrentQuestCode != SecondTutorialQuestCode &&
                nCurrentQuestCode != UpgradeTutorialQuestCode)
            {
                nChapter = DataManager.Instance.GetMissionChapter(0, nCurrentQuestCode);
            }
        }

        // Fill, refresh, then scroll: PanelMoveStart needs the entries in place to find the
        // current one.
        SetQuestList(nChapter);

        if (m_Panel != null)
        {
            m_Panel.Refresh();
        }

        PanelMoveStart();
    }


    void UpdateAchievementList(List<CAchievementList> achieveList)
    {
        // The stored achievements are cleared before the new list is copied in.
        DummyDataManager.Instance.AchievementList.ClearAchieveList();

        foreach (CAchievementList data in achieveList)
        {
            // Type 0 entries set the progress code, and the last one in the list wins. All other
            // types are stored, keyed by their code.
            if (0 == data.type)
            {
                nCurrentQuestCode = DummyDataManager.Instance.GameUser.m_nProgressingQuestCode = data.code;
                continue;
            }
            //업적리스트를 메모리에 올려둔다;
            DummyDataManager.Instance.AchievementList.AddAchievement(data.code, new CAchievementList(data.code, data.type, data.missionType, data.count, data.check, data.updateDate));
        }

        // Lists chapter 1 with the new progress, then refreshes the panel and scrolls, as at the
        // end of LoadInitializer.
        SetQuestList(1);

        if (m_Panel != null)
        {
            m_Panel.Refresh();
        }

        PanelMoveStart();
    }

}
