/*
 * Runs the screen shown before a PvP match: a 3D preview of the player's character and two friend
 * characters, a buff item toggle that charges or refunds gold and crystal, and the start button
 * that checks tickets and the equipped weapon, fetches the win streak and starts matchmaking.
 * OnCreate builds the three CharacterStage slots and the friend-select popup once. Each Show
 * rebuilds the models from PVPGameMode's MyInfo, FriendInfo1 and FriendInfo2 and resets the buff
 * codes, and Hide destroys the models again. Friends picked in SelectFriend are written back into
 * FriendInfo1/FriendInfo2 so later screens can use them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;




public class PVPReady : Shop
{
    /// <summary>
    /// Holds the UI pieces of one character slot and the model currently shown in it; at most one
    /// Model per slot is kept, and callers destroy the old one before a new one is built.
    /// </summary>
    sealed class CharacterStage
    {
        /// <summary>
        /// The level label, name label and shadow are optional and stay null if their child is
        /// missing. The shadow is hidden at once. ModelParent is looked up without a check, so
        /// model creation depends on "Character_position" existing.
        /// </summary>
        public CharacterStage(Transform root)
        {
            Transform findlevel = root.FindChild("Text_level");
            if (findlevel != null)
                Level = findlevel.GetComponent<UILabel>();


            Transform findname = root.FindChild("Text_Name");
            if (findname != null)
                Name = findname.GetComponent<UILabel>();

            
            Transform findshaow = root.FindChild("Shadow_1");
            if ( null != findshaow)
            {
                Shadow = findshaow.gameObject;
                Shadow.SetActive(false);
            }

            ModelParent = root.FindChild("Character_position");
        }

        public UILabel Level;       // 캐릭터 레벨
        public UILabel Name;        // 캐릭터 이름
        public GameObject Shadow;   // 가짜 그림자
        public Transform ModelParent; // 프리팹을 붙일 Parent
        public GameObject Model;    // 생성한 프리팹
    }

    CharacterStage MyCharacter;
    /// <summary>
    /// Friend slots in display order: index 0 is "character2" and index 1 is "character3", matching
    /// FriendInfo1 and FriendInfo2.
    /// </summary>
    List<CharacterStage> characterList = new List<CharacterStage>();

    SelectFriend SelectFriendPopup;
    /// <summary>
    /// One buff code per slot, GlobalVar.MaxItemCount long. InitBuffItem resets every entry to -1
    /// on each Show, and SetBuffItem fills slots 0 to 3 by buff type.
    /// </summary>
    SecureValues.SecureInt[] m_nBuffCode; // 버프 코드
    MessageBox waitMessageBox = null; //대전 상대 검색 팝업

    public override void OnCreate()
    {
        // Registers this page with UIShopManager under ePVPReady so GetPage and other page lookups
        // can reach it.
        UIShopManager.Instance.Add(eShopType.ePVPReady, this);      

        Transform CharArea = root.transform.FindChild("Characters");
        MyCharacter = new CharacterStage(CharArea.FindChild("Mycharacter"));
        characterList.Add(new CharacterStage(CharArea.FindChild("character2")));
        characterList.Add(new CharacterStage(CharArea.FindChild("character3")));

        SelectFriendPopup = root.transform.FindChild("Frame").FindChild("Popup").FindChild("PopupSelectfriend").GetComponent<SelectFriend>();
        SelectFriendPopup.Init();

        GameObject target = root.transform.FindChild("UI").FindChild("Button_PVPstart").gameObject;
        // Key 19 is added only when absent, so running OnCreate again keeps the existing entry
        // instead of adding a second one.
        if (false == UIMainManager.Instance.TargetList.ContainsKey(19))
            UIMainManager.Instance.TargetList.Add(19, target);        
    }

    void FriendSummon()
    {
        SelectFriendPopup.Show(RegistFriendInfo);
    }

    /// <summary>
    /// The running index puts helper i into friend slot i. Because index++ runs even when
    /// LoadFriendModel returns early on a null helper, a null entry leaves its slot untouched and
    /// later helpers keep their positions.
    /// </summary>
    void RegistFriendInfo(List<HelperInfo> helpers)
    {
        int index = 0;
        foreach (HelperInfo info in helpers)
        {
            LoadFriendModel(info, index++);
        }

        // Only the first two helpers are copied into FriendInfo1 and FriendInfo2; with one helper,
        // FriendInfo2 keeps its previous contents.
        if (1 <= helpers.Count)
            WeaponSetFromCHelperInfo(PVPGameMode.Instance.FriendInfo1, helpers[0]);
        if (2 <= helpers.Count)
            WeaponSetFromCHelperInfo(PVPGameMode.Instance.FriendInfo2, helpers[1]);
    }

    /// <summary>
    /// Copies a helper's nickname, character, weapon and five armor/accessory codes, levels and
    /// option arrays field by field into the given set. The set is changed in place, so passing
    /// PVPGameMode's FriendInfo objects updates them directly. pI is always reset to 0.
    /// </summary>
    void WeaponSetFromCHelperInfo(FenretoRanking.ExtraInfo.WeaponSet set, HelperInfo info)
    {
        set.usn = info.friendUSN;

        set.n = info.nickName;

        set.cI = info.nCharacterCode;
        set.cL = info.nCharacterLevel;

        set.wI = info.nWeaponCode;
        set.wL = info.nWeaponLevel;
        set.WeaponOptionDataArray = info.WeaponOptionDataArray;

        set.mI = info.nBodyCode;
        set.mL = info.nBodyLev;
        set.BodyOptionDataArray = info.BodyOptionDataArray;

        set.hI = info.nHelmetCode;
        set.hL = info.nHelmetLev;
        set.HelmetOptionDataArray = info.HelmetOptionDataArray;

        set.aI = info.nGlovesCode;
        set.aL = info.nGlovesLev;
        set.GlovesOptionDataArray = info.GlovesOptionDataArray;

        set.bI = info.nShoesCode;
        set.bL = info.nShoesLev;
        set.ShoesOptionDataArray = info.ShoesOptionDataArray;

        set.nI = info.nAccessoryClass;
        set.nL = info.nAccessoryLevel;
        set.AccessoryOptionDataArray = info.AccessoryOptionDataArray;

        set.pI = 0;
    }

    /// <summary>
    /// Replaces the model in friend slot index with the helper's character, then applies its weapon
    /// and armor meshes and shows its name and level. Unlike the WeaponSet overload of
    /// _CreateModel, it writes to the slot's stored Name/Level labels, so those labels must have
    /// been found in the constructor.
    /// </summary>
    void LoadFriendModel(HelperInfo friendInfo, int index)
    {
        if (null == friendInfo) return;

        CharacterStage ch = characterList[index];

		if (null != ch.Model) {
			GameObject.Destroy(ch.Model);
		}

        _CreateModel(ch, friendInfo.nCharacterCode);
        ch.Name.text = friendInfo.nickName;
        ch.Name.gameObject.SetActive(true);

        UIShopManager.Instance.EquipUpdate((eCharacterCode)friendInfo.nCharacterCode, ch.Model, -1, friendInfo.nWeaponCode);
        UIShopManager.Instance.InitAromrMeshData(ch.Model, friendInfo.nCharacterCode, friendInfo.nBodyCode, friendInfo.nHelmetCode, friendInfo.nGlovesCode, friendInfo.nShoesCode);

        ch.Level.text = "Lv." + friendInfo.nCharacterLevel.ToString();
        ch.Level.gameObject.SetActive(true);
    }

    void _CreateModel(CharacterStage character, int code)
    {
        // Character data is always read at level 1 here, since only the model prefab name and item
        // code are needed.
        CharacterData_TorraLor server_data = DataManager.Instance.GetCharacterData(code, 1);
        character.Model = Instantiate(AssetBundleManager.Instance.GetCharModelBase(server_data.ModelPrefName, (eCharacterCode)server_data.ItemCode)) as GameObject;

        // The parent is set first so the local position, rotation and scale that follow are
        // relative to ModelParent, which puts the model at the slot's origin at unit scale.
        character.Model.transform.parent = character.ModelParent;
		character.Model.transform.localPosition = Vector3.zero;
		character.Model.transform.localRotation = Quaternion.identity;
		character.Model.transform.localScale = Vector3.one;

        // A SpinWithMouse component is added to the inner PlayerTotalSet model only if it has
        // none, so a reused prefab never gets two.
        SpinWithMouse spin = character.Model.GetComponent<PlayerTotalSet>().Model.gameObject.GetComponent<SpinWithMouse>();
        if (null == spin)
            spin = character.Model.GetComponent<PlayerTotalSet>().Model.gameObject.AddComponent<SpinWithMouse>();

        // These named child objects are switched off on every preview model; the prefab must
        // contain all of them because each Find result is used without a null check.
        character.Model.transform.Find("Cape").gameObject.SetActive(false);
        character.Model.transform.Find("Armor_Left_01_2").gameObject.SetActive(false);
        character.Model.transform.Find("Helmet_connect20_Helmet_01_3").gameObject.SetActive(false);
        character.Model.transform.Find("Helmet_connect20_face_Helmet_01_3").gameObject.SetActive(false);
        character.Model.transform.Find("Gloves_Right_connetR_2D_02_3D_08_3").gameObject.SetActive(false);
        character.Model.transform.Find("Shoes_Right_connet_Right_2_3D_00_3_3").gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds an InGameFriendData with fixed codes for slot 0 or 1, shows it in that slot and
    /// appends it to InGameData.listFriendsEquip. Indexes at or beyond the slot count return before
    /// anything is destroyed. Any other index that passes the check keeps the default data.
    /// </summary>
    void TempPushFriendList(int _idx)
    {
        if (characterList.Count <= _idx) return;

        InGameFriendData friendData = new InGameFriendData();
        CharacterStage ch = characterList[_idx];

        if (null != ch.Model) GameObject.Destroy(ch.Model);

        if (_idx == 0)
        {
            friendData.FriendUSN = 100307;
            friendData.CharItemInfo.Character.Code = 1000200;
            friendData.CharItemInfo.Character.Level = 30;
            friendData.CharItemInfo.Weapon.Clear();
            friendData.CharItemInfo.Weapon.Code = 2037900;
            friendData.CharItemInfo.Weapon.Level = 5;
            friendData.CharItemInfo.Body.Clear();
            friendData.CharItemInfo.Helmet.Clear();
            friendData.CharItemInfo.Gloves.Clear();
            friendData.CharItemInfo.Shoes.Clear();
            friendData.CharItemInfo.Accessory.Clear();
            friendData.CharItemInfo.Pet.Code = 0;
            friendData.recommand = -1;
        }
        else if (_idx == 1)
        {
            friendData.FriendUSN = 100308;
            friendData.CharItemInfo.Character.Code = 1000300;
            friendData.CharItemInfo.Character.Level = 30;
            friendData.CharItemInfo.Weapon.Clear();
            friendData.CharItemInfo.Weapon.Code = 2043300;
            friendData.CharItemInfo.Weapon.Level = 5;
            friendData.CharItemInfo.Body.Clear();
            friendData.CharItemInfo.Helmet.Clear();
            friendData.CharItemInfo.Gloves.Clear();
            friendData.CharItemInfo.Shoes.Clear();
            friendData.CharItemInfo.Accessory.Clear();
            friendData.CharItemInfo.Pet.Code = 0;
            friendData.recommand = -1;
        }

        _CreateModel(ch, friendData.CharItemInfo.Character.Code);
        UIShopManager.Instance.EquipUpdate((eCharacterCode)friendData.CharItemInfo.Character.Code, ch.Model, -1, friendData.CharItemInfo.Weapon.Code);
        UIShopManager.Instance.InitAromrMeshData(ch.Model, friendData.CharItemInfo.Character.Code, friendData.CharItemInfo.Body.Code, friendData.CharItemInfo.Helmet.Code, friendData.CharItemInfo.Gloves.Code, friendData.CharItemInfo.Shoes.Code);

        InGameData.listFriendsEquip.Add(friendData);
    }

    /// <summary>
    /// Rebuilds a slot entirely from a WeaponSet: destroys any existing model, creates the base
    /// model, applies weapon and armor meshes, then fills the name and level labels. A null stage
    /// is ignored, but weaponset must not be null.
    /// </summary>
    void _CreateModel(CharacterStage ch, FenretoRanking.ExtraInfo.WeaponSet weaponset)
    {
        if (null == ch)   return;

        if (null != ch.Model)
            GameObject.Destroy(ch.Model);

        CharacterData_TorraLor server_data = DataManager.Instance.GetCharacterData(weaponset.cI, 1);
        ch.Model = Instantiate(AssetBundleManager.Instance.GetCharModelBase(server_data.ModelPrefName, (eCharacterCode)server_data.ItemCode)) as GameObject;

        ch.Model.transform.parent = ch.ModelParent;
		ch.Model.transform.localPosition = Vector3.zero;
		ch.Model.transform.localScale = Vector3.one;
		ch.Model.transform.localRotation = Quaternion.identity;        

        SpinWithMouse spin = ch.Model.GetComponent<PlayerTotalSet>().Model.gameObject.GetComponent<SpinWithMouse>();
        if (null == spin)
            spin = ch.Model.GetComponent<PlayerTotalSet>().Model.gameObject.AddComponent<SpinWithMouse>();

        ch.Model.transform.Find("Cape").gameObject.SetActive(false);
        ch.Model.transform.Find("Armor_Left_01_2").gameObject.SetActive(false);
        ch.Model.transform.Find("Helmet_connect20_Helmet_01_3").gameObject.SetActive(false);
        ch.Model.transform.Find("Helmet_connect20_face_Helmet_01_3").gameObject.SetActive(false);
        ch.Model.transform.Find("Gloves_Right_connetR_2D_02_3D_08_3").gameObject.SetActive(false);
        ch.Model.transform.Find("Shoes_Right_connet_Right_2_3D_00_3_3").gameObject.SetActive(false);

        // The weapon update takes the character code from the looked-up data, while the armor mesh
        // call uses weaponset.cI directly.
        UIShopManager.Instance.EquipUpdate((eCharacterCode)server_data.ItemCode, ch.Model, -1, weaponset.wI);
        UIShopManager.Instance.InitAromrMeshData(ch.Model, weaponset.cI, weaponset.mI, weaponset.hI, weaponset.aI, weaponset.bI);

        // The labels are searched under ModelParent's parent instead of using the stored
        // CharacterStage labels, and each is set only if it is found.
        UILabel Text_Name = Util.ObjectFunc.GetComponentInGameObject<UILabel>(ch.ModelParent.transform.parent.gameObject, "Text_Name");
        if (null != Text_Name)
        {
            Text_Name.gameObject.SetActive(true);
            Text_Name.text = weaponset.n;
        }

        UILabel Text_Level = Util.ObjectFunc.GetComponentInGameObject<UILabel>(ch.ModelParent.transform.parent.gameObject, "Text_level");
        if (null != Text_Level)
        {
            Text_Level.gameObject.SetActive(true);
            Text_Level.text = "Lv." + weaponset.cL.ToString();
        }
    }

    /// <summary>
    /// The order is: show root, build my model and both friend models from PVPGameMode, clear the
    /// buff selection, then request recommended friends. Each _CreateModel call destroys the slot's
    /// previous model, so showing again does not stack models.
    /// </summary>
    public override void Show()
    {
        root.SetActive(true);

        _CreateModel(MyCharacter, PVPGameMode.Instance.MyInfo);
        _CreateModel(characterList[0], PVPGameMode.Instance.FriendInfo1);
        _CreateModel(characterList[1], PVPGameMode.Instance.FriendInfo2);

        InitBuffItem();

        InitFriends();
    }

    /// <summary>
    /// Release runs before the root is switched off, so the models and the friend popup are cleaned
    /// up even though the page object stays.
    /// </summary>
    public override void Hide()
    {
        Release();
        root.SetActive(false);
    }

    void InitFriends()
    {
        string Game_Code = FenretoRanking.GameCode_Init;
        string Ranking_Mode = FenretoRanking.GetCurrentRankMode();
        string Player_ID = DummyDataManager.Instance.DefalutUserInfo.PlayerID;

        // The recommended-friend list is requested asynchronously with the fixed arguments 2, 20
        // and 0. A null result is dropped without feedback, and a valid one is handed to
        // HelperManager for the friend-select popup.
        FenretoRankingRecommendFriendList.Request(
                Game_Code,
                Ranking_Mode,
                Player_ID,
                2,
                20,
                0,
                (res) =>
                {
                    if (null == res)
                        return;
					
					GameClient.HelperManager.AddRecommendFriend(res);
                }
            );
    }

    void InitBuffItem()
    {
        m_nBuffCode = new SecureValues.SecureInt[GlobalVar.MaxItemCount];

        for (int i = 0; i < GlobalVar.MaxItemCount; i++)
            m_nBuffCode[i] = new SecureValues.SecureInt(-1);
    }

    /// <summary>
    /// Destroys the friend models, releases the friend popup and destroys the player's model. The
    /// Model references are not cleared here; the next Show replaces them.
    /// </summary>
    void Release()
    {
        foreach (CharacterStage stage in characterList)
        {
            GameObject.Destroy(stage.Model);
        }

        if (null != SelectFriendPopup)
            SelectFriendPopup.Release();

        if (null != MyCharacter)
            GameObject.Destroy(MyCharacter.Model);
    }

    void GameStart()
    {
        GameStartProc();
    }

    /// <summary>
    /// Checks run in order and each one can stop the start: a 1vs1 ticket must remain (only in
    /// E_GM_PVP_1vs1 mode), the current character must be in the inventory, and it must have a
    /// weapon equipped. After that the win streak is fetched and matchmaking starts.
    /// </summary>
    public void GameStartProc()
    {
        #region 입장권 갯수체크
        if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
        {
            // 1대1 입장권이 남아있는지 체크
            if (DummyDataManager.Instance.GameUser.Battle1vs1Ticket < 1)
            {
                NotEnoughBox.Show(eSaleType.Portal, null, StringTable.Get(eText.InsufficientItem), true);
                return;
            }
        }
        #endregion

        #region 목검 인벤에 진입 못하게 막음
        // 프롤로그때 지급한 목검은 보유에서 배제 하고자 함.
        CCharacter character;
        // The character is looked up by the code in InGameData.CharItemInfo; if it is not there,
        // the start stops without any message.
        character = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CharItemInfo.Character.Code];
        if (null == character)
            return;

        // m_nWeaponISN of -1 means no weapon is equipped. The friend popup is hidden first, and
        // confirming the message box opens the inventory page.
        if (-1 == character.m_nWeaponISN)
        {
            SelectFriendPopup.Hide();
            MessageBox messageBox = MessageBox.Show(null,
                                                    StringTable.Get(eText.NotEquipWeapon),
                                                    true,
                                                    () => { UIShopManager.Instance.GetPage(eShopType.eInventory).OnClick(); },
                                                    null,
                                                    MessageBox.PopupDepth.RefPrefab);
            return;
        }
        #endregion

        string Game_Code = FenretoRanking.GameCode_Init;
        string Ranking_Mode =FenretoRanking.GetCurrentRankMode();
        string Player_ID = DummyDataManager.Instance.DefalutUserInfo.PlayerID;
        // WinCount is reset before the request, so a null response or unreadable extraInfo starts
        // the match with a streak of 0.
        PVPGameMode.Instance.WinCount = 0;
        FenretoRanking.RequestMyScore(
            Game_Code,
            Ranking_Mode,
            Player_ID,
            0,
            (res) =>
            {
                if( res != null )
                {
                    FenretoRanking.ExtraInfo info = JsonParse.Deserialize<FenretoRanking.ExtraInfo>(res.extraInfo);
                    if( info != null )
                        PVPGameMode.Instance.WinCount = info.winningStreak;
                }

				// Matchmaking starts from inside the callback whether or not the score lookup
				// returned data, so it always follows the response.
				StartCoroutine(WaitMatchingProc());
            }
       );

    }

    #region 대전 참여자 검색
    /// <summary>
    /// Ends on its first step, so starting it has no further effect.
    /// </summary>
    IEnumerator WaitMatchingProc()
    {
        yield break;
    }
    #endregion 대전 참여자 검색

    /// <summary>
    /// The slot index comes from the last character of the toggle object's name, minus one; for a
    /// name ending in "3", '3' - '0' - 1 gives 2, which selects UserBuybuffData[2]. Indexes at or
    /// past the purchasable buff count are ignored.
    /// </summary>
    void SetBuffItem(MessageArg _arg)
    {
        GameObject obj = _arg.gameObject;

        string ibjname = obj.gameObject.name;
        char idx = ibjname[ibjname.Length - 1];
        int nIndx = (idx - '0') - 1;

        if (nIndx >= DataManager.Instance.UserBuybuffData.Length)
            return;

        #region 버프아이템 적용 & 아이템 캐스팅 유효성 체크
        BuffData_TorraLor data = DataManager.Instance.UserBuybuffData[nIndx];

        CCharacter character;
        character = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CharItemInfo.Character.Code];

        // A buff is priced in either gold or crystal, so one of these two costs is always 0. For
        // example, a gold-priced buff gets Gold = GetBuffCost(itemLevel, 1) and Crystal = 0.
        int Gold = data.SaleType == eSaleType.Gold ? DataManager.Instance.GetBuffCost((int)character.ItemLevel, 1) : 0;
        int Crystal = data.SaleType == eSaleType.Crystal ? DataManager.Instance.GetBuffCost((int)character.ItemLevel, 1) : 0;

        // A disabled active sprite marks the buff as not bought, so the toggle value is forced to
        // false; this sends the flow into the buying branch below.
        if (false == obj.GetComponent<UIToggle>().activeSprite.enabled)
            obj.GetComponent<UIToggle>().value = false;

        obj.GetComponent<UIToggle>().activeSprite.enabled = true;
        #endregion


        // toggleCheck 0 means buy: check and deduct gold, then crystal, refresh the top bar and
        // show the buff name. toggleCheck 1 means cancel: refund both amounts. After either branch
        // toggleCheck holds the new state (1 bought, 0 cancelled).
        int toggleCheck = 0;
        if (obj.GetComponent<UIToggle>().value == false)
            toggleCheck = 0;
        else
            toggleCheck = 1;

        if (toggleCheck == 0)
        {
            // 골드 체크
            if (false == UIShopManager.Instance.IsEnoughGold(Gold))
            {
                SelectFriendPopup.Hide();
                NotEnoughBox.Show(eSaleType.Gold, null, StringTable.Get(eText.InsufficientItem), true);
                // When funds are short, the active sprite is switched back off so the next click
                // is treated as a fresh purchase attempt.
                obj.GetComponent<UIToggle>().activeSprite.enabled = false;
                return;
            }
            else
            {
                DummyDataManager.Instance.GameUser.m_nGold -= Gold;
            }

            // 크리스탈 체크
            if (false == UIShopManager.Instance.IsEnoughCrystal(Crystal))
            {
                SelectFriendPopup.Hide();
                NotEnoughBox.Show(eSaleType.Crystal, null, StringTable.Get(eText.InsufficientItem), true);
                obj.GetComponent<UIToggle>().activeSprite.enabled = false;
                return;
            }
            else
            {
                DummyDataManager.Instance.GameUser.m_nCrystal -= Crystal;
            }

            UITopManager.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
            UITopManager.Instance.UpdateCrystalLabel(DummyDataManager.Instance.GameUser.m_nCrystal);

            root.transform.FindChild("Buff_Name").GetComponent<UILabel>().text = data.Name;
            toggleCheck = 1;
        }
        else
        {
            DummyDataManager.Instance.GameUser.m_nGold += Gold;
            DummyDataManager.Instance.GameUser.m_nCrystal += Crystal;

            UITopManager.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
            UITopManager.Instance.UpdateCrystalLabel(DummyDataManager.Instance.GameUser.m_nCrystal);

            root.transform.FindChild("Buff_Name").GetComponent<UILabel>().text = data.Name;
            toggleCheck = 0;
        }

        // Buff types map to fixed code slots 0 to 3, and both HP types share slot 2. The code is
        // written whether the buff was bought or cancelled. Only AutoSkill also records the
        // bought/cancelled state in InGameData.Buff_ItemValue at the slot index.
        eBuffType Buff_Type = (eBuffType)data.BuffType;
        switch (Buff_Type)
        {
            case eBuffType.IncreasAttack:
                m_nBuffCode[0].set(data.TypeCode);
                break;
            case eBuffType.IncreasDefence:
                m_nBuffCode[1].set(data.TypeCode);
                break;
            case eBuffType.IncreaseHP_Persent:
            case eBuffType.IncreaseHP_Absolute:
                m_nBuffCode[2].set(data.TypeCode);
                break;
            case eBuffType.AutoSkill:
                m_nBuffCode[3].set(data.TypeCode);
                InGameData.Buff_ItemValue[nIndx].set(toggleCheck);
                break;
        }
    }

    /// <summary>
    /// Switches the main UI to the loading camera, hides every land object except PVELand (which
    /// gets the PvP icon), clears the random raid buff for the current game mode, and starts
    /// loading the "InGame" scene asynchronously before turning off the top fade.
    /// </summary>
    void EnterBattleGame()
    {
        UIMainManager.Instance.ChangeSceneCamera(ESceneState.E_SS_LOADING);
        UIMainManager.Instance.NorthLand.SetActive(false);
        UIMainManager.Instance.EastLand.SetActive(false);
        UIMainManager.Instance.ICELand.SetActive(false);
        UIMainManager.Instance.FrameLand.SetActive(false);
        UIMainManager.Instance.SkyLand.SetActive(false);
        UIMainManager.Instance.BossRaid.SetActive(false);
        UIMainManager.Instance.PVELand.SetActive(true);

        DummyDataManager.Instance.GameUser.m_nBossRaid_RandomBuff_TypeCode = -1;

        InGameData.RandomBuffItem[GlobalVar.GameMode] = null;

        UITopManager.Instance.CurrnetStage.SetActive(false);
        UIMainManager.Instance.PVELand.GetComponent<UISprite>().spriteName = "Battle_Mini_Icon_PVP";

        UnityEngine.AsyncOperation async = Application.LoadLevelAsync("InGame");

        UITopManager.Instance.FadeOut.gameObject.SetActive(false);
        UITopManager.Instance.FadeOut.Play(false);
    }

    void ClosePopup()
    {
        CloseFade();
        root.transform.FindChild("Frame").FindChild("ButtonPopupClose").gameObject.SetActive(false);
    }

    #region 대전 참여자 없음 Popup 버튼 이벤트
    /// <summary>
    /// Hide runs before the inventory page opens, so the preview models are destroyed and this
    /// page's root is off when the other page shows.
    /// </summary>
    void MoveInven()
    {
        // 나의 대전 대기 페이지 숨기기
        Hide();

        CloseFade();

        UIShopManager.Instance.GetPage(eShopType.eInventory).OnClick();
        root.transform.FindChild("Frame").FindChild("Popup/PopupNotEnoughGamer").gameObject.SetActive(false);
    }

    void MoveShop()
    {
        // 나의 대전 대기 페이지 숨기기
        Hide();

        CloseFade();

        UIShopManager.Instance.GetPage(eShopType.eShop).OnClick();
        root.transform.FindChild("Frame").FindChild("Popup/PopupNotEnoughGamer").gameObject.SetActive(false);
    }

    public void _NotPotalPopupCancel()
    {
        CloseFade();
        root.transform.FindChild("Frame").FindChild("Popup/PopupNotEnoughGamer").gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns off the shared top-bar fade and plays it in reverse; every popup close path here ends
    /// with this call.
    /// </summary>
    void CloseFade()
    {
        TweenAlpha target = UITopManager.Instance.FadeOut;
        target.gameObject.SetActive(false);
        target.Play(false);
    }
    #endregion 대전 참여자 없음 Popup 버튼 이벤트
}
