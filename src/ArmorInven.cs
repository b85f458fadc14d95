/*
 * Runs the armor tab of the inventory UI. It clones one grid cell per armor item and fills it from
 * the armor data table. As items are equipped, unequipped, sold or registered with the Smithy, it
 * keeps those cells, the shared InGameData equipment record and the current character's
 * equipped-ISN fields in step. Each cell is named by its item's ISN, and popups, selection marks,
 * state refreshes and manual layout all find cells through that name. userItem is the shared
 * selection: OnPopup, SetEquipISN and GetAutoEquipISN set it, and selling, equipping and
 * unequipping then act on it. The private comparers chain from one key to the next and read
 * iOrderType and iArrangeType, which ChangeArrange stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ArmorInven : AbInventory {
    private int count;
    private GameObject ArmorPopup_Item_Grade;
    private GameObject ArmorPopup_Item_Image;
    private GameObject ArmorPopup_Item_Name;
    private GameObject Skill_Image;
    private GameObject Status_1_Type;
    private GameObject Status_2_Rage;
    private GameObject Status_3_HP;
    private GameObject Status_4_Defence;
    private GameObject Status_5_attribute;

    /// <summary>
    /// The base receives the armor item type, the user's maximum armor inventory size and the fixed
    /// value 28. The panel is shown while the prefab is found and the popup buttons are registered,
    /// and it is hidden again before the constructor returns.
    /// </summary>
    public ArmorInven(GameObject tab, UIPanel panel, UIGrid grid, Popup popup, TweenAlpha Fadeout)
        : base(ItemType.eArmor, tab, DummyDataManager.Instance.GameUser.m_nMaxInvenArmor, 28, panel, grid, popup, Fadeout) {

        m_Panel.gameObject.SetActive(true);

        // The cell prefab is a sibling of the panel under the same parent. Add clones it once for
        // every item.
        m_Prefab = m_Panel.transform.parent.Find("Prefab-Item0").gameObject;

        // Constructing this inventory sets the global inventory state. Hide, OnPopup, SetInfo and
        // ClearSlot branch on that state later, so whichever inventory was built or shown last
        // decides their behaviour.
        InGameData.InvenState = e_InvenState.e_ARMOR_INVEN;

        // 팝업버튼 등록
        var popupButton = m_Popup.Root.transform.FindChild("Background");

        // Each button object is registered under its EBtnType flag. The ActiveButton calls
        // elsewhere in the class pass flags combined with bitwise OR to choose which of these
        // buttons appear.
        m_Popup.AddBtn(EBtnType.eBtn_Equip, popupButton.FindChild("EquipButton").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Clear, popupButton.FindChild("UnequipButton").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Sell, popupButton.FindChild("SellButton").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Regist, popupButton.FindChild("RegistButton").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_UnRegist, popupButton.FindChild("UnRegistButton").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Confirm, popupButton.FindChild("ConfirmButton").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Close, popupButton.FindChild("CloseButton").gameObject);

        m_Panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The panel follows isStart. Only when it is shown does the tab's UIToggle get set on, so the
    /// tab looks selected. CheckAllItemState runs in both cases, so cell states are refreshed even
    /// on Show(false).
    /// </summary>
    public override void Show(bool isStart) {
        m_Panel.gameObject.SetActive(isStart);

        if (isStart) {         
            m_Tab.GetComponent<UIToggle>().value = true;
        }

        CheckAllItemState();
    }

    /// <summary>
    /// The panel is always hidden. In the pet inventory state, the armor tab's toggle is also added
    /// back to NGUI's static UIToggle.list, and the tab object is switched off.
    /// </summary>
    public override void Hide() {
        m_Panel.gameObject.SetActive(false);

        if (InGameData.InvenState == e_InvenState.e_PET_INVEN) {
            UIToggle.list.Add(m_Tab.GetComponent<UIToggle>());
            m_Tab.SetActive(false);
        }
    }

    /// <summary>
    /// The guards run in this order: full inventory, null item, non-armor type. Each one returns
    /// without creating a cell and without any message.
    /// </summary>
    public override void Add(CItem item) {
        if (IsFull) {
            return;
        }

        if (null == item) {
            return;
        }

        if (ItemType.eArmor != item.type) {
            return;
        }

        // The panel's widgetsAreStatic flag is saved and turned off while the new cell is built,
        // then restored on both exit paths. The panel ends the call with the flag it had before.
        bool saveStatic = m_Panel.widgetsAreStatic;
        m_Panel.widgetsAreStatic = false;

        GameObject newObj = UnityEngine.Object.Instantiate(m_Prefab) as GameObject;
        // The cell's name is the item's ISN as a decimal string. FindComponent lookups, OnPopup,
        // SetSelectMark, UnRegistMaterial and GetSelectedItemISN (through long.Parse) all depend
        // on this exact name.
        newObj.transform.name = item.ISN.ToString();
        newObj.transform.parent = m_Grid.transform;
        // The cell starts at the grid origin with unit scale. Its final place comes from a later
        // grid reposition or from the manual layout in preArrangeMatchCharacter.
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one;

        // When _MakeInfo fails it has already destroyed the cell, so the method only restores the
        // static flag and records no slot.
        if (false == _MakeInfo(item, newObj)) {
            m_Panel.widgetsAreStatic = saveStatic;
            return;
        }

        // The slot counts as equipped only when EquipCharacterCode is above zero. Codes 0 and -1
        // both mean not equipped.
        int newIndex = m_Slots.Add(new InvenSlot(0 < item.EquipCharacterCode, newObj, item.ISN));

        m_Panel.widgetsAreStatic = saveStatic;
    }

    /// <summary>
    /// Clearing removes every cell and slot through the base class's AllRemove.
    /// </summary>
    public override void Clear() {
        AllRemove();
    }


    /// <summary>
    /// Looks up the data row for item.ItemCode and writes the cell's widgets from it. If the code
    /// has no row, the cell is destroyed and false is returned. Otherwise the method returns true.
    /// The cell must contain every named child it looks up.
    /// </summary>
    private bool _MakeInfo(CItem item, GameObject component) {

        ArmorData_TorraLor data = DataManager.Instance.GetArmorData_Code(item.ItemCode);
        if (null == data) {
            UnityEngine.Object.Destroy(component);
            return false;
        }

        GameObject tooltipButton = component.transform.FindChild("InfoBt").gameObject;

        if (null != tooltipButton) {
            // The info button is visible only while the item's NewFlag is set. Equipment(CItem)
            // clears that flag.
            tooltipButton.SetActive(item.NewFlag);
        }

        UILabel _levelLabel = component.transform.FindChild("Level_Pride").GetComponent<UILabel>();
        UISprite _attributeSprite = component.transform.FindChild("AttributeType").GetComponent<UISprite>();
        UISprite _gradeLabel = component.transform.FindChild("ItemCalssType_icon").GetComponent<UISprite>();
        UILabel sellPrice = component.transform.FindChild("price_slot_Lbl").GetComponent<UILabel>();

        UILabel itemName = component.transform.FindChild("Item_Name").GetComponent<UILabel>();
        UISprite itemIcon = component.transform.FindChild("Item_Image").GetComponent<UISprite>();
        UISprite backgroundSprite = component.transform.FindChild("Level_lv_Pride-plus").GetComponent<UISprite>();
        UIGrid slotPanel = component.transform.FindChild("AddEffectSlot").FindChild("Effect_Grid").GetComponent<UIGrid>();
        UILabel setLabel = component.transform.FindChild("AddEffectSlot").FindChild("Effect_Lv_Slot-Plus").FindChild("Effect_Title").GetComponent<UILabel>();

        // The picture shown in the cell is this attribute sprite. Its atlas is chosen from the
        // item code and the character index the item is limited to, and its sprite name is the
        // data row's IconName. The separate Item_Image sprite is hidden further down.
        _attributeSprite.atlas = Util.ObjectFunc.GetArmorAtlas(item.ItemCode, (byte)item.onlyCharIdx);
        _attributeSprite.spriteName = data.IconName;
        _attributeSprite.MakePixelPerfect();
        _levelLabel.text = item.ItemLevel.ToString();
        if (null != backgroundSprite) {
            // The level bucket is the item level divided by ten with integer division. Levels 0–9
            // give 0, and 27 gives 2, which selects the Pride20 look. Every level from 40 up
            // shares the 40 look, and so does any negative level of -10 or below.
            int level = (item.ItemLevel / 10);
            switch (level) {
                case 0:
                    _levelLabel.color = GlobalVar.BackgoundLevel01Color;
                    backgroundSprite.spriteName = "Background_slot-Lv_Pride01-EQ";
                    break;
                case 1:
                    _levelLabel.color = GlobalVar.BackgoundLevel10Color;
                    backgroundSprite.spriteName = "Background_slot-Lv_Pride10";
                    break;
                case 2:
                    _levelLabel.color = GlobalVar.BackgoundLevel20Color;
                    backgroundSprite.spriteName = "Background_slot-Lv_Pride20";
                    break;
                case 3:
                    _levelLabel.color = GlobalVar.BackgoundLevel30Color;
                    backgroundSprite.spriteName = "Background_slot-Lv_Pride30";
                    break;
                case 4:
                    _levelLabel.color = GlobalVar.BackgoundLevel40Color;
                    backgroundSprite.spriteName = "Background_slot-Lv_Pride40";
                    break;
                default:
                    _levelLabel.color = GlobalVar.BackgoundLevel40Color;
                    backgroundSprite.spriteName = "Background_slot-Lv_Pride40";
                    break;
            }
        }
        itemName.text = data.Name;
        // The grade icon's sprite name is the eItemClass member name of data.Class, so the atlas
        // needs a sprite with each class's name. For a class outside S to E, the switch below
        // changes nothing, and the name and price labels keep the prefab's colour and text.
        _gradeLabel.spriteName = ((eItemClass)data.Class).ToString();
        // For each class from S to E, the item name and the price label take that class's colour.
        // The price label shows a string-table text chosen by class, not a number.
        switch ((eItemClass)data.Class) {
            case eItemClass.S:
                itemName.color = GlobalVar.SGradeColor;
                sellPrice.color = GlobalVar.SGradeColor;
                sellPrice.text = StringTable.Get(100540);
                break;
            case eItemClass.A:
                itemName.color = GlobalVar.AGradeColor;
                sellPrice.color = GlobalVar.AGradeColor;
                sellPrice.text = StringTable.Get(100553);
                break;
            case eItemClass.B:
                itemName.color = GlobalVar.BGradeColor;
                sellPrice.color = GlobalVar.BGradeColor;
                sellPrice.text = StringTable.Get(100566);
                break;
            case eItemClass.C:
                itemName.color = GlobalVar.CGradeColor;
                sellPrice.color = GlobalVar.CGradeColor;
                sellPrice.text = StringTable.Get(100579);
                break;
            case eItemClass.D:
                itemName.color = GlobalVar.DGradeColor;
                sellPrice.color = GlobalVar.DGradeColor;
                sellPrice.text = StringTable.Get(100592);
                break;
            case eItemClass.E:
                itemName.color = GlobalVar.EGradeColor;
                sellPrice.color = GlobalVar.EGradeColor;
                sellPrice.text = StringTable.Get(100605);
                break;
        }
        // The item image and the parent of the set-effect title are hidden. repositionNow asks the
        // effect grid to lay out its children on its next update.
        itemIcon.gameObject.SetActive(false);
        setLabel.transform.parent.gameObject.SetActive(false);
        slotPanel.repositionNow = true;

        // 장착 확인.
        component.transform.FindChild("Item_Equipment_UI").gameObject.SetActive(InGameData.CharItemInfo.Character.Code == item.EquipCharacterCode);

        // Setting alpha.
        if (0 < item.EquipCharacterCode) {
            // This is reached only when the item is equipped by some character. Other items keep
            // their alpha from the prefab.
            if (InGameData.CharItemInfo.Character.Code == item.EquipCharacterCode) {
                // The item is equipped by the character currently shown, so its icon, name, grade,
                // effect sprites and attribute sprite all get full alpha.
                itemIcon.alpha = 1f;
                itemName.alpha = 1f;
                _gradeLabel.alpha = 1f;
                foreach (UISprite sp in slotPanel.transform.GetComponentsInChildren<UISprite>()) {
                    sp.alpha = 1f;
                }
                _attributeSprite.alpha = 1f;
            }
            else {
                // The item is equipped by another character, so it is faded. Icon and name drop to
                // 0.2, the grade and effect sprites to 0.3, and the attribute sprite to 0.4.
                itemIcon.alpha = 0.2f;
                itemName.alpha = 0.2f;
                _gradeLabel.alpha = 0.3f;
                foreach (UISprite sp in slotPanel.transform.GetComponentsInChildren<UISprite>()) {
                    sp.alpha = 0.3f;
                }
                _attributeSprite.alpha = 0.4f;
            }
        }

        // These two markers mirror Smithy registration: eBase shows New and eMaterial shows Used.
        // AllUnRegist and UnRegistMaterial hide the same markers, and TabNewIconSet reads New.
        component.transform.FindChild("New").gameObject.SetActive(item.Regist == RegistType.eBase);
        component.transform.FindChild("Used").gameObject.SetActive(item.Regist == RegistType.eMaterial);

        return true;
    }

    /// <summary>
    /// Refuses to sell userItem while the character currently shown in InGameData has it equipped.
    /// In that case it shows the equipment exception message box, hides the popup and returns
    /// false. Items equipped by other characters, and unequipped items, return true.
    /// </summary>
    public override bool isSell() {

        if (userItem.EquipCharacterCode == InGameData.CharItemInfo.Character.Code) {

            ExceptionPopup msgBox = m_Popup.Root.transform.parent.FindChild("MessageBox").GetComponent<ExceptionPopup>();
            msgBox.Show(InvenException.EXP_EQUIPMENT, UITopManager.Instance.FadeOut);
            m_Popup.SetActive(false);
            return false;

        }
        return true;

    }

    /// <summary>
    /// Adds the SellPrice from userItem's data row to the user's gold, shows the new total in the
    /// top bar, and removes the item through the base Remove. The equipped check is done only in
    /// isSell.
    /// </summary>
    public override void SellItem() {
        // Gold increase..
        DummyDataManager.Instance.GameUser.m_nGold += DataManager.Instance.GetArmorData_Code(userItem.ItemCode).SellPrice;
        UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);

        Remove(userItem);
    }

    /// <summary>
    /// Does the same as the parameterless overload, but for the given item instead of userItem.
    /// </summary>
    public override void SellItem(CItem inItem) {
        // Gold increase.
        DummyDataManager.Instance.GameUser.m_nGold += DataManager.Instance.GetArmorData_Code(inItem.ItemCode).SellPrice;
        UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);

        Remove(inItem);
    }

    /// <summary>
    /// Scans the user's armor inventory for items whose Category1 equals iType and whose
    /// onlyCharIdx is the current character type. It keeps the highest GetCombatPower, breaks ties
    /// by the higher ItemClass, and keeps the earlier item when both are equal. Example: A has
    /// power 50 and class 2, and B has power 50 and class 3, so B wins; C with power 40 is skipped.
    /// Returns null when nothing matches.
    /// </summary>
    CArmorItem GetAutoEquipItem(int iType) {

        CArmorItem preItem = null;

        foreach (var i in DummyDataManager.Instance.GameUser.GetArmorInven) {

            CArmorItem armorItem = DummyDataManager.Instance.GameUser.GetArmorInven[i.Key];

            ArmorData_TorraLor itemInfo = DataManager.Instance.GetArmorData_Code(armorItem.ItemCode);
            if (iType == itemInfo.Category1 && GlobalVar.GetCharacterType() == armorItem.onlyCharIdx) {

                // The first match seeds the best candidate. Comparing it with itself right after
                // is an equal case and changes nothing.
                if (null == preItem) {
                    preItem = armorItem;
                }

                if (preItem.GetCombatPower() > armorItem.GetCombatPower())
                    continue;

                if (preItem.GetCombatPower() < armorItem.GetCombatPower())
                    preItem = armorItem;
                // 만약 etID가 높으면 더 좋은 등급을 가진 장비, etID가 높을수록 좋은 장비
                else if (preItem.ItemClass < armorItem.ItemClass)
                    preItem = armorItem;
            }
        }

        return preItem;
    }

    public override long GetAutoEquipISN(int iType) {
        // Returns -1, meaning no automatic pick, when the armor inventory holds fewer than 13
        // entries, when no candidate matches iType, or when the best candidate is a nude item.
        if (13 > DummyDataManager.Instance.GameUser.GetArmorInven.Count) {
            return -1;
        }

        CArmorItem avaliableArmor = GetAutoEquipItem(iType);
        if (null == avaliableArmor) {
            return -1;
        }

        // 맨몸(138) 은 전투력 0이라서 거르기 전에는 맨몸을 착용했었다
        if (DataManager.Instance.CheckNudeItemISN(avaliableArmor.ISN)) {
            return -1;
        }

        // userItem becomes the pick, so a following Equipment(GameObject) call equips this item.
        userItem = avaliableArmor;
        return avaliableArmor.ISN;
    }

    /// <summary>
    /// Makes userItem the armor item with the given ISN, looking only at items limited to the
    /// current character type. If no item matches, userItem keeps its previous value.
    /// </summary>
    public override void SetEquipISN(long isn) {
        foreach (var i in DummyDataManager.Instance.GameUser.GetArmorInven) {
            var item = DummyDataManager.Instance.GameUser.GetArmorInven[i.Key];

            if (item.onlyCharIdx != GlobalVar.GetCharacterType()) {
                continue;
            }

            if (item.ISN == isn) {
                userItem = item;
                break;
            }
        }
    }

    /// <summary>
    /// Stores the order direction and arrange type that the comparers read, re-sorts through
    /// Arrange, and then refreshes the suggestion marks.
    /// </summary>
    public override void ChangeArrange(bool inOrderType, Inventory.eArrangeType inArrangeType) {
        iOrderType = inOrderType;
        iArrangeType = inArrangeType;

        Arrange();
        SetSuggest();

        Inventory o = UIManager.Instance.Inventory.obj.GetComponent<Inventory>();
    }

    /// <summary>
    /// Builds five option rows under parent from the "Prefab_Item" object: class, combat power,
    /// category, set and none. Row k sits at local y = addY * k, where addY is the prefab's
    /// Bg_ItemNumber_STD sprite height. With a height of 40 the rows are at 0, 40, 80, 120 and 160.
    /// </summary>
    public override void MakeArrangeCondition(Inventory.eArrangeType arrangeType, bool orderType, GameObject parent) {

        GameObject prefab = Util.ObjectFunc.GetGameObjectInGameObject("Prefab_Item");
        float addY = prefab.transform.FindChild("Bg_ItemNumber_STD").GetComponent<UISprite>().height;

        GameObject class_instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
        class_instance.transform.parent = parent.transform;
        class_instance.transform.localPosition = Vector3.zero + new Vector3(0, addY * 0, 0);
        class_instance.transform.localRotation = Quaternion.identity;
        class_instance.transform.localScale = Vector3.one;

        // Each row starts with its arrow and its bt_NONE marker hidden. Only the row for the
        // current arrangement is changed afterwards.
        class_instance.transform.FindChild("Description_Lbl").GetComponent<UILabel>().text = StringTable.Get(STRING_DEFINE.INVEN_ARIMOR_ARRANGE_CLASS);
        class_instance.transform.FindChild("Arrow").gameObject.SetActive(false);
        class_instance.transform.FindChild("bt_NONE").gameObject.SetActive(false);

        GameObject combat_instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
        combat_instance.transform.parent = parent.transform;
        combat_instance.transform.localPosition = Vector3.zero + new Vector3(0, addY * 1, 0);
        combat_instance.transform.localRotation = Quaternion.identity;
        combat_instance.transform.localScale = Vector3.one;

        combat_instance.transform.FindChild("Description_Lbl").GetComponent<UILabel>().text = StringTable.Get(STRING_DEFINE.INVEN_ARIMOR_COMBATPOWER);
        combat_instance.transform.FindChild("Arrow").gameObject.SetActive(false);
        combat_instance.transform.FindChild("bt_NONE").gameObject.SetActive(false);

        GameObject category_instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
        category_instance.transform.parent = parent.transform;
        category_instance.transform.localPosition = Vector3.zero + new Vector3(0, addY * 2, 0);
        category_instance.transform.localRotation = Quaternion.identity;
        category_instance.transform.localScale = Vector3.one;

        category_instance.transform.FindChild("Description_Lbl").GetComponent<UILabel>().text = StringTable.Get(STRING_DEFINE.INVEN_ARIMOR_ARRANGE_CATEGORY);
        category_instance.transform.FindChild("Arrow").gameObject.SetActive(false);
        category_instance.transform.FindChild("bt_NONE").gameObject.SetActive(false);

        GameObject grade_instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
        grade_instance.transform.parent = parent.transform;
        grade_instance.transform.localPosition = Vector3.zero + new Vector3(0, addY * 3, 0);
        grade_instance.transform.localRotation = Quaternion.identity;
        grade_instance.transform.localScale = Vector3.one;

        grade_instance.transform.FindChild("Description_Lbl").GetComponent<UILabel>().text = StringTable.Get(STRING_DEFINE.INVEN_ARIMOR_ARRANGE_SETLIST);
        grade_instance.transform.FindChild("Arrow").gameObject.SetActive(false);
        grade_instance.transform.FindChild("bt_NONE").gameObject.SetActive(false);

        GameObject none_instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
        none_instance.transform.parent = parent.transform;
        none_instance.transform.localPosition = Vector3.zero + new Vector3(0, addY * 4, 0);
        none_instance.transform.localRotation = Quaternion.identity;
        none_instance.transform.localScale = Vector3.one;

        none_instance.transform.FindChild("Description_Lbl").GetComponent<UILabel>().text = StringTable.Get(STRING_DEFINE.INVEN_ARIMOR_ARRANGE_NONE);
        none_instance.transform.FindChild("Arrow").gameObject.SetActive(false);
        none_instance.transform.FindChild("bt_NONE").gameObject.SetActive(false);

        // The arrow keeps its default rotation for orderType true and is turned 180 degrees about
        // z for false.
        Quaternion q = Quaternion.identity;
        if (!orderType) {
            q = Quaternion.Euler(0, 0, 180);
        }

        // Only the active type's row shows its arrow. e_None, or any type not listed, shows the
        // none row's bt_NONE marker and no arrow.
        if (arrangeType == Inventory.eArrangeType.e_Class) {
            class_instance.transform.FindChild("Arrow").gameObject.SetActive(true);
            class_instance.transform.FindChild("Arrow").transform.localRotation = q;
        } else if (arrangeType == Inventory.eArrangeType.e_CombatPower) {
            combat_instance.transform.FindChild("Arrow").gameObject.SetActive(true);
            combat_instance.transform.FindChild("Arrow").transform.localRotation = q;
        } else if (arrangeType == Inventory.eArrangeType.e_Parts) // Parts = Category.
        {
            category_instance.transform.FindChild("Arrow").gameObject.SetActive(true);
            category_instance.transform.FindChild("Arrow").transform.localRotation = q;
        } else if (arrangeType == Inventory.eArrangeType.e_Set) {
            grade_instance.transform.FindChild("Arrow").gameObject.SetActive(true);
            grade_instance.transform.FindChild("Arrow").transform.localRotation = q;
        } else {
            none_instance.transform.FindChild("bt_NONE").gameObject.SetActive(true);
        }

        // Each row is named with the integer value of its eArrangeType, so the type can be read
        // back from a row's name.
        class_instance.name = ((int)Inventory.eArrangeType.e_Class).ToString();
        combat_instance.name = ((int)Inventory.eArrangeType.e_CombatPower).ToString();
        category_instance.name = ((int)Inventory.eArrangeType.e_Parts).ToString();
        grade_instance.name = ((int)Inventory.eArrangeType.e_Set).ToString();
        none_instance.name = ((int)Inventory.eArrangeType.e_None).ToString();
    }

    /// <summary>
    /// Shows a busy indicator, sorts by the stored arrange type, and groups sets as well when the
    /// type is e_Set. It then asks the grid to reposition and stops the indicator before returning.
    /// </summary>
    protected override void Arrange() {
        IIndicator indicator = IndicatorManager.StartIndicator(string.Empty, false, true);

        ArrangeByType(iArrangeType);
        if (iArrangeType == Inventory.eArrangeType.e_Set) {
            ArrangeByItemSet();
        }

        m_Grid.repositionNow = true;

        indicator.Stop();
    }

    /// <summary>
    /// Moves the shared popup under the given parent at the given position before the normal popup
    /// setup runs. OffPopup later puts it back at m_PopupParent and m_PopupPos.
    /// </summary>
    public override void OnPopup(MessageArg _arg, Transform parent, Vector3 pos)        // 상속된 아이템에서 팝업에 필요한 정보를 설정합니다.
        {
        m_Popup.Root.parent = parent;
        m_Popup.Root.localPosition = pos;

        OnPopup(_arg);
    }
    /// <summary>
    /// The clicked cell's name is matched against each armor ISN as a string to set userItem. If no
    /// ISN matches, the previous userItem stays and the popup describes that item.
    /// </summary>
    public override void OnPopup(MessageArg _arg) {
        foreach (var i in DummyDataManager.Instance.GameUser.GetArmorInven) {
            long isn = i.Value.ISN;
            if (isn.ToString() == _arg.gameObject.name) {
                userItem = i.Value;
                break;
            }
        }


        // Popup.
        m_Popup.Root.gameObject.SetActive(true);

        // This branch is for items equipped by no one (code 0 or below). Inside the Smithy the
        // buttons depend on the page and on registration. Outside it, the choice is Equip or Sell.
        if (0 >= userItem.EquipCharacterCode) {
            if (InGameData.InvenState == e_InvenState.e_SMITHY) {

                bool ret = IsAvailableEquip(userItem.onlyCharIdx);

                // On the upgrade page with the base slot filled, clicking the base item itself
                // offers UnRegist and any other item offers Base. Both cases refresh the status
                // panel and return early.
                if (Smithy.Instance.CurrentPage == eSmithyPage.eUpgrade) {
                    if (Smithy.Instance.isBaseSlotFill) {
                        if (_arg.gameObject.name == Smithy.Instance.GetBaseEntityISN().ToString()) {
                            // eBtn_MAMask & eBtn_SmithyMask keeps only the flags present in both
                            // masks. Those shared flags are added to the chosen main button and
                            // Close.
                            m_Popup.ActiveButton(EBtnType.eBtn_UnRegist | (EBtnType.eBtn_MAMask & EBtnType.eBtn_SmithyMask) | EBtnType.eBtn_Close);
                            Util.ObjectFunc.GetComponentInGameObject<StatusPopup>(m_Popup.Root.gameObject, "RightAlign")
                                .Refresh(userItem, true, false);
                            return;
                        }
                        m_Popup.ActiveButton(EBtnType.eBtn_Base | (EBtnType.eBtn_MAMask & EBtnType.eBtn_SmithyMask) | EBtnType.eBtn_Close);
                        Util.ObjectFunc.GetComponentInGameObject<StatusPopup>(m_Popup.Root.gameObject, "RightAlign").Refresh(userItem, true, false);
                        return;
                    }
                }

                // On the other Smithy pages, items already registered as base or as material offer
                // UnRegist, and all others offer Regist.
                if (RegistType.eBase == userItem.Regist ||
                    RegistType.eMaterial == userItem.Regist) {
                    m_Popup.ActiveButton(EBtnType.eBtn_UnRegist | (EBtnType.eBtn_MAMask & EBtnType.eBtn_SmithyMask) | EBtnType.eBtn_Close);
                }
                else {
                    m_Popup.ActiveButton(EBtnType.eBtn_Regist | (EBtnType.eBtn_MAMask & EBtnType.eBtn_SmithyMask) | EBtnType.eBtn_Close);
                }
            }
            else {

                // The current character's code is turned into a character index and compared with
                // the item's onlyCharIdx. Armor for another character can only be sold, and armor
                // for this character can be equipped.
                int onlyCharIdx = ECharacter.GetCharaterIndex((eCharacterCode)InGameData.CharItemInfo.Character.Code);
                if (onlyCharIdx != userItem.onlyCharIdx) {
                    m_Popup.ActiveButton(EBtnType.eBtn_Sell | (EBtnType.eBtn_MAMask & EBtnType.eBtn_TopInvenMask));
                }
                else {
                    m_Popup.ActiveButton(EBtnType.eBtn_Equip | (EBtnType.eBtn_MAMask & EBtnType.eBtn_TopInvenMask));
                }
            }
        }
        else {

            // For an equipped item in the Smithy, the level-up, enhance and transcendence pages
            // offer UnRegist for a registered item and CurrentSlotClear otherwise. Every other
            // page, and every state outside the Smithy, shows only Close and the mask flags.
            if (InGameData.InvenState == e_InvenState.e_SMITHY) {
                if (Smithy.Instance.CurrentPage == eSmithyPage.eLevelUp || Smithy.Instance.CurrentPage == eSmithyPage.eEnhance ||
                    Smithy.Instance.CurrentPage == eSmithyPage.eTranscendence) {
                    if (RegistType.eBase == userItem.Regist ||
                        RegistType.eMaterial == userItem.Regist) {
                        m_Popup.ActiveButton(EBtnType.eBtn_UnRegist | (EBtnType.eBtn_MAMask & EBtnType.eBtn_SmithyMask) | EBtnType.eBtn_Close);
                    }
                    else {
                        m_Popup.ActiveButton(EBtnType.eBtn_CurrentSlotClear | (EBtnType.eBtn_MAMask & EBtnType.eBtn_SmithyMask));
                    }
                }
                else {
                    m_Popup.ActiveButton(EBtnType.eBtn_Close | EBtnType.eBtn_MAMask);
                }
            }
            else {

                m_Popup.ActiveButton(EBtnType.eBtn_Close | EBtnType.eBtn_MAMask);
            }
        }

        // Every path that does not return early ends by refreshing the status panel under
        // "RightAlign" for userItem.
        Util.ObjectFunc.GetComponentInGameObject<StatusPopup>(m_Popup.Root.gameObject, "RightAlign").Refresh(userItem, true, false);
    }

    /// <summary>
    /// Registers userItem with the Smithy and installs EnchantResult as the Smithy's result
    /// callback. If the item then reads eSuccess or eFail, the method returns with the popup and
    /// cells left as they are. Otherwise the popup is only hidden when the Smithy state is not
    /// Close, fully restored through OffPopup when it is, and the cells are refreshed.
    /// </summary>
    public override void Regist() {
        var result = Smithy.Instance.RegistItem(userItem, false);

        Smithy.Instance.CallBackResult = EnchantResult;

        if (RegistType.eSuccess == userItem.Regist ||
            RegistType.eFail == userItem.Regist) {
            return;
        }

        if (result != ESmithyState.ESmithyState_Close) {
            m_Popup.SetActive(false);
        }
        else {
            OffPopup();
        }

        CheckAllItemState();
    }

    /// <summary>
    /// Restores and hides the popup first, then unregisters userItem from the Smithy, then
    /// refreshes every cell's state.
    /// </summary>
    public override void UnRegist() {

        OffPopup();

        Smithy.Instance.UnRegistItem(userItem);

        CheckAllItemState();
    }

    /// <summary>
    /// Hides the New and Used markers on every grid child. It does not change any item's Regist
    /// value or the Smithy's own lists.
    /// </summary>
    public override void AllUnRegist() {
        for (int i = 0; i < m_Grid.transform.childCount; i++) {
            if (m_Grid.transform.GetChild(i).FindChild("New").gameObject.activeSelf
                || m_Grid.transform.GetChild(i).FindChild("Used").gameObject.activeSelf) {
                m_Grid.transform.GetChild(i).FindChild("New").gameObject.SetActive(false);
                m_Grid.transform.GetChild(i).FindChild("Used").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The cell is found by its ISN name, and only its Used marker is hidden.
    /// </summary>
    public override void UnRegistMaterial(long isn) {
        //#] Gray Item
        m_Grid.transform.FindChild(isn.ToString()).FindChild("Used").gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts the top bar fade, shows the different-character message box with m_FadeOutBox, and
    /// hides the popup.
    /// </summary>
    public void ClosePopup() {
        UITopBar.Instance.IsFadeOut(true);

        ExceptionPopup msgBox = m_Popup.Root.transform.parent.FindChild("MessageBox").GetComponent<ExceptionPopup>();
        msgBox.Show(InvenException.EXP_DIFFERENTCHARACTER, m_FadeOutBox);
        m_Popup.SetActive(false);
    }

    public void OpenMsgBox_DifferentCharacter() {
    }

    /// <summary>
    /// Armor always counts as equipment.
    /// </summary>
    public override bool isEquipment() {

        return true;
    }
    /// <summary>
    /// Handles the slots in the order helmet, body, gloves, shoes. For each one it takes the combat
    /// power of the piece equipped in InGameData, or 0 when that slot's Code is 0, and passes it
    /// with the armor type to the base SetSuggest.
    /// </summary>
    public void SetSuggest() {
        float currentCombatPower = 0;

        if (0 == InGameData.CharItemInfo.Helmet.Code) {
            currentCombatPower = 0.0f;
        }
        else {
            currentCombatPower = InGameData.GetCombatPower_Armor(InGameData.CharItemInfo.Helmet.Code,
                                                                         InGameData.CharItemInfo.Helmet.Level,
                                                                         InGameData.CharItemInfo.Helmet.OptionDataArray);
        }

        SetSuggest(currentCombatPower, (int)eArmorType.Helmet);

        // 전투력 정보 계산.
        if (0 == InGameData.CharItemInfo.Body.Code) {
            currentCombatPower = 0.0f;
        }
        else {
            currentCombatPower = InGameData.GetCombatPower_Armor(InGameData.CharItemInfo.Body.Code,
                                                                         InGameData.CharItemInfo.Body.Level,
                                                                         InGameData.CharItemInfo.Body.OptionDataArray);
        }

        SetSuggest(currentCombatPower, (int)eArmorType.Body);

        // 전투력 정보 계산.
        if (0 == InGameData.CharItemInfo.Gloves.Code) {
            currentCombatPower = 0.0f;
        }
        else {
            currentCombatPower = InGameData.GetCombatPower_Armor(InGameData.CharItemInfo.Gloves.Code,
                                                                         InGameData.CharItemInfo.Gloves.Level,
                                                                         InGameData.CharItemInfo.Gloves.OptionDataArray);
        }

        SetSuggest(currentCombatPower, (int)eArmorType.Gloves);

        // 전투력 정보 계산.
        if (0 == InGameData.CharItemInfo.Shoes.Code) {
            currentCombatPower = 0.0f;
        }
        else {
            currentCombatPower = InGameData.GetCombatPower_Armor(InGameData.CharItemInfo.Shoes.Code,
                                                                         InGameData.CharItemInfo.Shoes.Level,
                                                                         InGameData.CharItemInfo.Shoes.OptionDataArray);
        }

        SetSuggest(currentCombatPower, (int)eArmorType.Shoes);
    }

    /// <summary>
    /// With a null model, it only resets the inventory's NudeItemEquipment flag and equips nothing.
    /// Otherwise it first unequips whatever the character wears in userItem's category. It then
    /// rebuilds the model's armor meshes, records the equip through Equipment(CItem), and then
    /// either consumes NudeItemEquipment or re-sorts. SetSuggest runs at the end.
    /// </summary>
    public override void Equipment(GameObject model) {
        if (null == model) {
            Inventory instance = UIManager.Instance.Inventory.obj.GetComponent<Inventory>();
            instance.NudeItemEquipment = false;
            return;
        }

        CCharacter character = DummyDataManager.Instance.GetMyCurrentCharater();
        ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(userItem.ItemCode);
        // The four InGameData codes are read before any ClearSlot call, because ClearSlot sets the
        // cleared category's code to 0. The mesh call receives these earlier values for the slots
        // it does not replace.
        int bodyCode = InGameData.CharItemInfo.Body.Code;
        int helmetCode = InGameData.CharItemInfo.Helmet.Code;
        int glovesCode = InGameData.CharItemInfo.Gloves.Code;
        int shoesCode = InGameData.CharItemInfo.Shoes.Code;
        switch ((eArmorType)armorData.Category1) {
            case eArmorType.Helmet:
                // In the character's ISN fields, -1 and 0 both mean an empty slot. Any other value
                // is looked up in the armor inventory and unequipped with popup type 0.
                if (-1 != character.m_nHelmetISN) {
                    if (0 != character.m_nHelmetISN) {
                        ClearSlot(DummyDataManager.Instance.GameUser.GetArmorInven[character.m_nHelmetISN], 0);
                    }
                }
                // InitAromrMeshData takes the codes in the order body, helmet, gloves, shoes. Each
                // case puts userItem's code at its own category's position.
                UIShopManager.Instance.InitAromrMeshData(model, InGameData.CharItemInfo.Character.Code,
                    bodyCode, userItem.ItemCode, glovesCode, shoesCode);
                break;
            case eArmorType.Body:
                if (-1 != character.m_nBodyISN) {
                    if (0 != character.m_nBodyISN) {
                        ClearSlot(DummyDataManager.Instance.GameUser.GetArmorInven[character.m_nBodyISN], 0);
                    }
                }
                UIShopManager.Instance.InitAromrMeshData(model, InGameData.CharItemInfo.Character.Code,
                    userItem.ItemCode, helmetCode, glovesCode, shoesCode);
                break;
            case eArmorType.Gloves:
                if (-1 != character.m_nGlovesISN) {
                    if (0 != character.m_nGlovesISN) {
                        ClearSlot(DummyDataManager.Instance.GameUser.GetArmorInven[character.m_nGlovesISN], 0);
                    }
                }
                UIShopManager.Instance.InitAromrMeshData(model, InGameData.CharItemInfo.Character.Code,
                    bodyCode, helmetCode, userItem.ItemCode, shoesCode);
                break;
            case eArmorType.Shoes:
                if (-1 != character.m_nShoesISN) {
                    if (0 != character.m_nShoesISN) {
                        ClearSlot(DummyDataManager.Instance.GameUser.GetArmorInven[character.m_nShoesISN], 0);
                    }
                }
                UIShopManager.Instance.InitAromrMeshData(model, InGameData.CharItemInfo.Character.Code,
                    bodyCode, helmetCode, glovesCode, userItem.ItemCode);
                break;
        }

        Equipment(userItem);

        // 모델 정보 리프레시.
        Inventory inventory = UIManager.Instance.Inventory.obj.GetComponent<Inventory>();
        // When the equip came through the nude-item path, the flag is cleared and the re-sort is
        // skipped. Any other equip re-sorts the grid.
        if (inventory.NudeItemEquipment) {
            inventory.NudeItemEquipment = false;
        }
        else {
            Arrange();
        }

        SetSuggest();
    }

    /// <summary>
    /// Undoes the move made by OnPopup(arg, parent, pos) by putting the popup back under
    /// m_PopupParent at m_PopupPos, then hides it.
    /// </summary>
    public override void OffPopup() {
        m_Popup.Root.parent = m_PopupParent;
        m_Popup.Root.localPosition = m_PopupPos;
        m_Popup.SetActive(false);
    }

    /// <summary>
    /// Fills the popup's icon, grade, level, defence text and buttons for item. The +N level label
    /// takes its level from the user's armor inventory entry for item.ISN, so that ISN must exist
    /// there.
    /// </summary>
    protected override void SetInfo(CItem item) {
        ArmorData_TorraLor data = DataManager.Instance.GetArmorData_Code(item.ItemCode);

        string strGrade = string.Empty;
        string strType = string.Empty;

        // 상태 문자열.
        strGrade = ((eItemClass)data.Class).ToString() + StringTable.Get(100633);
        if (RegistType.eSuccess == item.Regist ||
            RegistType.eFail == item.Regist) {
            if (InGameData.InvenState == e_InvenState.e_SMITHY) {
                if (Smithy.Instance.CurrentPage == eSmithyPage.eLevelUp) {
                    strType = (RegistType.eSuccess == item.Regist) ? StringTable.Get(163186) : StringTable.Get(163235);
                }
                else {
                    strType = StringTable.Get(162487);
                }
            }
            else {
                strType = (RegistType.eSuccess == item.Regist) ? StringTable.Get(162487) : StringTable.Get(162532);
            }
        }

        m_Popup.GetComponent<UISprite>("IconBackground_Image").atlas = Util.ObjectFunc.GetArmorAtlas(item.ItemCode, (byte)item.onlyCharIdx);
        m_Popup.GetComponent<UISprite>("IconBackground_Image").spriteName = data.IconName;

        // 상태 정보.
        m_Popup.GetComponent<UISprite>("NowRegisteredImage").spriteName = ((eItemClass)data.Class).ToString();
        m_Popup.GetComponent<UISprite>("GradeBackground").spriteName = "Level_Pride01";

        int itemLevel = DummyDataManager.Instance.GameUser.GetArmorInven[item.ISN].ItemLevel;

        // A level above zero shows the label, for example "+3", and hides the bottom grid. Level 0
        // hides the label and asks the bottom grid to reposition.
        if (0 < itemLevel) {
            m_Popup.GetComponent<UILabel>("Level_Plus").text = "+" + itemLevel.ToString();
            m_Popup.GetComponent<UILabel>("Level_Plus").transform.parent.gameObject.SetActive(true);
            m_Popup.GetComponent<UIGrid>("bottom_Align_UI").gameObject.SetActive(false);
        }
        else {
            m_Popup.GetComponent<UILabel>("Level_Plus").transform.parent.gameObject.SetActive(false);
            m_Popup.GetComponent<UIGrid>("bottom_Align_UI").repositionNow = true;
        }

        //갯수 -> 등급
        m_Popup.GetComponent<UILabel>("Item_Number").text = ((eItemClass)data.Class).ToString();

        // The defence text is computed from the item code, level and option data through
        // LoadArmorStats.
        ArmorStats armorStats = DataManager.Instance.LoadArmorStats(item.ItemCode, item.ItemLevel, item.OptionDataArray);
        m_Popup.GetComponent<UILabel>("Amount").text = armorStats.OutGame_String_Defense;

        // Unequipped items in the Smithy get UnRegist when registered and Regist otherwise.
        // Outside the Smithy they only get Sell. Equipped items get only Close.
        if (0 >= item.EquipCharacterCode) {
            if (InGameData.InvenState == e_InvenState.e_SMITHY) {

                if (RegistType.eBase == item.Regist ||
                        RegistType.eMaterial == item.Regist) {

                    m_Popup.ActiveButton(EBtnType.eBtn_UnRegist | (EBtnType.eBtn_MAMask & EBtnType.eBtn_SmithyMask) | EBtnType.eBtn_Close);
                }
                else {
                    m_Popup.ActiveButton(EBtnType.eBtn_Regist | (EBtnType.eBtn_MAMask & EBtnType.eBtn_SmithyMask) | EBtnType.eBtn_Close);
                }
            }
            else {
                m_Popup.ActiveButton(EBtnType.eBtn_Sell | (EBtnType.eBtn_MAMask & EBtnType.eBtn_TopInvenMask));
            }
        }
        else {
            m_Popup.ActiveButton(EBtnType.eBtn_Close | EBtnType.eBtn_MAMask);
        }
    }

    /// <summary>
    /// Clears the item's new flag and writes the item into InGameData's slot for its category. It
    /// also stores the item's ISN in the current character's matching field, updates and closes the
    /// current equipment slot widget if there is one, hides the popup and refreshes the tab's New
    /// icon.
    /// </summary>
    public override void Equipment(CItem item) {
        InvenSlot slot = null;
        IEnumerator i = m_Slots.GetEnumerator();
        while (i.MoveNext()) {
            slot = (InvenSlot)i.Current;
            if (slot.isn == item.ISN)
                break;
        }
        item.NewFlag = false;

        CCharacter character = DummyDataManager.Instance.GetMyCurrentCharater();
        ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(item.ItemCode);
        // A Category1 outside the four armor types leaves InGameData and the character unchanged,
        // though the steps that follow still run.
        switch ((eArmorType)armorData.Category1) {
            case eArmorType.Helmet:
                InGameData.CharItemInfo.Helmet.InputData(item);
                character.m_nHelmetISN = item.ISN;
                break;
            case eArmorType.Body:
                InGameData.CharItemInfo.Body.InputData(item);
                character.m_nBodyISN = item.ISN;
                break;
            case eArmorType.Gloves:
                InGameData.CharItemInfo.Gloves.InputData(item);
                character.m_nGlovesISN = item.ISN;
                break;
            case eArmorType.Shoes:
                InGameData.CharItemInfo.Shoes.InputData(item);
                character.m_nShoesISN = item.ISN;
                break;
        }


        if (Inventory.Instance.currentEquipmentSlot != null) {
            Inventory.Instance.currentEquipmentSlot.CurrentSlotEquipment(item);
            Inventory.Instance.currentEquipmentSlot.ClosePopup();
        }

        OffPopup();

        //Top인벤 탭 New아이콘 처리하기 "착용"
        TabNewIconSet();
    }

    /// <summary>
    /// Stops at the first slot whose cell shows New and turns the tab's New icon on. Every earlier
    /// slot sets the icon off, so it ends off when no cell shows New. With no slots, the icon is
    /// left untouched.
    /// </summary>
    private void TabNewIconSet() {
        InvenSlot slot = null;
        IEnumerator i = m_Slots.GetEnumerator();
        while (i.MoveNext()) {
            slot = (InvenSlot)i.Current;
            if (slot.component.transform.FindChild("New").gameObject.activeSelf) {
                m_Tab.transform.FindChild("New").gameObject.SetActive(true);
                break;
            }
            m_Tab.transform.FindChild("New").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The owning character's code is read before ClearSlot sets EquipCharacterCode to 0. That
    /// character's armor meshes are then rebuilt with all four codes at 0. A null model skips only
    /// the mesh step.
    /// </summary>
    public override void ClearSlot(GameObject model, CItem item, int popupType = 0) {
        int characterCode = item.EquipCharacterCode;
        ClearSlot(item, popupType);

        if (null == model) {
            return;
        }
        UIShopManager.Instance.InitAromrMeshData(model, characterCode,
            0, 0, 0, 0);
    }

    /// <summary>
    /// Same as the item overload, but applied to userItem.
    /// </summary>
    public override void ClearSlot(GameObject model, int popupType = 0) {
        int characterCode = userItem.EquipCharacterCode;
        ClearSlot(userItem, popupType);

        if (null == model) {
            return;
        }
        UIShopManager.Instance.InitAromrMeshData(model, characterCode,
            0, 0, 0, 0);
    }

    /// <summary>
    /// A nude item only resets its owner's field for its category to -1 and its own
    /// EquipCharacterCode to -1. Its cell, InGameData and the popup are left untouched. Every other
    /// item has its cell restored and its equip data reset.
    /// </summary>
    public override void ClearSlot(CItem item, int popupType = 0) {
        if (DataManager.Instance.CheckNudeItemISN(item.ISN)) {
            // EquipCharacterCode is the key into the character inventory. -1 means there is no
            // owner to update.
            if (-1 != item.EquipCharacterCode) {
                CCharacter character = DummyDataManager.Instance.GameUser.GetCharacterInven[item.EquipCharacterCode];
                ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(item.ItemCode);
                if (null != armorData) {
                    switch ((eArmorType)armorData.Category1) {
                        case eArmorType.Helmet: character.m_nHelmetISN = -1; break;
                        case eArmorType.Body: character.m_nBodyISN = -1; break;
                        case eArmorType.Gloves: character.m_nGlovesISN = -1; break;
                        case eArmorType.Shoes: character.m_nShoesISN = -1; break;
                    }
                    item.EquipCharacterCode = -1;
                }
            }
            return;
        }

        // When nothing matches, the loop leaves slot at the last element. That is why the ISN is
        // checked again before the cell is changed.
        InvenSlot slot = null;
        IEnumerator i = m_Slots.GetEnumerator();
        while (i.MoveNext()) {
            slot = (InvenSlot)i.Current;
            if (slot.isn == item.ISN)
                break;
        }

        if (null != slot) {
            if (slot.isn == item.ISN) {
                slot.component.transform.FindChild("Item_Equipment_UI").gameObject.SetActive(false);
                slot.isEquip = false;

                // Full alpha is restored on the cell's level, grade and effect widgets, and the
                // slot is marked as not equipped.
                slot.component.transform.FindChild("IconBackground_Level_Pride").GetComponent<UISprite>().alpha = 1f;
                slot.component.transform.FindChild("Level_Pride").GetComponent<UILabel>().alpha = 1f;
                slot.component.transform.FindChild("Level_Lv_Pride_plus").GetComponent<UISprite>().alpha = 1f;
                foreach (UISprite sp in slot.component.transform.FindChild("AddEffectSlot").FindChild("Effect_Grid").GetComponentsInChildren<UISprite>()) {
                    sp.alpha = 1f;
                }
                slot.component.transform.FindChild("ItemCalssType_icon").GetComponent<UISprite>().alpha = 1f;
            }
        }

        {
            // The owner is looked up by EquipCharacterCode, so this path expects the item to be
            // equipped by a character present in the character inventory.
            CCharacter character = DummyDataManager.Instance.GameUser.GetCharacterInven[item.EquipCharacterCode];
            {
                ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(item.ItemCode);
                {
                    bool isMatch = false;
                    // InGameData's slot code is set to 0, and the current equipment slot is
                    // cleared, only when the owner is the character currently shown. The owner's
                    // ISN field for the category is set to -1 in every case.
                    if (InGameData.CharItemInfo.Character.Code == character.ItemCode) {
                        isMatch = true;
                    }

                    switch ((eArmorType)armorData.Category1) {
                        case eArmorType.Helmet:
                            if (isMatch) {
                                InGameData.CharItemInfo.Helmet.Code = 0;
                                // Current Equipment Slot 장탈
                                if (Inventory.Instance.currentEquipmentSlot != null) {
                                    Inventory.Instance.currentEquipmentSlot.CurrentSlotClear(item);
                                }
                            }
                            character.m_nHelmetISN = -1;
                            break;
                        case eArmorType.Body:
                            if (isMatch) {
                                InGameData.CharItemInfo.Body.Code = 0;
                                // Current Equipment Slot 장탈
                                if (Inventory.Instance.currentEquipmentSlot != null) {
                                    Inventory.Instance.currentEquipmentSlot.CurrentSlotClear(item);
                                }
                            }
                            character.m_nBodyISN = -1;
                            break;
                        case eArmorType.Gloves:
                            if (isMatch) {
                                InGameData.CharItemInfo.Gloves.Code = 0;
                                // Current Equipment Slot 장탈
                                if (Inventory.Instance.currentEquipmentSlot != null) {
                                    Inventory.Instance.currentEquipmentSlot.CurrentSlotClear(item);
                                }
                            }
                            character.m_nGlovesISN = -1;
                            break;
                        case eArmorType.Shoes:
                            if (isMatch) {
                                InGameData.CharItemInfo.Shoes.Code = 0;
                                // Current Equipment Slot 장탈
                                if (Inventory.Instance.currentEquipmentSlot != null) {
                                    Inventory.Instance.currentEquipmentSlot.CurrentSlotClear(item);
                                }
                            }
                            character.m_nShoesISN = -1;
                            break;
                    }

                    // 0 here and -1 in the nude path both read as unequipped in Add, OnPopup and
                    // SetInfo.
                    item.EquipCharacterCode = 0;
                    // Buttons are chosen for the now unequipped item: CurrentSlotClear in the
                    // Smithy when registered, Regist in the Smithy otherwise, and Sell outside it.
                    // The popup is hidden right after either way.
                    if (InGameData.InvenState == e_InvenState.e_SMITHY) {
                        if (RegistType.eNone != item.Regist) {
                            m_Popup.ActiveButton(EBtnType.eBtn_CurrentSlotClear | (EBtnType.eBtn_MAMask & EBtnType.eBtn_SmithyMask));
                        }
                        else {
                            m_Popup.ActiveButton(EBtnType.eBtn_Regist | (EBtnType.eBtn_MAMask & EBtnType.eBtn_SmithyMask) | EBtnType.eBtn_Close);
                        }
                    }
                    else {
                        m_Popup.ActiveButton(EBtnType.eBtn_Sell | (EBtnType.eBtn_MAMask & EBtnType.eBtn_TopInvenMask));
                    }

                    OffPopup();

                    if (Inventory.Instance.currentEquipmentSlot != null) {
                        Inventory.Instance.currentEquipmentSlot.ClosePopup();
                    }

                    CheckAllItemState();
                }
            }
        }
    }

    /// <summary>
    /// Refreshes each cell's character match first, then applies the Smithy level-up block. Show,
    /// Regist, UnRegist and ClearSlot call it after they change state.
    /// </summary>
    protected override void CheckAllItemState() {
        updateAllreadyOwnerItem();
        BlockSmithCondition();
    }

    /// <summary>
    /// BlockLevelMaxItem runs only when the Smithy UI object exists, its page is level-up and its
    /// base slot is empty.
    /// </summary>
    protected override void BlockSmithCondition() {
        if (null != UIManager.Instance.Smithy.obj) {
            if (Smithy.Instance.CurrentPage == eSmithyPage.eLevelUp) {
                if (!Smithy.Instance.isBaseSlotFill) {
                    BlockLevelMaxItem();
                }
            }
        }
    }

    /// <summary>
    /// Each item's onlyCharIdx is mapped to one of three fixed character codes. The item's cell is
    /// dimmed when that code differs from the current character and activated otherwise.
    /// </summary>
    protected override void updateAllreadyOwnerItem() {
        int charCode = -1;

        foreach (var i in DummyDataManager.Instance.GameUser.GetArmorInven) {
            switch (i.Value.onlyCharIdx) {
                case (int)eCharacterType.Leonar: charCode = 1000100; break;
                case (int)eCharacterType.Silvara: charCode = 1000200; break;
                case (int)eCharacterType.Kaiho: charCode = 1000300; break;
            }

            // Items without a cell, for example ones Add skipped because the inventory was full,
            // are left out.
            Transform transform = FindComponent(i.Value.ISN.ToString());
            if (null == transform) {
                continue;
            }

            if (charCode != InGameData.CharItemInfo.Character.Code) {
                deActivateNotmatchItem(i.Value, transform.gameObject);
            }
            else {
                ActivateMatchOrNoOwnerItem(i.Value, transform.gameObject);
            }
        }
    }

    /// <summary>
    /// Shows the black overlays, hides the way button when the Smithy UI exists and shows it
    /// otherwise, and writes the character-specific text into Discriminate_Lbl.
    /// </summary>
    protected override void deActivateNotmatchItem(CItem item, GameObject preFabObj) {
        preFabObj.transform.FindChild("IconBackground_Black").gameObject.SetActive(true);
        preFabObj.transform.FindChild("BlackBackground").gameObject.SetActive(true);


        if (null != UIManager.Instance.Smithy.obj) {
            preFabObj.transform.FindChild("Way_Bt").gameObject.SetActive(false);
        }
        else {
            preFabObj.transform.FindChild("Way_Bt").gameObject.SetActive(true);
        }

        preFabObj.transform.FindChild("Discriminate_Lbl").gameObject.SetActive(true);

        preFabObj.transform.FindChild("No_Message_Lbl").gameObject.SetActive(false);
        preFabObj.transform.FindChild("No_Message_For_Character_Lbl").gameObject.SetActive(false);

        switch (item.onlyCharIdx) {
            case (int)eCharacterType.Leonar:
                preFabObj.transform.FindChild("Discriminate_Lbl").GetComponent<UILabel>().text = StringTable.Get(STRING_DEFINE.STR_MSGBOX_ONLYFOR_LEONAR);
                break;
            case (int)eCharacterType.Silvara:
                preFabObj.transform.FindChild("Discriminate_Lbl").GetComponent<UILabel>().text = StringTable.Get(STRING_DEFINE.STR_MSGBOX_ONLYFOR_SILVARA);
                break;
            case (int)eCharacterType.Kaiho:
                preFabObj.transform.FindChild("Discriminate_Lbl").GetComponent<UILabel>().text = StringTable.Get(STRING_DEFINE.STR_MSGBOX_ONLYFOR_KAIHO);
                break;
        }


        // For an unequipped item, that text is replaced by the no-slot message and No_Message_Lbl
        // is shown. An equipped item keeps the character text and shows
        // No_Message_For_Character_Lbl.
        if (item.EquipCharacterCode <= 0) {
            preFabObj.transform.FindChild("Discriminate_Lbl").GetComponent<UILabel>().text = StringTable.Get(STRING_DEFINE.STR_MSGBOX_NO_SLOT);
            preFabObj.transform.FindChild("No_Message_Lbl").gameObject.SetActive(true);
        }
        else {
            preFabObj.transform.FindChild("No_Message_For_Character_Lbl").gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Maps the character index to one of three fixed character codes and returns true only when it
    /// equals the code of the character currently shown. Any other index maps to -1.
    /// </summary>
    protected override bool IsAvailableEquip(int onlyCharEquipIdx) {
        bool ret = false;

        int charCode = -1;
        switch (onlyCharEquipIdx) {
            case (int)eCharacterType.Leonar:
                charCode = 1000100;
                break;
            case (int)eCharacterType.Silvara:
                charCode = 1000200;
                break;
            case (int)eCharacterType.Kaiho:
                charCode = 1000300;
                break;
        }

        if (InGameData.CharItemInfo.Character.Code == charCode) {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Makes two bubble-style passes over adjacent slot pairs. The first calls Swap when the left
    /// slot's item cannot be used by the current character and the right one can. The second calls
    /// Swap when the left slot is equipped and the right is not, except when only the left item is
    /// usable. It then places the cells itself.
    /// </summary>
    private void preArrangeMatchCharacter() {
        int i = 0;
        while (i < m_Slots.Count) {
            int j = 0;
            while (j < m_Slots.Count - i - 1) {
                InvenSlot preSlot = (InvenSlot)m_Slots[j];
                CArmorItem preArmorInfo = DummyDataManager.Instance.GameUser.GetArmorInven[preSlot.isn];
                ArmorData_TorraLor preArmorData = DataManager.Instance.GetArmorData_Code(preArmorInfo.ItemCode);
                InvenSlot armorSlot = (InvenSlot)m_Slots[j + 1];
                CArmorItem armorInfo = DummyDataManager.Instance.GameUser.GetArmorInven[armorSlot.isn];
                ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(armorInfo.ItemCode);

                bool isPreAvailable = IsAvailableEquip(preArmorInfo.onlyCharIdx);
                bool isAvailable = IsAvailableEquip(armorInfo.onlyCharIdx);

                if (isPreAvailable == false) {
                    if (isAvailable) {
                        preSlot.Swap(armorSlot);
                    }
                }
                j++;
            }
            i++;
        }

        i = 0;
        while (i < m_Slots.Count) {
            int j = 0;
            while (j < m_Slots.Count - i - 1) {
                InvenSlot preSlot = (InvenSlot)m_Slots[j];
                CArmorItem preArmorInfo = DummyDataManager.Instance.GameUser.GetArmorInven[preSlot.isn];
                ArmorData_TorraLor preArmorData = DataManager.Instance.GetArmorData_Code(preArmorInfo.ItemCode);
                InvenSlot armorSlot = (InvenSlot)m_Slots[j + 1];
                CArmorItem armorInfo = DummyDataManager.Instance.GameUser.GetArmorInven[armorSlot.isn];
                ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(armorInfo.ItemCode);

                bool isPreAvailable = IsAvailableEquip(preArmorInfo.onlyCharIdx);
                bool isAvailable = IsAvailableEquip(armorInfo.onlyCharIdx);

                if (true == preSlot.isEquip && false == armorSlot.isEquip) {
                    if (true == isPreAvailable && false == isAvailable) {
                        // 아무것도 변화시키지 않는다.
                    }
                    else {
                        armorSlot.Swap(preSlot);
                    }
                }
                j++;
            }
            i++;
        }


        // Cells are laid out in slot order. Horizontal grids place them at (w*count, -h*line).
        // With w = 100, h = 120 and four per line, the fifth cell wraps to (0, -120). A maxPerLine
        // of 0 never wraps.
        float w = m_Grid.cellWidth;
        float h = m_Grid.cellHeight;
        int col = m_Grid.maxPerLine;
        int count = 0;
        int line = 0;

        foreach (InvenSlot slot in m_Slots) {
            Transform trans = FindComponent(slot.isn.ToString());
            float z = trans.localPosition.z;
            trans.localPosition = (m_Grid.arrangement == UIGrid.Arrangement.Horizontal ?
                            new Vector3(w * count, -h * line, z) :
                            new Vector3(w * line, -h * count, z));

            if (++count >= col && col > 0) {
                count = 0;
                ++line;
            }
        }

        // The grid is disabled so that it does not reposition its children itself and override
        // these positions.
        m_Grid.enabled = false;
    }

    /// <summary>
    /// The path "&lt;isn&gt;/SelectMark" reaches the mark inside the cell named by that ISN. If no
    /// cell has that name, nothing changes.
    /// </summary>
    public override void SetSelectMark(long inISN) {

        string findString = inISN.ToString() + "/SelectMark";

        Transform selectTransf = m_Grid.transform.FindChild(findString);

        if (selectTransf == null) {
            return;
        }

        selectTransf.gameObject.SetActive(true);
    }

    /// <summary>
    /// Counts the grid children whose SelectMark is active. Every child must have a SelectMark.
    /// </summary>
    public override int GetSelectedItemCount() {
        int ret = 0;

        for (int i = 0; i < m_Grid.transform.childCount; i++) {
            if (m_Grid.transform.GetChild(i).FindChild("SelectMark").gameObject.activeSelf) {
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// The array is sized by the selected count and filled in child order by parsing each selected
    /// child's name as an ISN. This works because Add names every cell with its ISN.
    /// </summary>
    public override long[] GetSelectedItemISN() {
        long[] isn = { };
        int selectedCount = 0;

        isn = new long[GetSelectedItemCount()];
        for (int i = 0; i < m_Grid.transform.childCount; i++) {
            if (m_Grid.transform.GetChild(i).FindChild("SelectMark").gameObject.activeSelf) {
                isn[selectedCount++] = long.Parse(m_Grid.transform.GetChild(i).gameObject.name);
            }
        }

        return isn;
    }

    /// <summary>
    /// Hides the SelectMark of the cell named by the ISN. A cell with that name must exist.
    /// </summary>
    public override void UnSelectItemISN(long inISN) {
        m_Grid.transform.FindChild(inISN.ToString()).FindChild("SelectMark").gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every cell's SelectMark.
    /// </summary>
    public override void ClearSelectedItem() {
        for (int i = 0; i < m_Grid.transform.childCount; i++) {
            m_Grid.transform.GetChild(i).FindChild("SelectMark").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the scroll view's reset position to (0, 0) and resets it, which moves the item list
    /// back to its start.
    /// </summary>
    public override void ItemPanelArrange() {
        UIScrollView itemUIScrollPanel = m_Panel.GetComponent<UIScrollView>();

        if (null != itemUIScrollPanel ) {
            if (null != itemUIScrollPanel.transform) {
                itemUIScrollPanel.relativePositionOnReset = new Vector2(0, 0);
                itemUIScrollPanel.ResetPosition();
            }
        }        
    }

    /// <summary>
    /// The base sign is -1 when iOrderType is false and 1 when it is true, and e_None forces -1.
    /// The higher class returns the base sign, the lower returns its negative, and equal classes
    /// fall through to combat power. Example with order false: A class 3 against B class 1 gives
    /// -1, so A is placed first under the usual Comparison contract.
    /// </summary>
    private int CompareWithClass(CArmorItem infoA, CArmorItem infoB) {
        int ret = 0;

        // 내림.
        if (false == iOrderType) {
            ret = -1;
        }
        else {
            ret = 1;
        }

        // 만약 none;
        if (Inventory.eArrangeType.e_None == iArrangeType) {
            ret = -1;
        }

        if (infoA.ItemClass > infoB.ItemClass) {
            ret *= 1;
        }
        else if (infoA.ItemClass < infoB.ItemClass) {
            ret *= -1;
        }
        else {
            return CompareWithCombatPower(infoA, infoB);
        }

        return ret;
    }

    private int CompareWithCombatPower(CArmorItem infoA, CArmorItem infoB) {
        int ret = 0;

        // 내림.
        if (false == iOrderType) {
            ret = -1;
        }
        else {
            ret = 1;
        }

        // 만약 none;
        if (Inventory.eArrangeType.e_None == iArrangeType) {
            ret = -1;
        }

        // Combat power is cut to an int before comparing, so 10.7 and 10.2 both become 10 and
        // compare as equal, which returns 0.
        int combatA = (int)infoA.GetCombatPower();
        int combatB = (int)infoB.GetCombatPower();

        if (combatA > combatB) {
            ret *= 1;
        }
        else if (combatA < combatB) {
            ret *= -1;
        }
        else {
            ret = 0;
        }

        return ret;
    }

    /// <summary>
    /// The base sign here is the reverse of the other comparers: 1 for order false and -1 for true.
    /// Categories 0 and 1 swap ranks before comparing. Example with order false: A has category 0,
    /// ranked 1, and B has category 2, so the result is -1 and A comes first. Equal ranks fall
    /// through to class.
    /// </summary>
    private int CompareWithType(CArmorItem infoA, CArmorItem infoB) {
        int ret = 0;

        // 내림.
        if (false == iOrderType) {
            ret = 1;
        }
        else {
            ret = -1;
        }

        // 만약 none;
        if (Inventory.eArrangeType.e_None == iArrangeType) {
            ret = -1;
        }

        ArmorData_TorraLor preArmorData = DataManager.Instance.GetArmorData_Code(infoA.ItemCode);
        ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(infoB.ItemCode);

        int preType = preArmorData.Category1;
        int armorType = armorData.Category1;

        // 0 vs 1 스위칭.
        if (preType == 0) {
            preType = 1;
        }
        else if (preType == 1) {
            preType = 0;
        }

        if (armorType == 0) {
            armorType = 1;
        }
        else if (armorType == 1) {
            armorType = 0;
        }

        if (preType > armorType) {
            ret *= 1;
        }
        else if (preType < armorType) {
            ret *= -1;
        }
        else {
            return CompareWithClass(infoA, infoB);
        }

        return ret;
    }

    /// <summary>
    /// Groups armor items under a set number. setCount is the number of distinct armor categories
    /// among them, from 0 to 4, and duplicates in one category count once. list must be assigned
    /// before CalculateSetCount runs.
    /// </summary>
    public class ArmorSetList {
        public int setNumber;
        public int setCount;
        public List<CArmorItem> list;

        public ArmorSetList() {
        }

        public void CalculateSetCount() {
            setCount = 0;
            if (FindListContainsCategory(list, eArmorType.Helmet) == true) {
                ++setCount;
            }
            if (FindListContainsCategory(list, eArmorType.Body) == true) {
                ++setCount;
            }
            if (FindListContainsCategory(list, eArmorType.Gloves) == true) {
                ++setCount;
            }
            if (FindListContainsCategory(list, eArmorType.Shoes) == true) {
                ++setCount;
            }
        }

        /// <summary>
        /// Returns true at the first item whose data row has the requested Category1, and false for
        /// an empty list.
        /// </summary>
        private bool FindListContainsCategory(List<CArmorItem> inList, eArmorType inType) {
            for (int i = 0; i < inList.Count; i++) {
                ArmorData_TorraLor preArmorData = DataManager.Instance.GetArmorData_Code(inList[i].ItemCode);
                if (preArmorData.Category1 == (int)inType) {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Compares the class of each list's first item, so both lists must be non-empty. e_None does
    /// not override the sign here, and equal classes fall through to the set count.
    /// </summary>
    private int CompareWithSetGrade(ArmorSetList infoA, ArmorSetList infoB) {
        int ret = 0;

        // 내림.
        if (false == iOrderType) {
            ret = -1;
        }
        else {
            ret = 1;
        }

        if (infoA.list[0].ItemClass > infoB.list[0].ItemClass) {
            ret *= 1;
        }
        else if (infoA.list[0].ItemClass < infoB.list[0].ItemClass) {
            ret *= -1;
        }
        else {
            return CompareWithSetCount(infoA, infoB);
        }

        return ret;
    }

    /// <summary>
    /// The larger set count returns the base sign and the smaller returns its negative. Equal
    /// counts give 0.
    /// </summary>
    private int CompareWithSetCount(ArmorSetList infoA, ArmorSetList infoB) {
        int ret = 0;

        // 내림.
        if (false == iOrderType) {
            ret = -1;
        } else {
            ret = 1;
        }

        if (infoA.setCount > infoB.setCount) {
            ret *= 1;
        } else if (infoA.setCount == infoB.setCount) {
            ret = 0;
        } else if (infoA.setCount < infoB.setCount) {
            ret *= -1;
        }

        return ret;
    }

    /// <summary>
    /// The direction is fixed and iOrderType is not read. Higher class comes first. Ties go to
    /// category rank with 0 and 1 swapped, lower rank first, then to higher level, higher item code
    /// and higher ISN. Only two equal ISNs compare as 0.
    /// </summary>
    private int DefalutSorting(CArmorItem infoA, CArmorItem infoB) {
        int ret = -1;

        if (infoA.ItemClass > infoB.ItemClass) {
            ret *= 1;
        }
        else if (infoA.ItemClass < infoB.ItemClass) {
            ret *= -1;
        }
        else {
            return DefaultSortingWithType(infoA, infoB);
        }

        return ret;
    }

    /// <summary>
    /// A lower category rank returns -1 and is placed first. Example: category 1 ranks 0, so it
    /// goes before category 0, which ranks 1.
    /// </summary>
    private int DefaultSortingWithType(CArmorItem infoA, CArmorItem infoB) {
        int ret = 1;

        ArmorData_TorraLor preArmorData = DataManager.Instance.GetArmorData_Code(infoA.ItemCode);
        ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(infoB.ItemCode);

        int preType = preArmorData.Category1;
        int armorType = armorData.Category1;

        // 0 vs 1 스위칭.
        if (preType == 0) {
            preType = 1;
        }
        else if (preType == 1) {
            preType = 0;
        }

        if (armorType == 0) {
            armorType = 1;
        }
        else if (armorType == 1) {
            armorType = 0;
        }

        if (preType > armorType) {
            ret *= 1;
        }
        else if (preType < armorType) {
            ret *= -1;
        }
        else {
            return DefaultSortingWithLevel(infoA, infoB);
        }

        return ret;
    }

    /// <summary>
    /// Example: A at level 5 and B at level 7 give 1, so B is placed first. Equal levels fall
    /// through to the item code.
    /// </summary>
    private int DefaultSortingWithLevel(CArmorItem infoA, CArmorItem infoB) {
        int ret = -1;

        if (infoA.ItemLevel > infoB.ItemLevel) {
            ret *= 1;
        }
        else if (infoA.ItemLevel < infoB.ItemLevel) {
            ret *= -1;
        }
        else {
            return DefaultSortingWithItemCode(infoA, infoB);
        }

        return ret;
    }

    /// <summary>
    /// The higher item code comes first. Equal codes fall through to the ISN.
    /// </summary>
    private int DefaultSortingWithItemCode(CArmorItem infoA, CArmorItem infoB) {
        int ret = -1;

        if (infoA.ItemCode > infoB.ItemCode) {
            ret *= 1;
        }
        else if (infoA.ItemCode < infoB.ItemCode) {
            ret *= -1;
        }
        else {
            return DefaultSortingWithObtain(infoA, infoB);
        }

        return ret;
    }

    /// <summary>
    /// The higher ISN comes first. Only identical ISNs return 0.
    /// </summary>
    private int DefaultSortingWithObtain(CArmorItem infoA, CArmorItem infoB) {
        int ret = -1;

        if (infoA.ISN > infoB.ISN) {
            ret *= 1;
        }
        else if (infoA.ISN < infoB.ISN) {
            ret *= -1;
        }
        else {
            ret = 0;
        }

        return ret;
    }
}
