/*
 * Runs the weapon tab of an NGUI inventory. It builds one grid slot per weapon item, styles each
 * slot from weapon table data, and keeps the slot's block, dim, select and registration markers in
 * line with the current character and the smithy page. Every slot GameObject is named by its
 * item's ISN, and popups, selection and unregistering use that name to find the item again. A
 * click goes through OnPopup, which stores the chosen item in the inherited userItem field;
 * selling, registering, equipping and clearing then read userItem, so OnPopup, SetEquipISN or
 * GetAutoEquipISN must run first. Equip and clear paths update the character record, InGameData
 * and the preview model, then CheckAllItemState refreshes every slot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Weapon variant of AbInventory; m_Slots, m_Grid, m_Panel, m_Popup, m_Tab and userItem are not
/// declared here and come from the base, so every member below works through that shared state.
/// </summary>
public class WeaponInven : AbInventory {

    /// <summary>
    /// Capacity comes from the user's m_nMaxInvenWeapon at construction time, so a later change to
    /// that value is not seen by this instance through this call.
    /// </summary>
    public WeaponInven(GameObject tab, UIPanel panel, UIGrid grid, Popup popup, TweenAlpha Fadeout) : base(ItemType.eWeapon, tab, DummyDataManager.Instance.GameUser.m_nMaxInvenWeapon, 28, panel, grid, popup, Fadeout) 
	{
        m_Panel.gameObject.SetActive(true);

        // The slot prefab is a sibling of the panel; it must be resolved here because Add clones
        // m_Prefab for every item and would have nothing to clone otherwise.
        m_Prefab = m_Panel.transform.parent.Find("WeaponInvenPrefab").gameObject;

        // Constructing this tab switches the global inventory state to the weapon inventory, which
        // Hide, OnPopup, SetInfo and ClearSlot later branch on.
        InGameData.InvenState = e_InvenState.e_WEAPON_INVEN;

        // Registers the popup's seven action buttons by type, each looked up by child name under
        // "Buttons"; ActiveButton later shows subsets of these by ePopupButton value.
        Transform myRoot = m_Popup.Root.FindChild("Buttons");
        m_Popup.AddBtn(EBtnType.eBtn_Equip, myRoot.FindChild("BtnEquipment").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Clear, myRoot.FindChild("BtnClear").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Sell, myRoot.FindChild("BtnSell").gameObject);

        m_Popup.AddBtn(EBtnType.eBtn_Regist, myRoot.FindChild("BtnRegist").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_UnRegist, myRoot.FindChild("BtnUnregist").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Confirm, myRoot.FindChild("BtnConfirm").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Close, myRoot.FindChild("BtnClose").gameObject);
	}

    /// <summary>
    /// Shows or hides the panel; only a start call also forces the tab toggle on, and both paths
    /// refresh ownership and smithy blocking on all slots.
    /// </summary>
    public override void Show(bool isStart)  
	{
		m_Panel.gameObject.SetActive(isStart);
        if (isStart == true)
        {
            m_Tab.GetComponent<UIToggle>().value = true;
        }
        CheckAllItemState();
    }
    /// <summary>
    /// Hides the panel; when the global state is the pet inventory the tab's toggle is put back
    /// into UIToggle.list and the tab itself is deactivated.
    /// </summary>
    public override void Hide() 
	{
		m_Panel.gameObject.SetActive(false);

        if (InGameData.InvenState == e_InvenState.e_PET_INVEN)
        {
            UIToggle.list.Add(m_Tab.GetComponent<UIToggle>());
            m_Tab.SetActive(false);
        }
    }

    /// <summary>
    /// Creates one grid slot for an item; when IsFull is true nothing is created and the item gets
    /// no slot.
    /// </summary>
    public override void Add(CItem item) 
	{
		if(IsFull == true) return;
        // widgetsAreStatic is saved, turned off while the new widget is built, and put back on
        // both the failure and success paths so the panel ends in its earlier mode.
        bool isAutoReposition = m_Panel.widgetsAreStatic;
        m_Panel.widgetsAreStatic = false;
		GameObject newComponent = Instantiate(m_Prefab) as GameObject;
		// The ISN string becomes the slot name; OnPopup, UnRegistMaterial, SetSelectMark and
		// GetSelectedItemISN all find or parse items through this name.
		newComponent.transform.name = item.ISN.ToString();
		newComponent.transform.parent = m_Grid.transform;
		newComponent.transform.localPosition = Vector3.zero;
		newComponent.transform.localScale = Vector3.one;
		
		// _MakeInfo destroys the clone itself when the weapon code has no table entry, so only the
		// panel flag needs restoring before leaving.
		if(_MakeInfo(item, newComponent) == false) 
		{
			m_Panel.widgetsAreStatic = isAutoReposition;
			return;
		}
		// The slot is recorded as equipped when the item's EquipCharacterCode is above zero;
		// ClearSlot later flips isEquip back to false.
		int idx = m_Slots.Add(new InvenSlot(( item.EquipCharacterCode > 0), newComponent, item.ISN));
        m_Panel.widgetsAreStatic = isAutoReposition;
    }

    public override void Clear() 
	{
        AllRemove();
    }

    /// <summary>
    /// Fills one slot from the weapon table and the item; returns false, after destroying the slot
    /// object, when the item code has no weapon data.
    /// </summary>
    private bool _MakeInfo(CItem item, GameObject component) 
	{
		WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(item.ItemCode);
		if(weaponData == null) 
		{
			Destroy(component);
			return false;
		}

        // The new badge follows item.NewFlag; TabNewIconSet later scans these badges to decide the
        // tab's own badge.
        GameObject NewIcon = component.transform.Find("NewIcon").gameObject;
        if (NewIcon != null)
        {
			NewIcon.SetActive(item.NewFlag);
        }
        
        UILabel LevelLabel      = component.transform.Find("LevelLabel").GetComponent<UILabel>();
        UISprite itemLevelClass = component.transform.Find("ItemLevelClass").GetComponent<UISprite>();
        UILabel itemType  		= component.transform.Find("ItemLabel").GetComponent<UILabel>();
        UILabel itemName        = component.transform.Find("ItemName").GetComponent<UILabel>();
        UISprite ItemSprite     = component.transform.Find("ItemBase").GetComponent<UISprite>();
        UISprite WeaponSprite   = component.transform.Find("ItemImage").GetComponent<UISprite>();
        UISprite LevelSprite    = component.transform.Find("ItemBackground").GetComponent<UISprite>();

        UIGrid AbilityGrid      = component.transform.Find("Ability").Find("AbilityGrid").GetComponent<UIGrid>();
        UILabel AbilityLabel    = component.transform.Find("Ability").Find("AbilityBack").Find("AbilityLabel").GetComponent<UILabel>();



        LevelLabel.text = item.ItemLevel.ToString();
        if (LevelSprite != null)
        {
            // The level picks a band of ten: level 27 gives 27 / 10 = 2 and the Level20 color and
            // background, while level 7 gives 0 and the Level01 pair.
            int tempLevel = item.ItemLevel / 10;
            switch (tempLevel)
            {
                case 0:
                    LevelLabel.color = GlobalVar.BackgoundLevel01Color;
                    LevelSprite.spriteName = "Item_Background_01";
                    break;
                case 1:
                    LevelLabel.color = GlobalVar.BackgoundLevel10Color;
                    LevelSprite.spriteName = "Item_Background_10";
                    break;
                case 2:
                    LevelLabel.color = GlobalVar.BackgoundLevel20Color;
                    LevelSprite.spriteName = "Item_Background_20";
                    break;
                case 3:
                    LevelLabel.color = GlobalVar.BackgoundLevel30Color;
                    LevelSprite.spriteName = "Item_Background_30";
                    break;
                case 4:
                    LevelLabel.color = GlobalVar.BackgoundLevel40Color;
                    LevelSprite.spriteName = "Item_Background_40";
                    break;
                // Every band from 4 upward shares the Level40 pair, so level 45 and level 93 look
                // the same.
                default:
                    LevelLabel.color = GlobalVar.BackgoundLevel40Color;
                    LevelSprite.spriteName = "Item_Background_40";
                    break;
            }
        }
        itemName.text   = weaponData.Name;
        // The class sprite name is the eItemClass enum name itself, so the atlas needs sprites
        // named after each class value.
        itemLevelClass.spriteName = ((eItemClass)(weaponData.Class)).ToString();

		// Name and type label share the grade color; a class value outside S to E matches no case
		// and leaves the prefab's colors and text.
		switch((eItemClass)(weaponData.Class))
		{
        case eItemClass.S:
            itemName.color = GlobalVar.SGradeColor;
            itemType.color = GlobalVar.SGradeColor;
			itemType.text = StringTable.Get("무기_계급_S");
			break;
		case eItemClass.A:
            itemName.color = GlobalVar.AGradeColor;
            itemType.color = GlobalVar.AGradeColor;
            itemType.text = StringTable.Get("무기_계급_A");
			break;
		case eItemClass.B:
			itemName.color = GlobalVar.BGradeColor;
            itemType.color = GlobalVar.BGradeColor;
            itemType.text = StringTable.Get("무기_계급_B");
			break;
		case eItemClass.C:
            itemName.color = GlobalVar.CGradeColor;
            itemType.color = GlobalVar.CGradeColor;
            itemType.text = StringTable.Get("무기_계급_C");
			break;
		case eItemClass.D:
            itemName.color = GlobalVar.DGradeColor;
            itemType.color = GlobalVar.DGradeColor;
            itemType.text = StringTable.Get("무기_계급_D");
			break;
		case eItemClass.E:
            itemName.color = GlobalVar.EGradeColor;
            itemType.color = GlobalVar.EGradeColor;
            itemType.text = StringTable.Get("무기_계급_E");
			break;
		}

		// The atlas is chosen by the item's onlyCharIdx, so the same icon name resolves in a
		// different atlas per character.
		WeaponSprite.atlas = Util.ObjectFunc.GetWeaponAtlas((byte)item.onlyCharIdx);
        WeaponSprite.spriteName = weaponData.IconName;
        WeaponSprite.MakePixelPerfect();

		// The ability code is derived from the weapon code; if no prop data is found, ItemBase
		// keeps the prefab's sprite.
		int weaponAbilityCode = DataManager.Instance.GetWeaponAblilty(weaponData.Code);
		WeaponPropData weaponPropData = DataManager.Instance.GetWeaponPropData(weaponAbilityCode);
		if(weaponPropData == null) 
		{
			// ability 정보 없음!!!!
		}
		else 
		{
			ItemSprite.spriteName = weaponPropData.IconName;
		}

        // The ability back panel is hidden on every slot, and the grid is flagged to reposition on
        // its next update.
        AbilityLabel.transform.parent.gameObject.SetActive(false);
        AbilityGrid.repositionNow = true;


        // The block overlay shows only when the character currently shown is the one wearing this
        // item.
        component.transform.Find("BlockSprite").gameObject.SetActive(InGameData.CharItemInfo.Character.Code == item.EquipCharacterCode );
        
        // Slot dimming is applied only to equipped items. Unequipped items keep the prefab's alpha.
        if( 0 < item.EquipCharacterCode ) // 현재 장착한 캐릭터용.
        {
            // Full alpha for the current character's own equipped item; an item worn by another
            // character is dimmed to 0.2 for background and name, 0.3 for base and ability icons,
            // 0.4 for the weapon image.
            if(InGameData.CharItemInfo.Character.Code == item.EquipCharacterCode)
            {
                component.transform.Find("ItemBackground").GetComponent<UISprite>().alpha = 1.0f;
                component.transform.Find("ItemName").GetComponent<UILabel>().alpha = 1.0f;
                component.transform.Find("ItemBase").GetComponent<UISprite>().alpha = 1.0f;
                foreach (UISprite aaaa in component.transform.Find("Ability").Find("AbilityGrid").GetComponentsInChildren<UISprite>())
                {
                    aaaa.alpha = 1.0f;
                }
                component.transform.Find("ItemImage").GetComponent<UISprite>().alpha = 1.0f;
            }
            else
            {
                component.transform.Find("ItemBackground").GetComponent<UISprite>().alpha = 0.2f;
                component.transform.Find("ItemName").GetComponent<UILabel>().alpha = 0.2f;
                component.transform.Find("ItemBase").GetComponent<UISprite>().alpha = 0.3f;
                foreach (UISprite aaaa in component.transform.Find("Ability").Find("AbilityGrid").GetComponentsInChildren<UISprite>())
                {
                    aaaa.alpha = 0.3f;
                }
                component.transform.Find("ItemImage").GetComponent<UISprite>().alpha = 0.4f;
            }
        }

        // Smithy registration markers mirror item.Regist; AllUnRegist and UnRegistMaterial later
        // hide them directly.
        component.transform.Find("BaseSelect").gameObject.SetActive(item.Regist == RegistType.eBase);
        component.transform.Find("MaterialSelect").gameObject.SetActive(item.Regist == RegistType.eMaterial);

        return true;
    }

    /// <summary>
    /// Refuses to sell the item the current character is wearing: shows the equipment exception
    /// popup, hides the item popup and returns false; any other item returns true.
    /// </summary>
    public override bool isSell()
    {
        if (userItem.EquipCharacterCode == InGameData.CharItemInfo.Character.Code)
        {
            ExceptionPopup notPermission = m_Popup.Root.transform.parent.FindChild("ExceptionPopup").GetComponent<ExceptionPopup>();
            notPermission.Show(InvenException.EXP_EQUIPMENT, UITopManager.Instance.FadeOut);
            m_Popup.SetActive(false);
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Sells userItem: adds its weapon table SellPrice to gold, refreshes the top bar label, then
    /// removes the item through the base Remove.
    /// </summary>
    public override void SellItem()
    {
        DummyDataManager.Instance.GameUser.m_nGold += DataManager.Instance.GetWeaponData_Code(userItem.ItemCode).SellPrice;
        UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
        Remove(userItem);
    }

    /// <summary>
    /// Same as the parameterless overload but for an explicit item, so userItem is not touched.
    /// </summary>
    public override void SellItem(CItem inItem)
    {
        DummyDataManager.Instance.GameUser.m_nGold += DataManager.Instance.GetWeaponData_Code(inItem.ItemCode).SellPrice;
        UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
        Remove(inItem);
    }


    /// <summary>
    /// Picks the strongest weapon of the current character type: highest combat power wins, equal
    /// power goes to the higher ItemClass, and a full tie keeps the item met first.
    /// </summary>
    CWeaponItem GetAutoEquipItem()
    {
        CWeaponItem maximumPowerItem = null;

        foreach (var wItem in DummyDataManager.Instance.GameUser.GetWeaponInven)
        {
            CWeaponItem item = DummyDataManager.Instance.GameUser.GetWeaponInven[wItem.Key];

            // Weapons for other character types are skipped entirely, so they can never be
            // suggested.
            if (item.onlyCharIdx != GlobalVar.GetCharacterType())
                continue;

            //초기 값 처리
            if (maximumPowerItem == null)
                maximumPowerItem = item;

            // The first candidate is also compared with itself here, which leaves it in place
            // since power and class are equal.
            if (maximumPowerItem.GetCombatPower() > item.GetCombatPower())
                continue;
            else if (maximumPowerItem.GetCombatPower() < item.GetCombatPower())
                maximumPowerItem = item;
            else if (maximumPowerItem.ItemClass < item.ItemClass)
                maximumPowerItem = item;

        }

        // Returns null when no weapon matched the character type or when the winner is an ISN that
        // CheckNudeItemISN reports.
        if (maximumPowerItem == null || DataManager.Instance.CheckNudeItemISN(maximumPowerItem.ISN))        
            return null;

        return maximumPowerItem;
    }


    /// <summary>
    /// Returns the ISN to auto-equip or -1; with 3 weapons in the inventory the result is -1 at
    /// once, with 4 the search runs.
    /// </summary>
    public override long GetAutoEquipISN(int iType)
    {
        //자동 장착도 3번째 칸 이후부터 해야함 그래서 조건 걸어줌
        if (DummyDataManager.Instance.GameUser.GetWeaponInven.Count < 4)
            return -1;

        // A null winner from GetAutoEquipItem also yields -1, so callers only need to test for -1.
        CWeaponItem EquipItem = GetAutoEquipItem();
        if (EquipItem == null)
            return -1;

        if (DataManager.Instance.CheckNudeItemISN(EquipItem.ISN))
           return -1;

        // The chosen item is stored in userItem, so a following Equipment(model) call equips
        // exactly this weapon.
        userItem = EquipItem;
        return EquipItem.ISN;
    }

    /// <summary>
    /// Points userItem at the weapon with the given ISN among the current character type's weapons;
    /// if none matches, userItem keeps its previous value.
    /// </summary>
    public override void SetEquipISN(long isn)
    {
        foreach (var wItem in DummyDataManager.Instance.GameUser.GetWeaponInven)
        {
            CWeaponItem item = DummyDataManager.Instance.GameUser.GetWeaponInven[wItem.Key];

            if (item.onlyCharIdx != GlobalVar.GetCharacterType())
                continue;

            if (item.ISN == isn)
            {
                userItem = item;
                break;
            }
        }
    }

    /// <summary>
    /// Stores the new order and arrange type before sorting, because Arrange and the comparers read
    /// iOrderType and iArrangeType.
    /// </summary>
    public override void ChangeArrange(bool inOrderType, Inventory.eArrangeType inArrangeType)
    {
        iOrderType = inOrderType;
        iArrangeType = inArrangeType;

        // Sorting runs before SetSuggest so the suggestion is applied to the freshly ordered grid.
        Arrange();
        SetSuggest();


        Inventory tempInven = UIManager.Instance.Inventory.obj.GetComponent<Inventory>();
    }


    /// <summary>
    /// Builds three radio rows under parent from the ArrangeRadio prefab and shows one arrow on the
    /// row matching the current arrange type and order.
    /// </summary>
    public override void MakeArrangeCondition(Inventory.eArrangeType arrangeType, bool orderType ,GameObject parent)
    {
        GameObject prefab = Util.ObjectFunc.GetGameObjectInGameObject(ArrangeRadio);

        // The background sprite's height sets the vertical spacing between rows.
        float radioBtnSize = prefab.transform.FindChild("RadioBtnBackground").GetComponent<UISprite>().height;
        
        GameObject DefaultObj = (GameObject)GameObject.Instantiate(prefab);
        DefaultObj.transform.parent = parent.transform;
        // Rows stack by the background height: with a height of 40 the three rows sit at y = 0, 40
        // and 80.
        DefaultObj.transform.localPosition = Vector3.zero + new Vector3(0, radioBtnSize * 0, 0);
        DefaultObj.transform.localRotation = Quaternion.identity;
        DefaultObj.transform.localScale = Vector3.one;
        DefaultObj.transform.FindChild("Title").GetComponent<UILabel>().text = StringTable.Get("정렬_이름");
        DefaultObj.transform.FindChild("ClassArrowPos").gameObject.SetActive(false);
        DefaultObj.transform.FindChild("CombatArrowPos").gameObject.SetActive(false);


        GameObject CombatObject = (GameObject)GameObject.Instantiate(prefab);
        CombatObject.transform.parent = parent.transform;
        CombatObject.transform.localPosition = Vector3.zero + new Vector3(0, radioBtnSize * 1, 0);
        CombatObject.transform.localRotation = Quaternion.identity;
        CombatObject.transform.localScale = Vector3.one;
        CombatObject.transform.FindChild("Title").GetComponent<UILabel>().text = StringTable.Get("정렬_레벨");
        CombatObject.transform.FindChild("ClassArrowPos").gameObject.SetActive(false);
        CombatObject.transform.FindChild("CombatArrowPos").gameObject.SetActive(false);


        GameObject ClassObject = (GameObject)GameObject.Instantiate(prefab);
        ClassObject.transform.parent = parent.transform;
        ClassObject.transform.localPosition = Vector3.zero + new Vector3(0, radioBtnSize * 2, 0);
        ClassObject.transform.localRotation = Quaternion.identity;
        ClassObject.transform.localScale = Vector3.one;
        ClassObject.transform.FindChild("Title").GetComponent<UILabel>().text = StringTable.Get("정렬_계급");
        ClassObject.transform.FindChild("ClassArrowPos").gameObject.SetActive(false);
        ClassObject.transform.FindChild("CombatArrowPos").gameObject.SetActive(false);
        
        // A false orderType turns the arrow 180 degrees about Z; true keeps it unrotated.
        Quaternion currentArrow = Quaternion.identity;
        if (orderType == false)
        {
            currentArrow = Quaternion.Euler(0, 0, 180);
        }

        // e_Class shows the class arrow on the first row, e_CombatPower shows it on the second,
        // and any other type shows the combat arrow on the third row without applying the
        // rotation.
        if (arrangeType == Inventory.eArrangeType.e_Class)
        {
            DefaultObj.transform.FindChild("ClassArrowPos").gameObject.SetActive(true);
            DefaultObj.transform.FindChild("ClassArrowPos").transform.localRotation = currentArrow;
        }
        else if (arrangeType == Inventory.eArrangeType.e_CombatPower)
        {
            CombatObject.transform.FindChild("ClassArrowPos").gameObject.SetActive(true);
            CombatObject.transform.FindChild("ClassArrowPos").transform.localRotation = currentArrow;
        }
        else
        {
            ClassObject.transform.FindChild("CombatArrowPos").gameObject.SetActive(true);
        }
        
        // Row names carry arrange type integers: the first row gets e_CombatPower, the second
        // e_Class, the third e_Defalut; code that reads a row back by name receives these values.
        DefaultObj.name = ((int)Inventory.eArrangeType.e_CombatPower).ToString();
        CombatObject.name = ((int)Inventory.eArrangeType.e_Class).ToString();
        ClassObject.name = ((int)Inventory.eArrangeType.e_Defalut).ToString();
    }



    /// <summary>
    /// Sorts by the current arrange type behind a loading indicator, which is stopped once sorting
    /// is done.
    /// </summary>
    protected override void Arrange()
    {
        IIndicator indicator = IndicatorManager.StartIndicator(string.Empty, false, true);
        ArrangeByType(iArrangeType);
        // repositionNow only flags the grid, so the slots move on the grid's next update rather
        // than at once.
        m_Grid.repositionNow = true;

        indicator.Stop();
    }



    /// <summary>
    /// Moves the popup under the given parent at pos before filling it; OffPopup later puts it back
    /// under m_PopupParent at m_PopupPos.
    /// </summary>
    public override void OnPopup(MessageArg _arg, Transform parent, Vector3 pos)
    {
        m_Popup.Root.parent = parent;
        m_Popup.Root.localPosition = pos;
        OnPopup(_arg);
    }

    /// <summary>
    /// Finds the clicked item by matching each weapon's ISN string with the clicked object's name,
    /// stores it in userItem, then chooses which popup buttons to show.
    /// </summary>
    public override void OnPopup(MessageArg _arg)
    {
        // Every entry is checked and the last match wins; when nothing matches, userItem stays as
        // it was before the click.
        foreach (var itemData in DummyDataManager.Instance.GameUser.GetWeaponInven)
        {
            long isn = itemData.Value.ISN;
            if (isn.ToString() == _arg.gameObject.name)
            {
                userItem = itemData.Value;
            }
        }

        // The popup root is shown before the button choice, so all branches below only decide
        // which buttons appear.
        m_Popup.Root.gameObject.SetActive(true);

        // Unequipped items: in the smithy the choice depends on page and registration state,
        // elsewhere on whether the item fits the current character.
        if (userItem.EquipCharacterCode <= 0)
        {
            if (InGameData.InvenState == e_InvenState.e_SMITHY)
            {
                if (Smithy.Instance.CurrentPage == eSmithyPage.eUpgrade)
                {
                    // On the upgrade page with a base already set, the base item itself gets the
                    // request button and any other item gets the register-material button; both
                    // branches refresh the status window and return early.
                    if (Smithy.Instance.isBaseSlotFill == true)
                    {
                        if (_arg.gameObject.name == Smithy.Instance.GetBaseEntityISN().ToString())
                        {
                            m_Popup.ActiveButton((int)ePopupButton.eRequest);
                            Util.ObjectFunc.GetComponentInGameObject<StatusPopup>(m_Popup.Root.gameObject, "StatusWindow").Refresh(userItem, true);
                            return;
                        }
                        else
                        {
                            m_Popup.ActiveButton((int)ePopupButton.eRegistMaterial);
                            Util.ObjectFunc.GetComponentInGameObject<StatusPopup>(m_Popup.Root.gameObject, "StatusWindow").Refresh(userItem, true);
                            return;
                        }
                    }
                    else if (userItem.Regist == RegistType.eBase || userItem.Regist == RegistType.eMaterial)
                        m_Popup.ActiveButton((int)ePopupButton.eRequest);
                    else
                        m_Popup.ActiveButton((int)ePopupButton.eAll);
                }
                else if (userItem.Regist == RegistType.eBase || userItem.Regist == RegistType.eMaterial)
                    m_Popup.ActiveButton((int)ePopupButton.eRequest);
                else
                    m_Popup.ActiveButton((int)ePopupButton.eAll);
            }
            else
            {


                // Outside the smithy, an item whose onlyCharIdx matches the current character's
                // index offers equip and clear; any other item offers only sell.
                int charIdx = ECharacter.GetCharaterIndex((eCharacterCode)(InGameData.CharItemInfo.Character.Code));
                if (charIdx == userItem.onlyCharIdx)
                {
                    m_Popup.ActiveButton((int)ePopupButton.eSetAndClear);
                }
                else
                {
                    m_Popup.ActiveButton((int)ePopupButton.eSellButton);
                }
            }
        }
        else
        {
            // Equipped items get the combination buttons on level-up, enhance and transcendence
            // pages unless already registered, in which case they get request; everywhere else
            // only clear.
            if (InGameData.InvenState == e_InvenState.e_SMITHY)
            {
                if (Smithy.Instance.CurrentPage == eSmithyPage.eLevelUp || Smithy.Instance.CurrentPage == eSmithyPage.eEnhance || Smithy.Instance.CurrentPage == eSmithyPage.eTranscendence)
                {
                    if (userItem.Regist == RegistType.eBase || userItem.Regist == RegistType.eMaterial)
                    {
                        m_Popup.ActiveButton((int)ePopupButton.eRequest);
                    }
                    else
                    {
                        m_Popup.ActiveButton((int)ePopupButton.eCombination);
                    }
                }
                else
                    m_Popup.ActiveButton((int)ePopupButton.eClearButton);
            }
            else
                m_Popup.ActiveButton((int)ePopupButton.eClearButton);
        }

        // Paths that did not return early refresh the status window with userItem here.
        Util.ObjectFunc.GetComponentInGameObject<StatusPopup>(m_Popup.Root.gameObject, "StatusWindow").Refresh(userItem, true);

    }

    /// <summary>
    /// Registers userItem with the smithy and hooks EnchantResult as the result callback before any
    /// early return, so the callback is set even when the item is already marked success or fail.
    /// </summary>
    public override void Regist()
    {
        ESmithyState eResult = Smithy.Instance.RegistItem(userItem);
        Smithy.Instance.CallBackResult = EnchantResult;

        // An item already marked success or fail leaves the popup and slot states as they are.
        if (userItem.Regist == RegistType.eSuccess || userItem.Regist == RegistType.eFail)
            return;

        // A state other than ESmithyState_Close only hides the popup; ESmithyState_Close goes
        // through OffPopup, which also restores the popup's parent, position and top bar fade.
        if (eResult != ESmithyState.ESmithyState_Close)
            m_Popup.SetActive(false);
        else
            OffPopup();

        CheckAllItemState();
    }


    /// <summary>
    /// Closes the popup before unregistering userItem, then refreshes all slot states.
    /// </summary>
    public override void UnRegist()
    {
        OffPopup();
        Smithy.Instance.UnRegistItem(userItem);
        CheckAllItemState();
    }

    /// <summary>
    /// Hides base and material markers on every grid slot; only the markers change here, not any
    /// item's Regist value.
    /// </summary>
    public override void AllUnRegist()
    {
        for (int i = 0; i < m_Grid.transform.childCount; ++i)
        {
            if (m_Grid.transform.GetChild(i).FindChild("BaseSelect").gameObject.activeSelf || m_Grid.transform.GetChild(i).FindChild("MaterialSelect").gameObject.activeSelf)
            {
                m_Grid.transform.GetChild(i).FindChild("BaseSelect").gameObject.SetActive(false);
                m_Grid.transform.GetChild(i).FindChild("MaterialSelect").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Finds the slot by its ISN name and hides only its material marker.
    /// </summary>
    public override void UnRegistMaterial(long isn)
    {
        m_Grid.transform.FindChild(isn.ToString()).FindChild("MaterialSelect").gameObject.SetActive(false);
    }

    public override bool isEquipment()
    {
        return true;
    }
    /// <summary>
    /// Equips userItem on the current character and updates the preview model; a null model only
    /// resets NudeItemEquipment and equips nothing.
    /// </summary>
    public override void Equipment(GameObject model)
    {
		if(null == model)
		{
            Inventory inven = UIManager.Instance.Inventory.obj.GetComponent<Inventory>();
            inven.NudeItemEquipment= false;
            return;
		}


		CCharacter userCharacter = DummyDataManager.Instance.GetMyCurrentCharater();
		// A character already holding a weapon, with m_nWeaponISN other than -1, has it cleared
		// first so the old slot loses its block and dimming.
		if(userCharacter.m_nWeaponISN != -1)
		{
			CWeaponItem useItem = DummyDataManager.Instance.GameUser.GetWeaponInven[userCharacter.m_nWeaponISN];
			ClearSlot(useItem,0);
		}
		userItem.NewFlag = false;
		// This call sets InGameData.WeaponType and the character's m_nWeaponISN, which the model
		// update and animation lookup below read, so it must come first.
		Equipment(userItem);

        // The model re-attaches its equipment using the weapon ISN recorded for
        // InGameData.CurrentCharacterCSN.
        model.GetComponent<PlayerTotalSet>().Model.GetComponent<EquipmentInfo>().EquipUpdateAll(false, DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN);

        PlayerTotalSet setCom = model.GetComponent<PlayerTotalSet>();
        AnimationClip aniClip = null;
        eWeaponType weaponType = InGameData.WeaponType;

        

        // The basic animation set for this weapon type is loaded on first use and then reused from
        // SetDatas.
        if (setCom.SetDatas[(int)weaponType].BasicAnimation == null)
        {
            setCom.SetDatas[(int)weaponType].Set_BasicAnimation((eCharacterCode)userCharacter.ItemCode, EWeapon.ConvertWType_ToRootWT(weaponType));        
        }
        // The clip used is the first animation of the first set entry, so both lists must hold at
        // least one element.
        aniClip = setCom.SetDatas[(int)weaponType].BasicAnimation.AnimSetData[0].animation[0];

        // The clip is added to the legacy Animation component under its own name before Play,
        // since Play finds clips by name.
        setCom.Model.animation.AddClip(aniClip, aniClip.name);
        bool bCilpPlay = setCom.Model.animation.Play(aniClip.name);
        

        // When the equip came from the nude item flag, the flag is reset and the grid is not
        // re-sorted; otherwise the grid is sorted. SetSuggest runs in both cases.
        Inventory inveninstance = UIManager.Instance.Inventory.obj.GetComponent<Inventory>();
        if (inveninstance.NudeItemEquipment == true)
            inveninstance.NudeItemEquipment = false;
        else
            Arrange();
        SetSuggest();
    }



    /// <summary>
    /// Turns off the top bar fade, returns the popup to its saved parent and position, and hides
    /// it; this undoes the moves made by the three-argument OnPopup.
    /// </summary>
    public override void OffPopup()
    {
        UITopBar.Instance.IsFadeOut(false);
        m_Popup.Root.parent = m_PopupParent;
        m_Popup.Root.localPosition = m_PopupPos;
        m_Popup.SetActive(false);
    }

    /// <summary>
    /// Fills the detail popup for an item from the weapon table, its combat power data, its skills
    /// and its equip state.
    /// </summary>
    protected override void SetInfo(CItem item)
    {
        WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(item.ItemCode);
        string gradeValue = string.Empty;
        string registValue = string.Empty;
        // The grade text is the eItemClass enum name followed by a string table suffix.
        gradeValue = ((eItemClass)(weaponData.Class)).ToString() + StringTable.Get("무기_계급");
        
        if (item.Regist == RegistType.eSuccess || item.Regist == RegistType.eFail)
        {
            if (InGameData.InvenState == e_InvenState.e_SMITHY)
            {
                if (Smithy.Instance.CurrentPage == eSmithyPage.eLevelUp)
                {
                    if (item.Regist == RegistType.eSuccess)
                        registValue = StringTable.Get("능력치_상승");
                    else
                        registValue = StringTable.Get("능력치_변화없음");
                }
                else registValue = StringTable.Get("강화_성공");
            }
            else
            {
                if (item.Regist == RegistType.eSuccess)
                    registValue = StringTable.Get("강화_성공");
                else
                    registValue = StringTable.Get("강화_실패");
            }
        }



        m_Popup.GetComponent<UISprite>("ItemIcon").spriteName = weaponData.IconName;
        m_Popup.GetComponent<UISprite>("GradeIcon").spriteName = ((eItemClass)(weaponData.Class)).ToString();
        
        // When weaponData.Class is 1, a localized text key fills the ability area instead of an
        // ability icon; any other class shows the icon from the weapon's prop data.
        if ((int)weaponData.Class != 1)
        {
            int weaponAbilityCode = DataManager.Instance.GetWeaponAblilty(weaponData.Code);
            m_Popup.GetComponent<UILocalize>("abilityGrid").enabled = false;
            WeaponPropData weaponPropData = DataManager.Instance.GetWeaponPropData(weaponAbilityCode);
            m_Popup.GetComponent<UISprite>("abilitysprite").spriteName = weaponPropData.IconName;
            m_Popup.GetComponent<UISprite>("abilitysprite").gameObject.SetActive(true);
        }
        else
        {
            m_Popup.GetComponent<UILocalize>("abilityGrid").enabled = true;
            m_Popup.GetComponent<UISprite>("abilitysprite").spriteName = "nomarl_ability"; // 공백으로 하면뒤로 딸려서.
            m_Popup.GetComponent<UILocalize>("abilityGrid").key = "일반_무기_텍스트";
        }
        
        // The level is read from the user's weapon inventory by ISN, so the item must be present
        // there under that key.
        int level = DummyDataManager.Instance.GameUser.GetWeaponInven[item.ISN].ItemLevel;
        if (0 < level)
        {
            // A positive level is shown with a plus sign, for example level 3 as "+3", and the
            // AVGgrid is hidden; level 0 hides the level display and repositions AVGgrid instead.
            m_Popup.GetComponent<UILabel>("ItemLevel").text = "+" + level.ToString() ;
            m_Popup.GetComponent<UILabel>("ItemLevel").transform.parent.gameObject.SetActive(true);
            m_Popup.GetComponent<UIGrid>("AVGgrid").gameObject.SetActive(false);

        }
        else
        {
            m_Popup.GetComponent<UILabel>("ItemLevel").transform.parent.gameObject.SetActive(false);
            m_Popup.GetComponent<UIGrid>("AVGgrid").repositionNow = true;
        }

        m_Popup.GetComponent<UILabel>("ItemExplain").text = weaponData.Info;

        m_Popup.GetComponent<UILabel>("GradeText").text = ((eItemClass)(weaponData.Class)).ToString();                //계급
        // Attack, speed and critical texts come from one combat power computation over code, level
        // and option data.
        CombatPowerFullData fullData = InGameData.GetCombatPower_Weapon_FullData(item.ItemCode, item.ItemLevel, item.OptionDataArray);
        m_Popup.GetComponent<UILabel>("AttackText").text = fullData.OutGame_String_AttackDamage;        //공격력
        m_Popup.GetComponent<UILabel>("AttackrateText").text = fullData.OutGame_String_AttackSpeed_Sec; //공속
        m_Popup.GetComponent<UILabel>("CriticalrateText").text = fullData.OutGame_String_CriticalRate; //치명타



        // Each of the four skill slots is shown only when its skill ID resolves; the slot's parent
        // object is renamed to the skill code, otherwise the parent is hidden.
        SkillData_TorraLor skilldata = DataManager.Instance.GetSkillDataBy_SID(weaponData.Skill1);        //스킬들
        m_Popup.GetComponent<UISprite>("WeaponSkillSprite1").gameObject.SetActive((null == skilldata ? false : true));
        if (skilldata != null)
        {
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite1").spriteName = skilldata.IconName;
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite1").transform.parent.gameObject.name = skilldata.Code.ToString();
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite1").transform.parent.gameObject.SetActive(true);
        }
        else
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite1").transform.parent.gameObject.SetActive(false);

        skilldata = DataManager.Instance.GetSkillDataBy_SID(weaponData.Skill2);        //스킬들
        m_Popup.GetComponent<UISprite>("WeaponSkillSprite2").gameObject.SetActive((null == skilldata ? false : true));
        if (skilldata != null)
        {
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite2").spriteName = skilldata.IconName;
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite2").transform.parent.gameObject.name = skilldata.Code.ToString();
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite2").transform.parent.gameObject.SetActive(true);
        }
        else
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite2").transform.parent.gameObject.SetActive(false);

        skilldata = DataManager.Instance.GetSkillDataBy_SID(weaponData.Skill3);        //스킬들
        m_Popup.GetComponent<UISprite>("WeaponSkillSprite3").gameObject.SetActive((null == skilldata ? false : true));
        if (skilldata != null)
        {
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite3").spriteName = skilldata.IconName;
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite3").transform.parent.gameObject.name = skilldata.Code.ToString();
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite3").transform.parent.gameObject.SetActive(true);
        }
        else
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite3").transform.parent.gameObject.SetActive(false);

        skilldata = DataManager.Instance.GetSkillDataBy_SID(weaponData.Skill4);        //스킬들
        m_Popup.GetComponent<UISprite>("WeaponSkillSprite4").gameObject.SetActive((null == skilldata ? false : true));
        if (skilldata != null)
        {
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite4").spriteName = skilldata.IconName;
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite4").transform.parent.gameObject.name = skilldata.Code.ToString();
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite4").transform.parent.gameObject.SetActive(true);
        }
        else
            m_Popup.GetComponent<UISprite>("WeaponSkillSprite4").transform.parent.gameObject.SetActive(false);


        // Button choice mirrors OnPopup in reduced form: unequipped items get request or all
        // buttons in the smithy and equip-and-clear elsewhere, while equipped items get clear
        // only.
        if (item.EquipCharacterCode <= 0)
        {
            if (InGameData.InvenState == e_InvenState.e_SMITHY)
            {
                if (item.Regist == RegistType.eBase || item.Regist == RegistType.eMaterial)
                    m_Popup.ActiveButton((int)ePopupButton.eRequest);
                else
                    m_Popup.ActiveButton((int)ePopupButton.eAll);
            }
            else
                m_Popup.ActiveButton((int)ePopupButton.eSetAndClear);
        }
        else
            m_Popup.ActiveButton((int)ePopupButton.eClearButton);

    }

    /// <summary>
    /// Records item as the current character's weapon in InGameData and the character record,
    /// updates an open equipment slot, closes the popup and refreshes the tab badge.
    /// </summary>
    public override void Equipment(CItem item)
    {
		CCharacter userCharacter = null;
        item.NewFlag = false;
		// The weapon type saved here drives the idle animation choice in the model-taking
		// ClearSlot overloads and the clip lookup in Equipment(model).
		InGameData.CharItemInfo.Weapon.InputData(item);
		InGameData.WeaponType = DataManager.Instance.GetWeaponData_Code(item.ItemCode).Type;
		userCharacter = DummyDataManager.Instance.GetMyCurrentCharater();
   		// The character's weapon ISN is overwritten; callers that need the old weapon cleared must
   		// do so before calling this.
   		userCharacter.m_nWeaponISN = item.ISN;

        // The equipment slot is refreshed and its popup closed only when one is currently
        // selected.
        if (Inventory.Instance.currentEquipmentSlot != null)
        {
            Inventory.Instance.currentEquipmentSlot.CurrentSlotEquipment(item);
            Inventory.Instance.currentEquipmentSlot.ClosePopup();
        }
        OffPopup();
        TabNewIconSet();
    }

    /// <summary>
    /// Turns the tab badge on as soon as any slot shows its new badge; each non-new slot checked
    /// before that turns it off, and with no slots the badge is left as it was.
    /// </summary>
    private void TabNewIconSet()
    {
        foreach (InvenSlot slot in m_Slots)
        {
            if (slot.component.transform.FindChild("NewIcon").gameObject.activeSelf == true)
            {
                m_Tab.transform.FindChild("NewIcon").gameObject.SetActive(true);
                return;
            }
            else
                m_Tab.transform.FindChild("NewIcon").gameObject.SetActive(false);
        }      

    }

    /// <summary>
    /// Clears item's equip state, then, when a model is given, detaches its equipment and plays an
    /// idle clip matching the weapon type.
    /// </summary>
    public override void ClearSlot(GameObject model, CItem item, int popupType = 0) 
	{
		CCharacter delCharater = DummyDataManager.Instance.GameUser.GetCharacterInven[item.EquipCharacterCode];

        // The clear runs even with a null model; only the model update is skipped in that case.
        ClearSlot(item, popupType);

        if(null == model)
			return;

        model.GetComponent<PlayerTotalSet>().Model.GetComponent<EquipmentInfo>().DetachEquipAll();
        // Dual and None types play idle_normal, shield types idle_swordshield, great types
        // idle_twohand, and any other type idle_normal; the choice reads InGameData.WeaponType,
        // which the clear path shown here does not change.
        if ( InGameData.WeaponType == eWeaponType.DualAxe ||  InGameData.WeaponType == eWeaponType.None || InGameData.WeaponType == eWeaponType.DualKatar)
        {
            bool value = model.GetComponent<PlayerTotalSet>().Model.animation.Play("idle_normal");
        }
        else if (InGameData.WeaponType == eWeaponType.ShieldAxe || InGameData.WeaponType == eWeaponType.ShieldSword ||
            InGameData.WeaponType == eWeaponType.ShieldKatar)
        {
            bool value = model.GetComponent<PlayerTotalSet>().Model.animation.Play("idle_swordshield");
        }
        else if (InGameData.WeaponType == eWeaponType.GreatAxe || InGameData.WeaponType == eWeaponType.GreatSword ||
            InGameData.WeaponType == eWeaponType.GreatKatar)
        {
            bool value = model.GetComponent<PlayerTotalSet>().Model.animation.Play("idle_twohand");
        }
        else
        {
            bool value = model.GetComponent<PlayerTotalSet>().Model.animation.Play("idle_normal");
        }
    }
    /// <summary>
    /// Clears userItem and updates the model only when the cleared weapon belonged to the character
    /// currently shown.
    /// </summary>
    public override void ClearSlot(GameObject model,int popupType = 0)
    {
        // The owner is looked up before ClearSlot runs, because ClearSlot sets the item's
        // EquipCharacterCode to -1.
        CCharacter delCharater = DummyDataManager.Instance.GameUser.GetCharacterInven[userItem.EquipCharacterCode];

        ClearSlot(userItem, popupType);
        // A different owner ends the call with the model untouched; when no owner record is found,
        // the model update still runs.
        if (delCharater != null)
        {
            if (InGameData.CharItemInfo.Character.Code != delCharater.ItemCode)
                return;
        }

       

        if (null == model)
            return;

        model.GetComponent<PlayerTotalSet>().Model.GetComponent<EquipmentInfo>().DetachEquipAll();

        if (InGameData.WeaponType == eWeaponType.DualAxe || InGameData.WeaponType == eWeaponType.None || InGameData.WeaponType == eWeaponType.DualKatar )
        {
            bool value = model.GetComponent<PlayerTotalSet>().Model.animation.Play("idle_normal");
        }
        else if (InGameData.WeaponType == eWeaponType.ShieldAxe || InGameData.WeaponType == eWeaponType.ShieldSword ||
            InGameData.WeaponType == eWeaponType.ShieldKatar)
        {
            bool value = model.GetComponent<PlayerTotalSet>().Model.animation.Play("idle_swordshield");
        }
        else if (InGameData.WeaponType == eWeaponType.GreatAxe || InGameData.WeaponType == eWeaponType.GreatSword ||
            InGameData.WeaponType == eWeaponType.GreatKatar)
        {
            bool value = model.GetComponent<PlayerTotalSet>().Model.animation.Play("idle_twohand");
        }
        else
        {
            bool value = model.GetComponent<PlayerTotalSet>().Model.animation.Play("idle_normal");
        }
        
    }
    /// <summary>
    /// Unequips item: unlinks it from its owner, restores its slot visuals, resets InGameData when
    /// the owner is the current character, chooses popup buttons and refreshes all slots.
    /// </summary>
    public override void ClearSlot(CItem item, int popupType = 0)
    {
        // Items reported by CheckNudeItemISN only have the character and item links reset, and
        // only when an owner record exists; slot visuals, popup and state refresh are skipped.
        if (DataManager.Instance.CheckNudeItemISN(item.ISN))     //해제 되서는 안됨..
        {
            if (item.EquipCharacterCode != -1)
            {
                CCharacter delCharater = DummyDataManager.Instance.GameUser.GetCharacterInven[item.EquipCharacterCode];
                if (delCharater != null)
                {
                    delCharater.m_nWeaponISN = -1;
                    item.EquipCharacterCode = -1;
                }
            }


            return;
        }
        // The loop leaves slot at the last entry when no ISN matches, so the ISN is checked again
        // before touching any visuals.
        InvenSlot slot = null;
        foreach (InvenSlot invenSlot in m_Slots)
        {
            slot = invenSlot;
            if (slot.isn == item.ISN)
            {
                break;
            }
        }
        // Restores full alpha on every part that _MakeInfo dims and hides the block overlay, so
        // the slot looks unequipped.
        if (slot != null)
        {
            if (slot.isn == item.ISN)
            {
                slot.component.transform.FindChild("BlockSprite").gameObject.SetActive(false);

                slot.isEquip = false;


                /***블럭****/
                slot.component.transform.Find("ItemBackground").GetComponent<UISprite>().alpha = 1f;
                slot.component.transform.Find("ItemName").GetComponent<UILabel>().alpha = 1f;
                slot.component.transform.Find("ItemBase").GetComponent<UISprite>().alpha = 1f;
                foreach (UISprite aaaa in slot.component.transform.Find("Ability").Find("AbilityGrid").GetComponentsInChildren<UISprite>())
                {
                    aaaa.alpha = 1f;
                }
                slot.component.transform.Find("ItemImage").GetComponent<UISprite>().alpha = 1f;
            }




        }
        // The owner is read through the item's EquipCharacterCode before that code is set to -1,
        // and the character's weapon ISN becomes -1 to match.
        CCharacter ownerCharater = DummyDataManager.Instance.GameUser.GetCharacterInven[item.EquipCharacterCode];
        ownerCharater.m_nWeaponISN = -1;
        item.EquipCharacterCode = -1;

        // Only the current character's InGameData weapon code is zeroed and its open equipment
        // slot cleared; another owner's data is left alone.
        if (InGameData.CharItemInfo.Character.Code == ownerCharater.ItemCode)
        {
            InGameData.CharItemInfo.Weapon.Code = 0;
            if (Inventory.Instance.currentEquipmentSlot != null)
            {
                Inventory.Instance.currentEquipmentSlot.CurrentSlotClear(item);
            }
        }

        // In the smithy a registered item gets the request buttons and an unregistered one all
        // buttons; elsewhere equip-and-clear.
        if (InGameData.InvenState == e_InvenState.e_SMITHY)
        {
            if (item.Regist != RegistType.eNone)
                m_Popup.ActiveButton((int)ePopupButton.eRequest);

            else
                m_Popup.ActiveButton((int)ePopupButton.eAll);
        }
        else
        {
            m_Popup.ActiveButton((int)ePopupButton.eSetAndClear);
        }

        // The popup is closed after the button set is chosen, so the next opening starts from that
        // set.
        OffPopup();

        if (Inventory.Instance.currentEquipmentSlot != null)
        {
            Inventory.Instance.currentEquipmentSlot.ClosePopup();
        }
        // Slot states are refreshed last, after all data links are reset.
        CheckAllItemState();

	}

    /// <summary>
    /// Replaces the grid with two virtual weapons at ISN -1 and -2, built from the InGameData base
    /// and material item settings and added to both user data and grid.
    /// </summary>
    public void InitTutorialSetting()
    {
        AllRemove();

        // Negative ISNs keep these entries apart from real items, and ResetWeaponInven looks for
        // -1 to drop one of them.
        CWeaponItem user = new CWeaponItem(-1, InGameData.BaseVirtualItemCode, InGameData.BaseVirtualItemGrade, InGameData.BaseVirtualItemLevel);   
        DummyDataManager.Instance.GameUser.AddWeapon(-1, user);
        Add(user);
        
        user = new CWeaponItem(-2, InGameData.MaterialVirtualItemCode, InGameData.MaterialVirtualItemGrade, InGameData.MaterialVirtualItemLevel);
        DummyDataManager.Instance.GameUser.AddWeapon(-2, user);
        Add(user);

        m_Grid.Reposition();
    }

    /// <summary>
    /// Removes the entry with ISN -1 from the user data and rebuilds the grid from whatever the
    /// weapon inventory then holds, one Add per entry.
    /// </summary>
    public void ResetWeaponInven()
    {
        AllRemove();

        // The removal happens before enumeration, since changing the dictionary during the while
        // loop would invalidate the enumerator.
        DummyDataManager.Instance.GameUser.RemoveWeapon(-1);

        Dictionary<long, CWeaponItem>.Enumerator wItr = DummyDataManager.Instance.GameUser.GetWeaponInven.GetEnumerator();

        while (wItr.MoveNext())
            Add(wItr.Current.Value);

        m_Grid.Reposition();
    
    }

    /// <summary>
    /// Ownership markers are updated before smithy blocking, so the smithy pass works on slots
    /// already marked for the current character.
    /// </summary>
    protected override void CheckAllItemState()
    {
        updateAllreadyOwnerItem();
        BlockSmithCondition();
    }

    /// <summary>
    /// Applies level-cap blocking only when the smithy UI exists, its page is level-up and its base
    /// slot is empty.
    /// </summary>
    protected override void BlockSmithCondition()
    {
        if (UIManager.Instance.Smithy.obj != null)
        {
            if (Smithy.Instance.CurrentPage == eSmithyPage.eLevelUp)
            {
                if (Smithy.Instance.isBaseSlotFill == false)
                    BlockLevelMaxItem();
            }
        }
    }

    /// <summary>
    /// Marks each weapon slot as fitting or not fitting the current character by turning
    /// onlyCharIdx 1, 2 or 3 into a character code and comparing it with the current one.
    /// </summary>
    protected override void updateAllreadyOwnerItem()
    {
        int charCode = -1;

        foreach (var itemData in DummyDataManager.Instance.GameUser.GetWeaponInven)
        {

            switch (itemData.Value.onlyCharIdx)
            {
                case 1:
                    charCode = 1000100;
                    break;
                case 2:
                    charCode = 1000200;
                    break;
                case 3:
                    charCode = 1000300;
                    break;
            }

            // Weapons with no slot in the grid are skipped.
            Transform component = FindComponent(itemData.Value.ISN.ToString());

            if (null == component)
                continue;

            // A mismatch shows the blocked look; a match hands the slot to
            // ActivateMatchOrNoOwnerItem.
            if (charCode != InGameData.CharItemInfo.Character.Code)
                deActivateNotmatchItem(itemData.Value,                 component.gameObject);
            else  // 캐릭터에 따라 다르게.
                ActivateMatchOrNoOwnerItem(itemData.Value,             component.gameObject);

        }

    }

    /// <summary>
    /// Shows the not-equipable look: NonEquipable, block overlay and block label are turned on, and
    /// the label text and equip or set labels depend on character index and equip state.
    /// </summary>
    protected override void deActivateNotmatchItem(CItem item, GameObject preFabObj)
    {
        preFabObj.transform.FindChild("NonEquipable").gameObject.SetActive(true);

        preFabObj.transform.FindChild("BlockSprite").gameObject.SetActive(true);

        // Inside the smithy the smithy block overlay is hidden; outside it, it is shown.
        if (UIManager.Instance.Smithy.obj != null)
        {    //대장간에서는 대장간 블럭을
            preFabObj.transform.FindChild("SmithyBlock").gameObject.SetActive(false);
        }
        else
        {
            preFabObj.transform.FindChild("SmithyBlock").gameObject.SetActive(true);
        }

        preFabObj.transform.FindChild("BlockLabel").gameObject.SetActive(true);

        // The label names the owning character type for indices 1 to 3; other indices keep the
        // prefab text.
        switch (item.onlyCharIdx)
        {
            case 1:
                preFabObj.transform.FindChild("BlockLabel").GetComponent<UILabel>().text = StringTable.Get("수긍이_전용무기");
                break;
            case 2:
                preFabObj.transform.FindChild("BlockLabel").GetComponent<UILabel>().text = StringTable.Get("추호끼_전용무기");
                break;
            case 3:
                preFabObj.transform.FindChild("BlockLabel").GetComponent<UILabel>().text = StringTable.Get("마자라_전용무기");
                break;
        }

        preFabObj.transform.FindChild("EquipLabel").gameObject.SetActive(false);
        preFabObj.transform.FindChild("SetLabel").gameObject.SetActive(false);

        // Unequipped items replace that label with a single string key and show the equip label;
        // equipped ones show the set label.
        if (item.EquipCharacterCode <= 0)
        {
            preFabObj.transform.FindChild("BlockLabel").GetComponent<UILabel>().text = StringTable.Get("M_무기_해방");
            preFabObj.transform.FindChild("EquipLabel").gameObject.SetActive(true);
        }
        else
        {
            preFabObj.transform.FindChild("SetLabel").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// True only when the current character's code equals the code for onlyCharEquipIdx; an index
    /// outside 1 to 3 maps to -1 and is available only if the current code is -1.
    /// </summary>
    protected override bool IsAvailableEquip(int onlyCharEquipIdx)
    {
        bool available = false;

        int characterCode = -1;
        switch (onlyCharEquipIdx)
        {
            case 1:
                characterCode = 1000100;
                break;
            case 2:
                characterCode = 1000200;
                break;
            case 3:
                characterCode = 1000300;
                break;
        }

        if (InGameData.CharItemInfo.Character.Code == characterCode)
        {
            available = true;
        }
        return available;
    }
    /// <summary>
    /// Shows the select mark of the slot named by inISN; a missing slot or mark leaves everything
    /// unchanged.
    /// </summary>
    public override void SetSelectMark(long inISN)
    {

        // The slash path lets a single FindChild reach the mark inside the slot named by the ISN.
        string isnName =inISN.ToString() + "/SelectMark";
        Transform selectMarker = m_Grid.transform.FindChild(isnName);
        if (selectMarker == null) return;

        selectMarker.gameObject.SetActive(true);

    }

    /// <summary>
    /// Counts slots whose SelectMark is active; every grid child must have a SelectMark child for
    /// the lookup to succeed.
    /// </summary>
    public override int GetSelectedItemCount()
    {
        int selectedCnt = 0;
        for (int i = 0; i < m_Grid.transform.childCount; ++i)
        {
            if (m_Grid.transform.GetChild(i).FindChild("SelectMark").gameObject.activeSelf == true)
                ++selectedCnt;
        }
        return selectedCnt;
    }

    /// <summary>
    /// Returns the ISNs of all selected slots in grid child order, parsed back from slot names set
    /// by Add.
    /// </summary>
    public override long[] GetSelectedItemISN()
    {
        long[] ISNArray = new long[0];
        int selectedCnt = 0;

        // The array is sized by a first pass over SelectMark states. The second pass assumes they
        // are unchanged in between.
        ISNArray = new long[GetSelectedItemCount()];

        for (int i = 0; i < m_Grid.transform.childCount; ++i)
        {
            if (m_Grid.transform.GetChild(i).FindChild("SelectMark").gameObject.activeSelf == true)
            {
                // long.Parse works here because every slot name is an ISN string; an empty
                // selection returns an empty array.
                ISNArray[selectedCnt++] = long.Parse(m_Grid.transform.GetChild(i).gameObject.name);
            }
        }

        return ISNArray;
    }

    /// <summary>
    /// Hides the select mark of the slot named by inISN.
    /// </summary>
    public override void UnSelectItemISN(long inISN)
    {
        m_Grid.transform.FindChild(inISN.ToString()).FindChild("SelectMark").gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the select mark on every grid child.
    /// </summary>
    public override void ClearSelectedItem()
    {
        for (int i = 0; i < m_Grid.transform.childCount; ++i)
        {
            m_Grid.transform.GetChild(i).FindChild("SelectMark").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the scroll view to the start of its content when the panel has a UIScrollView.
    /// </summary>
    public override void ItemPanelArrange()
    {
        UIScrollView Panel = m_Panel.GetComponent<UIScrollView>();
        if (null != Panel)
        {
            if (null != Panel.transform)
            {
                // A relative reset position of (0, 0) sets the target, and ResetPosition then
                // moves the content there.
                Panel.relativePositionOnReset = new Vector2(0, 0);
                Panel.ResetPosition();
			}
		}


	}

    /// <summary>
    /// Comparison by ItemClass then combat power; read as a Comparison, with iOrderType false a
    /// class 3 item against a class 1 item gives -1 and comes first, and with iOrderType true the
    /// same pair gives 1.
    /// </summary>
    private int CompareWithClass(CWeaponItem infoA, CWeaponItem infoB)
    {
        int sortType = 0;

        if (iOrderType == false)            //내림차순
            sortType = -1;
        else                                //오름차순
            sortType = 1;

        // The e_Defalut arrange type forces the sign to -1 whatever iOrderType holds.
        if (iArrangeType == Inventory.eArrangeType.e_Defalut)             //근데 이름정렬일경우 수동
            sortType = -1;

        // Equal classes fall through to CompareWithCombatPower, which applies the same sign rule.
        if (infoA.ItemClass > infoB.ItemClass)
        {
            sortType *= 1;
        }
        else if (infoA.ItemClass < infoB.ItemClass)
        {
            sortType *= -1;
        }
        else     //같으면 전투력으로 또 비교해서 내림
        {
            return CompareWithCombatPower(infoA, infoB);
        }

        return sortType;
    }

    /// <summary>
    /// Comparison by combat power using the same sign rule as CompareWithClass; equal values return
    /// 0.
    /// </summary>
    private int CompareWithCombatPower(CWeaponItem infoA, CWeaponItem infoB)
    {
        int sortType = 0;

        if (iOrderType == false)            //내림차순
            sortType = -1;
        else                                //오름차순
            sortType = 1;

        if (iArrangeType == Inventory.eArrangeType.e_Defalut)             //근데 이름정렬일경우 수동
            sortType = -1;

        // Powers are truncated to int first, so two values that truncate to the same int, such as
        // 120.4 and 120.9 if fractional values occur, compare as equal.
        int im_combatA = (int)infoA.GetCombatPower();
        int im_combatB = (int)infoB.GetCombatPower();

        if (im_combatA > im_combatB)
        {
            sortType *= 1;
        }
        else if (im_combatA < im_combatB)
        {
            sortType *= -1;
        }
        else
        {
            sortType = 0;
        }

        return sortType;
    }

    /// <summary>
    /// Fixed order not tied to iOrderType: higher ItemClass first, then weapon type, level, item
    /// code and ISN in turn as tie-breakers.
    /// </summary>
    private int DefalutSorting(CWeaponItem infoA, CWeaponItem infoB)
    {
        int sortType = -1;

        if (infoA.ItemClass > infoB.ItemClass)
            sortType *= 1;
        else if (infoA.ItemClass < infoB.ItemClass)
            sortType *= -1;
        else
            return DefaultSortingWithType(infoA, infoB);

        return sortType;
    }


    /// <summary>
    /// Starts from 1, unlike the other keys, so the lower weapon Type is placed first; equal types
    /// fall through to level.
    /// </summary>
    private int DefaultSortingWithType(CWeaponItem infoA, CWeaponItem infoB)
    {
        int sortType = 1;

        WeaponData_TorraLor weaponDataA = DataManager.Instance.GetWeaponData_Code(infoA.ItemCode);
        WeaponData_TorraLor weaponDataB = DataManager.Instance.GetWeaponData_Code(infoB.ItemCode);

        // Both weapon table lookups must succeed, since their Type fields are read without a null
        // check.
        if (weaponDataA.Type > weaponDataB.Type)
            sortType *= 1;
        else if (weaponDataA.Type < weaponDataB.Type)
            sortType *= -1;
        else
            return DefaultSortingWithLevel(infoA, infoB);

        return sortType;
    }

    /// <summary>
    /// Higher ItemLevel first; a tie falls through to item code.
    /// </summary>
    private int DefaultSortingWithLevel(CWeaponItem infoA, CWeaponItem infoB)
    {
        int sortType = -1;          //항상 내림차순임

        if (infoA.ItemLevel > infoB.ItemLevel)
            sortType *= 1;
        else if (infoA.ItemLevel < infoB.ItemLevel)
            sortType *= -1;
        else
            return DefaultSortingWithItemCode(infoA, infoB);

        return sortType;
    }

    /// <summary>
    /// Higher ItemCode first; a tie falls through to ISN.
    /// </summary>
    private int DefaultSortingWithItemCode(CWeaponItem infoA, CWeaponItem infoB)
    {
        int sortType = -1;          //항상 내림차순임

        if (infoA.ItemCode > infoB.ItemCode)
            sortType *= 1;
        else if (infoA.ItemCode < infoB.ItemCode)
            sortType *= -1;
        else
            return DefaultSortingWithObtain(infoA, infoB);

        return sortType;
    }

    /// <summary>
    /// Higher ISN first; equal ISNs return 0, which ends the chain.
    /// </summary>
    private int DefaultSortingWithObtain(CWeaponItem infoA, CWeaponItem infoB)
    {
        int sortType = -1;          //항상 내림차순임

        if (infoA.ISN > infoB.ISN)
            sortType *= 1;
        else if (infoA.ISN < infoB.ISN)
            sortType *= -1;
        else
            sortType = 0;

        return sortType;
    }
}
