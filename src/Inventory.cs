/*
 * Drives a tabbed item inventory screen whose four pages (weapon, armor, accessory, pet) are page
 * objects stored in InvenSlots under the keys 1 to 4, built from the child hierarchy in Awake.
 * Page contents are rebuilt from the user's item dictionaries, either as a plain inventory or
 * filtered for the smithy page that is open, and each of the first three tabs keeps its own sort
 * choice. Item taps arrive at Notify, which opens that item's popup or, in multi-select mode,
 * toggles a selection mark. Selling, equipping, unequipping and auto-equipping send HttpGameServer
 * requests, and their callbacks update the page objects and the character model. CurrentPage picks
 * the page that most handlers act on, PopItem holds the item whose popup is open, and
 * multiSelectFlag with currentMultiSelectCount tracks multi-selection, so Awake must have run
 * before any of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class Inventory : MonoBehaviour
{
    /// <summary>
    /// Sort choices offered in the sort dropdown. ArrangeConditionBtn turns an option object's name
    /// into a value with int.Parse and a cast, so the names "0" to "4" map to e_DefaultSorting,
    /// e_Class, e_CombatPower, e_Parts and e_Set. The three aliases below share value 0, so the
    /// single e_DefaultSorting case in SetArrangeBtn also covers them.
    /// </summary>
    public enum eArrangeType
    {
        e_DefaultSorting = 0,   //!< 기본 정렬(등급，강화레벨，조합횟수 순)
        e_Class,                //!< 등급이 높은 순으로 정렬
        e_CombatPower,          //!< 전투력 높은 순으로 정렬
        e_Parts,                //!< 부위가 높은 순으로 정렬
        e_Set,                  //!< 세트 정보
        // The tabs' own names for the default entry: accessory name sort, armor none, weapon default.
        e_Name = e_DefaultSorting,
        e_None = e_DefaultSorting,
        e_Defalut = e_DefaultSorting,
    }

    /// <summary>
    /// Pairs a page key in InvenSlots (type) with a slot position inside that page (index).
    /// AutoEquipAll builds one for each auto-equip slot, and DoAutoEquip reads it back to find
    /// which of the character's equipped ISNs that slot compares against. Because this is a struct,
    /// each List.Add stores a copy, so AutoEquipAll can reuse one variable on every loop pass
    /// without the stored entries changing.
    /// </summary>
    private struct stEquipIndex
    {
        public int type;
        public int index;
    }

    /// <summary>
    /// Set only by the first Awake that finds it null. Any later instance leaves it pointing at the
    /// first one.
    /// </summary>
    public static Inventory Instance = null;                //!< 자기 자신 인스턴스.
    /// <summary>
    /// Awake overwrites this with the component's own game object. Activate, Hide and the child
    /// lookups all work from this object.
    /// </summary>
    public GameObject root = null;
    /// <summary>
    /// Must be assigned before Awake runs, because each of the four pages wraps this one transform
    /// in its own Popup. All pages therefore share a single popup object.
    /// </summary>
    public GameObject InvenPopup = null;                    //!< 팝업 오브젝트.

    /// <summary>
    /// Key into InvenSlots: 1 weapon, 2 armor, 3 accessory, 4 pet, as wired in Awake. Most handlers
    /// index InvenSlots with it directly, so any other value makes them throw KeyNotFoundException.
    /// </summary>
    private int CurrentPage = 1;                           //!< 현재 페이지.
    /// <summary>
    /// Filled once in Awake and emptied in OnApplicationQuit. PushItem, Notify and InventoryFull
    /// index it with an item type cast to int, so those casts must land on these same four keys.
    /// </summary>
    private Dictionary<int, AbInventory> InvenSlots = new Dictionary<int, AbInventory>();

    GameObject CharacterBottom = null;

    /// <summary>
    /// Awake calls Init on this without a null check, so it has to be assigned before the object
    /// wakes. The other methods do check it for null before use.
    /// </summary>
    public CharacterWindow CharacterWnd = null;         //!< 인벤토리 윈도우의 캐릭터 3D모델
    public int preEquipedCharacterCode = 0;

    /// <summary>
    /// Item whose popup Notify opened. The sell, equip, clear-slot and close-popup handlers are
    /// reached from that popup and read it without checking. It is cleared when the popup closes or
    /// the item is unequipped.
    /// </summary>
    CItem PopItem = null;                                   //!< 팝업한 아이템 정보.
    CItem CurPopItem = null;                                //!< 팝업한 아이템 정보.

    GameObject ArrangeBtn = null;
    GameObject ArrangeChild = null;

    public GameObject InventoryBG = null;

    Transform StatusDetailWindow_Top = null;
    Transform StatusDetailWindow_Bottom = null;

    /// <summary>
    /// Sort state of the visible tab. The per-tab fields below keep each tab's last choice, and
    /// ShowPage copies them back into these two fields when the tab changes. The pet tab has no
    /// stored pair.
    /// </summary>
    private eArrangeType CurrentArrangeType = eArrangeType.e_DefaultSorting;
    /// <summary>
    /// Flipped when the same sort option is chosen twice, and reset to false when a different
    /// option is chosen. SetArrangeBtn rotates the arrow by 180 degrees while this is false.
    /// </summary>
    private bool CurrentOrderType = false;
    private eArrangeType WeaponArrangeType = eArrangeType.e_DefaultSorting;
    private eArrangeType ArmorArrangeType = eArrangeType.e_DefaultSorting;
    private eArrangeType AccessoryArrangeType = eArrangeType.e_DefaultSorting;
    private bool WeaponOrderType = false;
    private bool ArmorOrderType = false;
    private bool AccessoryOrderType = false;

    GameObject GoShop = null;
    GameObject NotExistMaterial = null;

    /// <summary>
    /// While true, Notify sends item taps to ToggleSelectItem instead of opening a popup. It is set
    /// by StartMultiSelect and cleared by CancelMultiSelect.
    /// </summary>
    bool multiSelectFlag;

    public enum eMULTI_SELECT_MAXTYPE
    {
        SELECT_SELL_MAX = 0,            //!< 다중 판매시 다중 선택 최대 갯수.
        LEVEL_UP_MAX = 1,
    }

    public eMULTI_SELECT_MAXTYPE multiSelectMaxType;
    /// <summary>
    /// Indexed by (int)multiSelectMaxType: SELECT_SELL_MAX (0) allows 10 and LEVEL_UP_MAX (1)
    /// allows 5. The selection checks compare with ==, so under LEVEL_UP_MAX a sixth tap is refused
    /// once the count reaches 5.
    /// </summary>
    public int[] MultiSelectMax = new int[2] { 10, 5 };
    /// <summary>
    /// Raised and lowered together with each card's SelectMark. CancelMultiSelect resets it to 0,
    /// and DeleteSelectedItem lowers it when a card is removed from the sell window.
    /// </summary>
    public int currentMultiSelectCount;
    /// <summary>
    /// Running total shown in the sell window. OpenSelectSellWindow rebuilds it from the selected
    /// items, and DeleteSelectedItem subtracts the price of each removed card.
    /// </summary>
    public int SelectSellAmountPrice;

    GameObject forge_GuideTipObj = null;

    /// <summary>
    /// Captured in CoActivate when the current stage is the inventory. Every use checks it for null
    /// first.
    /// </summary>
    public CurrentEquipmentSlot currentEquipmentSlot = null;


    /// <summary>
    /// SetNudeItemData sets this to true before its data lookup, so it becomes true even when no
    /// default-item data exists for the character.
    /// </summary>
    private bool nudeItemEquip = false;
    public bool NudeItemEquipment
    {
        get { return nudeItemEquip; }
        set { nudeItemEquip = value; }
    }

    /// <summary>
    /// True once OnEnable has passed its Proc_Enable gate, and false after OnDisable. Activate
    /// checks it and calls OnEnable itself when it is still false.
    /// </summary>
    private bool Enabled;
    /// <summary>
    /// Open state of the sort dropdown. InvenArrangeBtn and ArrangeConditionBtn both flip it, so an
    /// open followed by a choice leaves it false again.
    /// </summary>
    private bool btnclick;

    /// <summary>
    /// Builds the four page objects from named children, then caches the other UI objects. Apart
    /// from the Board and UIList check, each lookup chains .gameObject or GetComponent directly, so
    /// the prefab must contain every named child or Awake throws partway through.
    /// </summary>
    void Awake()
    {
        // The first instance becomes the shared Instance. A later Awake keeps that first
        // reference.
        if (Instance == null)
            Instance = this;

        root = gameObject;

        CurrentPage = 1;

        Transform b = root.transform.FindChild("Board");


        Transform list = root.transform.FindChild("UIList");

        // Returning here leaves InvenSlots empty and the cached objects null. Any later call that
        // indexes a page would then throw.
        if (b == null || list == null)
            return;

        GameObject BtnListForWeapon = b.FindChild("BtnList").gameObject;
        UIPanel ListForWeapon = list.FindChild("ListPanel0").GetComponent<UIPanel>();
        UIGrid ItemPanelForWeapon = ((Component)ListForWeapon).transform.FindChild("ItemPanel").GetComponent<UIGrid>();

        // Page key 1 is the weapon page. Each page gets its own Popup over the shared InvenPopup
        // plus the top bar's FadeOut, so UITopBar.Instance must already exist when this object
        // wakes.
        InvenSlots.Add(1, new WeaponInven(BtnListForWeapon, ListForWeapon, ItemPanelForWeapon, new Popup(InvenPopup.transform), UITopBar.Instance.FadeOut));

        GameObject BtnListForArmor = b.FindChild("BtnList1").gameObject;
        UIPanel ListForArmor = list.FindChild("ListPanel1").GetComponent<UIPanel>();
        UIGrid ItemPanelForArmor = ((Component)ListForArmor).transform.FindChild("ItemPanel").GetComponent<UIGrid>();

        InvenSlots.Add(2, new ArmorInven(BtnListForArmor, ListForArmor, ItemPanelForArmor, new Popup(InvenPopup.transform), UITopBar.Instance.FadeOut));

        GameObject BtnListForAccessory = b.FindChild("BtnList284").gameObject;
        UIPanel ListForAccessory = list.FindChild("ListPanel2").GetComponent<UIPanel>();
        UIGrid ItemPanelForAccessory = ((Component)ListForAccessory).transform.FindChild("ItemPanel").GetComponent<UIGrid>();

        InvenSlots.Add(3, new AccessoryInven(BtnListForAccessory, ListForAccessory, ItemPanelForAccessory
            , new Popup(InvenPopup.transform), UITopBar.Instance.FadeOut));

        GameObject BtnListForPet = b.FindChild("BtnList342").gameObject;
        UIPanel ListForPet = list.FindChild("ListPanel3").GetComponent<UIPanel>();
        UIGrid ItemPanelForPet = ((Component)ListForPet).transform.FindChild("ItemPanel").GetComponent<UIGrid>();

        InvenSlots.Add(4, new PetInven(BtnListForPet, ListForPet, ItemPanelForPet, new Popup(InvenPopup.transform), UITopBar.Instance.FadeOut));

        CharacterBottom = root.transform.FindChild("CharacterBottom").gameObject;
        // Reached through a nested path. Its parent holds the Bracket dropdown (cached as
        // ArrangeChild) and the Halo_Effect, and its grandparent is the sort group that Activate
        // shows or hides.
        ArrangeBtn = list.FindChild("ArrangeBtn").FindChild("Button").FindChild("DescriptionLabel").FindChild("ArrangeBtn").gameObject;
        ArrangeChild = ArrangeBtn.transform.parent.FindChild("Bracket").gameObject;
        GoShop = base.gameObject.transform.FindChild("GoShop").gameObject;
        NotExistMaterial = base.gameObject.transform.FindChild("ExisttenceMaterial").gameObject;

        StatusDetailWindow_Top = base.transform.FindChild("StatusDetailWindow_Top");
        StatusDetailWindow_Bottom = base.transform.FindChild("StatusDetailWindow_Bottom");

        forge_GuideTipObj = base.gameObject.transform.FindChild("GuideTip").gameObject;
        // The guide tip stays hidden until Forge_TipView finds an empty list on the Mix or Upgrade
        // smithy page.
        forge_GuideTipObj.SetActive(false);

        // Runs last, after every hierarchy lookup has succeeded.
        CharacterWnd.Init();
    }

    void OnApplicationQuit()
    {
        InvenSlots.Clear();
    }

    /// <summary>
    /// Page object for CurrentPage. It throws KeyNotFoundException if Awake returned early or
    /// CurrentPage is outside 1 to 4.
    /// </summary>
    public AbInventory CurrentInventory
    {
        get
        {
            return InvenSlots[CurrentPage];
        }
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so callers that add or remove entries change the
    /// pages this class uses.
    /// </summary>
    public Dictionary<int, AbInventory> GetInventory
    {
        get
        {
            return InvenSlots;
        }
    }

    public int InventoryCurrentPage
    {
        get { return CurrentPage; }
        set { CurrentPage = value; }
    }

    /// <summary>
    /// Casts the type straight to a page key, so it only works for types whose integer value is one
    /// of the keys 1 to 4 added in Awake.
    /// </summary>
    public bool InventoryFull(ItemType type)
    {
        return InvenSlots[(int)type].IsFull;
    }


    /// <summary>
    /// Clears the top bar's fade state and hides the ExpansionInvenBG child. The child is looked up
    /// by name on every call, so a missing child is simply skipped.
    /// </summary>
    public void ClickBtn()
    {
        UITopBar.Instance.IsFadeOut(false);

        GameObject go = Util.ObjectFunc.GetGameObjectInGameObject(base.gameObject, "ExpansionInvenBG");
        if (null != go)
        {
            go.SetActive(false);
        }
    }

    #region Method

    /// <summary>
    /// Entry point when the screen is shown. The order is: start the indicator, show the character
    /// window, hide either the smithy advice popup or all list panels, set the sort group's
    /// visibility, make sure OnEnable has run, then start CoActivate, which waits for the character
    /// model before refreshing.
    /// </summary>
    public void Activate()
    {
		// Started with a 0.25-second lifetime and never stopped in this method.
		IIndicator indic = IndicatorManager.StartIndicatorLifeTime(0.25f, string.Empty);

		ViewCharacterWindow(true);

        if(UIManager.Instance.SmithyAdvicePopup.obj != null)
        {
            UIManager.Instance.SmithyAdvicePopup.Show(false);
        }
		else
		{
			// With no smithy advice popup present, every child of UIList is deactivated, so no
			// list panel is visible until a page is shown again.
			for (int i = 0; i < root.transform.FindChild("UIList").childCount; ++i)
			{
				root.transform.FindChild("UIList").GetChild(i).gameObject.SetActive(false);
			}
		}

        // The sort group is visible only when the smithy screen is not open. In smithy mode
        // ItemDisplay resets the sort of the shown tab anyway.
        if(UIManager.Instance.Smithy.obj == null)
        {
            ArrangeBtn.transform.parent.parent.gameObject.SetActive(true);
        }
        else
        {
            ArrangeBtn.transform.parent.parent.gameObject.SetActive(false);
        }

        
        // Unity calls OnEnable only when the object becomes active. If it had returned early on
        // Proc_Enable, Enabled is still false, and calling it here performs the pool pull at this
        // point.
        if (!Enabled)
            OnEnable();

        StartCoroutine(CoActivate());
    }

    /// <summary>
    /// Polls for the character model once per frame by starting a fresh copy of itself until
    /// CurSelectedModel is set. Only then does it refresh the model, the equipment slot panel and
    /// the item list. If CharacterWnd is null, nothing is refreshed.
    /// </summary>
    IEnumerator CoActivate()
    {
        if (CharacterWnd != null)
        {
            if (CharacterWnd.CurSelectedModel != null)
            {
                //캐릭터 정보 변경 없을 시에도 현재 착용하고 있는 정보를 갱신한다.
                CharacterWnd.ShowFocusModel(InGameData.CharItemInfo.Character.Code);
                CharacterWnd.UpdateCharacter();

                //인벤토리 탭을 변경 중 이였다면 상단 메뉴를 해제한다.
                if (GameClient.Instance.CurrentStage == UIStats.e_INVENTORY)
                {
                    // Hiding and then showing sends the panel through its show path even when it
                    // is already visible. Its object is then parented under this inventory, and
                    // its local position and scale are reset so it lines up with this hierarchy
                    // wherever it was before.
                    UIManager.Instance.CurrentEquipmentSlot.Show(false);
                    UIManager.Instance.CurrentEquipmentSlot.Show(true);
                    UIManager.Instance.CurrentEquipmentSlot.obj.transform.parent = gameObject.transform;
                    UIManager.Instance.CurrentEquipmentSlot.obj.transform.localPosition = Vector3.zero;
                    UIManager.Instance.CurrentEquipmentSlot.obj.transform.localScale = Vector3.one;
                    // Cached so that UpdateInventory, the equip handlers and the unequip handlers
                    // can refresh the slot marks later.
                    currentEquipmentSlot = UIManager.Instance.CurrentEquipmentSlot.obj.GetComponent<CurrentEquipmentSlot>();
                }

                if (currentEquipmentSlot != null)
                {
                    currentEquipmentSlot.Refresh();
                    currentEquipmentSlot.SetMark_FindCurSlotItem();
                }

                // updateItems resets every tab's sort state to the default, so the SetArrangeBtn
                // call after it always shows the default-sort label. The count, shop and material
                // updates read the freshly rebuilt page.
                updateItems();
                UpdateItemCount();
                InducementToShop();
                ActiveNotExistMaterial();
                SetArrangeBtn();
            }
            else
            //캐릭터창을 사용하고 모델이 로드 되지 않았을 때
            if (CharacterWnd.CurSelectedModel == null)
            {
                // Waits one frame, then hands over to a new coroutine and lets this one end. The
                // retry repeats every frame with no limit until a model is loaded.
                yield return null;

                StartCoroutine(CoActivate());
            }
        }
    }

    /// <summary>
    /// Unity callback that Activate also calls by hand. When the static Proc_Enable is false, both
    /// the pool pull and the Enabled flag are skipped, so the next Activate tries again.
    /// </summary>
    public void OnEnable()
    {
        if (!Proc_Enable)
        {
            return;
        }

        //캐릭터창을 사용하고 있을 때만
        if (CharacterWnd != null &&  !Enabled)
        {
            // Pulls the character from the pool only on the change from disabled to enabled, so a
            // second call in a row does not pull again.
            CharacterWnd.PullSelectedChar_FromPool();
        }

        Enabled = true;
    }

    /// <summary>
    /// Returns the character to the pool and clears the loaded models. Setting Enabled to false
    /// makes the next OnEnable or Activate pull the character again.
    /// </summary>
    public void OnDisable()
    {
        //캐릭터창을 사용하고 있을 때만
        if (CharacterWnd != null)
        {
            CharacterWnd.PushChar_ToPool();
            CharacterWnd.Clear_CharacterModels();
        }
     
        Enabled = false;
    }

    /// <summary>
    /// Refreshes the slot marks and rebuilds the list only while a Smithy instance exists and its
    /// page is not eLevelUp. Because updateItems is used, every tab's sort choice goes back to the
    /// default.
    /// </summary>
    public void UpdateInventory()
    {
        if (Smithy.Instance == null)
            return;

        if (Smithy.Instance.CurrentPage != eSmithyPage.eLevelUp)
        {
            IIndicator indic = IndicatorManager.StartIndicatorLifeTime(0.25f, string.Empty);

            if (null != currentEquipmentSlot)
                currentEquipmentSlot.Refresh();

            updateItems();
        }
    }

    /// <summary>
    /// Rebuilds page 1 from the user's weapon dictionary, filtered for the given smithy page.
    /// inItem is read only for eTranscendence with isBaseFill set, and it must be non-null in that
    /// case.
    /// </summary>
    public void ItemDisplay_Weapon(eSmithyPage inSmithyPage, bool isBaseFill, CItem inItem)
    {
        InvenSlots[1].Clear();

        List<CWeaponItem> weaponList = new List<CWeaponItem>();
        foreach (KeyValuePair<long, CWeaponItem> keyvalue in DummyDataManager.Instance.GameUser.GetWeaponInven)
        {
            // Weapons whose codes CheckNudeItemCode reports are never listed.
            if (DataManager.Instance.CheckNudeItemCode(keyvalue.Value.ItemCode) == true)
            {
                continue;
            }

            weaponList.Add(keyvalue.Value);
        }

        switch (inSmithyPage)
        {
            case eSmithyPage.eLevelUp:
                break;
            case eSmithyPage.eEnhance:
                break;
            case eSmithyPage.eMix:
            // Mix and Upgrade keep only items that have reached the smith-table maximum level for
            // their type and class, and then drop class S. Example: A at max with class A stays; B
            // one level below max is removed; C at max with class S is removed.
            case eSmithyPage.eUpgrade:
                RemoveNotMaxLevelItem<CWeaponItem>(weaponList);
                RemoveSelectGradeItem<CWeaponItem>(weaponList, eItemClass.S);
                break;
            case eSmithyPage.eTranscendence:
                // With the base slot filled, Transcendence keeps only items with the same ItemCode
                // as inItem.
                if (isBaseFill)
                {
                    RemoveDifferentCodeItem<CWeaponItem>(weaponList, inItem);
                }
                break;
        }

        // eNone means the plain inventory: the shop group is shown and the missing-material notice
        // is hidden. On any smithy page, items already registered (Regist not eNone) are removed
        // from the candidates and the shop group is hidden.
        if (inSmithyPage == eSmithyPage.eNone)
        {
            GoShop.SetActive(true);
            NotExistMaterial.SetActive(false);
        }
        else
        {
            RemoveRegistItem<CWeaponItem>(weaponList);
            GoShop.SetActive(false);
        }       

        for (int i = 0; i < weaponList.Count; i++)
        {
            InvenSlots[1].Add(weaponList[i]);
        }

        // Sorted with the weapon tab's saved choice. Show is called on CurrentPage, which is 1
        // when this method is reached through ItemDisplay.
        InvenSlots[1].ChangeArrange(WeaponOrderType, WeaponArrangeType);
        InvenSlots[CurrentPage].Show(true);

        // An empty list shows the guide tip, but Forge_TipView only shows it on Mix or Upgrade. A
        // non-empty list hides the tip.
        if (1 > weaponList.Count)
        {
            Forge_TipView(inSmithyPage, true);
        }
        else
        {
            Forge_TipView(inSmithyPage, false);
        }
    }

    /// <summary>
    /// Same flow as ItemDisplay_Weapon, applied to page 2 with the armor dictionary and the armor
    /// tab's saved sort.
    /// </summary>
    public void ItemDisplay_Armor(eSmithyPage inSmithyPage, bool isBaseFill, CItem inItem)
    {
        InvenSlots[2].Clear();

        List<CArmorItem> armorList = new List<CArmorItem>();

        foreach (KeyValuePair<long, CArmorItem> keyvalue in DummyDataManager.Instance.GameUser.GetArmorInven)
        {
            if (DataManager.Instance.CheckNudeItemCode(keyvalue.Value.ItemCode) == true)
            {
                continue;
            }

            armorList.Add(keyvalue.Value);
        }

        switch (inSmithyPage)
        {
            case eSmithyPage.eLevelUp:
                break;
            case eSmithyPage.eEnhance:
                break;
            case eSmithyPage.eMix:
            case eSmithyPage.eUpgrade:
                RemoveNotMaxLevelItem<CArmorItem>(armorList);
                RemoveSelectGradeItem<CArmorItem>(armorList, eItemClass.S);
                break;
            case eSmithyPage.eTranscendence:
                if (isBaseFill)
                {
                    RemoveDifferentCodeItem<CArmorItem>(armorList, inItem);
                }
                break;
        }

        if (inSmithyPage == eSmithyPage.eNone)
        {
            GoShop.SetActive(true);
            NotExistMaterial.SetActive(false);
        }
        else
        {
            RemoveRegistItem<CArmorItem>(armorList);
            GoShop.SetActive(false);
        }

        for (int i = 0; i < armorList.Count; i++)
        {
            InvenSlots[2].Add(armorList[i]);
        }

        InvenSlots[2].ChangeArrange(ArmorOrderType, ArmorArrangeType);
        InvenSlots[CurrentPage].Show(true);

        if (1 > armorList.Count)
        {
            Forge_TipView(inSmithyPage, true);
        }
        else
        {
            Forge_TipView(inSmithyPage, false);
        }
    }

    /// <summary>
    /// Same flow as ItemDisplay_Weapon, applied to page 3 with the accessory dictionary and the
    /// accessory tab's saved sort.
    /// </summary>
    public void ItemDisplay_Accessory(eSmithyPage inSmithyPage, bool isBaseFill, CItem inItem)
    {
        InvenSlots[3].Clear();

        List<CAccessoryItem> acceList = new List<CAccessoryItem>();
        // Unlike the weapon and armor versions, every accessory is copied, with no check for nude
        // item codes.
        foreach (KeyValuePair<long, CAccessoryItem> keyvalue in DummyDataManager.Instance.GameUser.GetAccessoryInven)
        {
            acceList.Add(keyvalue.Value);
        }

        switch (inSmithyPage)
        {
            case eSmithyPage.eLevelUp:
                break;
            case eSmithyPage.eEnhance:
                break;
            case eSmithyPage.eMix:
            case eSmithyPage.eUpgrade:
                RemoveNotMaxLevelItem<CAccessoryItem>(acceList);
                RemoveSelectGradeItem<CAccessoryItem>(acceList, eItemClass.S);
                break;
            case eSmithyPage.eTranscendence:
                if (isBaseFill)
                {
                    RemoveDifferentCodeItem<CAccessoryItem>(acceList, inItem);
                }
                break;
        }

        if (inSmithyPage == eSmithyPage.eNone)
        {
            GoShop.SetActive(true);
            NotExistMaterial.SetActive(false);
        }
        else
        {
            RemoveRegistItem<CAccessoryItem>(acceList);
            GoShop.SetActive(false);
        }

        for (int i = 0; i < acceList.Count; i++)
        {
            InvenSlots[3].Add(acceList[i]);
        }

        InvenSlots[3].ChangeArrange(AccessoryOrderType, AccessoryArrangeType);
        InvenSlots[CurrentPage].Show(true);

        if (1 > acceList.Count)
        {
            Forge_TipView(inSmithyPage, true);
        }
        else
        {
            Forge_TipView(inSmithyPage, false);
        }
    }

    /// <summary>
    /// Refreshes the tab badges, then rebuilds the tab chosen by CurrentPage. Page 4 (pet) has no
    /// case, so only the badges change there. On a smithy page, the tab's stored sort is reset
    /// after its list was already sorted with the old choice, so the default applies from the next
    /// display or tab switch.
    /// </summary>
    public void ItemDisplay(eSmithyPage inSmithyPage, bool isBaseFill, CItem inItem)
    {
        CheckNewIcon();

        switch (CurrentPage)
        {
            case 1:
                ItemDisplay_Weapon(inSmithyPage, isBaseFill, inItem);
                break;
            case 2:
                ItemDisplay_Armor(inSmithyPage, isBaseFill, inItem);
                break;
            case 3:
                ItemDisplay_Accessory(inSmithyPage, isBaseFill, inItem);
                break;
        }

        if (inSmithyPage != eSmithyPage.eNone)
        {
            InitArrangeTypeAndOrderType(CurrentPage);
        }
    }

    /// <summary>
    /// Sets the text of the GuideTip label and shows it only when viewSet_ is true and the page is
    /// Mix or Upgrade. Any other combination hides the tip.
    /// </summary>
    void Forge_TipView(eSmithyPage inSmithyPage_, bool viewSet_)
    {
        UILabel forge_GuideTipLabel = forge_GuideTipObj.GetComponent<UILabel>();

        if (viewSet_)
        {
            switch (inSmithyPage_)
            {
                case eSmithyPage.eMix:
                    forge_GuideTipObj.SetActive(true);
                    forge_GuideTipLabel.text = StringTable.Get("L10n.strSmithy_NoneTip00");

                    break;
                case eSmithyPage.eUpgrade:
                    forge_GuideTipObj.SetActive(true);
                    forge_GuideTipLabel.text = StringTable.Get("L10n.strSmithy_NoneTip01");

                    break;
                default:
                    forge_GuideTipObj.SetActive(false);
                    break;
            }


        }
        else
        {
            forge_GuideTipObj.SetActive(false);
        }
    }

    /// <summary>
    /// Turns each tab's Badge object on when any item of that type has NewFlag set, and off
    /// otherwise. ClearNewIcon is what clears the flags.
    /// </summary>
    void CheckNewIcon()
    {
        bool active = false;
        GameObject obj;

        foreach (KeyValuePair<long, CWeaponItem> data in DummyDataManager.Instance.GameUser.GetWeaponInven)
        {
            if(data.Value.NewFlag)
            {
                active = true;
                break;
            }
        }
        // The badge is found by a path under the tab. The if relies on Unity's object truth test.
        obj = base.gameObject.transform.FindChild("Weapon_tab/CountLabel/Badge").gameObject;
        if(obj)
        {
            obj.SetActive(active);
        }

        active = false;
        foreach (KeyValuePair<long, CArmorItem> data in DummyDataManager.Instance.GameUser.GetArmorInven)
        {
            if (data.Value.NewFlag)
            {
                active = true;
                break;
            }
        }
        obj = base.gameObject.transform.FindChild("Armor_tab/CountLabel/Badge").gameObject;
        if (obj)
        {
            obj.SetActive(active);
        }

        active = false;
        foreach (KeyValuePair<long, CAccessoryItem> data in DummyDataManager.Instance.GameUser.GetAccessoryInven)
        {
            if (data.Value.NewFlag)
            {
                active = true;
            }
        }
        obj = base.gameObject.transform.FindChild("Accessory_tab/CountLabel/Badge").gameObject;
        if (obj)
        {
            obj.SetActive(active);
        }
    }

    /// <summary>
    /// Removes the other items that share inItem's ItemCode but have a different ISN, keeping
    /// inItem itself. Example: ISN 1 code 7, ISN 2 code 7, ISN 3 code 8, with inItem ISN 1, leaves
    /// ISN 1 and ISN 3. inItem must be non-null whenever the list is non-empty.
    /// </summary>
    void RemoveSameCodeItem<T>(List<T> inList, CItem inItem)
    {
        // Walking from the end means a removal never shifts the entries still to be visited.
        // Remove(inList[i]) deletes the first element equal to that one, which is the entry at i
        // when every item object is distinct.
        for (int i = inList.Count - 1; i > -1; i--)
        {
            // T is unconstrained, so entries that are not CItem are skipped and left in the list.
            CItem item = inList[i] as CItem;
            if (null == item)
                continue;

            if (item.ItemCode == inItem.ItemCode)
            {
                if (item.ISN != inItem.ISN)
                {
                    inList.Remove(inList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Keeps only the items whose ItemCode equals inItem's. Example: codes 7, 8, 7 with inItem code
    /// 7 leaves the two code-7 entries.
    /// </summary>
    void RemoveDifferentCodeItem<T>(List<T> inList, CItem inItem)
    {
        for (int i = inList.Count - 1; i > -1; i--)
        {
            CItem item = inList[i] as CItem;
            if (null == item)
                continue;

            if (item.ItemCode != inItem.ItemCode)
            {
                inList.Remove(inList[i]);
            }
        }
    }

    /// <summary>
    /// Removes the items at or above their own ItemLevel_Max. An item whose level equals its
    /// maximum is removed.
    /// </summary>
    void RemoveMaxLevelItem<T>(List<T> inList)
    {
        for (int i = inList.Count - 1; i > -1; i--)
        {
            CItem item = inList[i] as CItem;
            if (null == item)
                continue;

            if (item.ItemLevel >= item.ItemLevel_Max)
            {
                inList.Remove(inList[i]);
            }
        }
    }

    /// <summary>
    /// The limit comes from the smith table for the item's type and class, not from the item's own
    /// maximum. Example: level 29 with MaxLV 30 is removed; level 30 stays.
    /// </summary>
    void RemoveNotMaxLevelItem<T>(List<T> inList)
    {
        for (int i = inList.Count - 1; i > -1; i--)
        {
            CItem item = inList[i] as CItem;
            if (null == item)
                continue;

            SmithData outData = DataManager.Instance.GetSmithData(item.type, item.ItemClass);

            if (item.ItemLevel < outData.MaxLV)
            {
                inList.Remove(inList[i]);
            }
        }
    }

    /// <summary>
    /// ItemClass is stored as an int, so the enum is cast for the comparison. Only items of exactly
    /// that class are removed.
    /// </summary>
    void RemoveSelectGradeItem<T>(List<T> inList, eItemClass inClass)
    {
        for (int i = inList.Count - 1; i > -1; i--)
        {
            CItem item = inList[i] as CItem;
            if (null == item)
                continue;

            if (item.ItemClass == (int)inClass)
            {
                inList.Remove(inList[i]);
            }
        }
    }

    /// <summary>
    /// Removes every item whose Regist is anything other than RegistType.eNone.
    /// </summary>
    void RemoveRegistItem<T>(List<T> inList)
    {
        for (int i = inList.Count - 1; i > -1; i--)
        {
            CItem item = inList[i] as CItem;
            if (null == item)
                continue;

            if (RegistType.eNone != item.Regist)
            {
                inList.Remove(inList[i]);
            }
        }
    }

    /// <summary>
    /// Fills the weapon, armor and accessory labels under NotExistMaterial. An empty list gets a
    /// message chosen by the smithy page, a non-empty list gets an empty label, and all three
    /// labels use the same message keys.
    /// </summary>
    void CheckNotExistMaterial(eSmithyPage inSmithyPage, List<CWeaponItem> weaponList, List<CArmorItem> armorList, List<CAccessoryItem> acceList)
    {
        if (1 > weaponList.Count)
        {
            UILabel NotExistWeaponMaterialLabel = NotExistMaterial.transform.FindChild("LabelWeapon").GetComponent<UILabel>();
            if (null != NotExistWeaponMaterialLabel)
            {
                if (inSmithyPage == eSmithyPage.eLevelUp)
                {
                    NotExistWeaponMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NotChooseMaterial");
                }
                else if (inSmithyPage == eSmithyPage.eEnhance)
                {

                }
                else if (inSmithyPage == eSmithyPage.eMix)
                {
                    NotExistWeaponMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NoneWeapon");
                }
                else if (inSmithyPage == eSmithyPage.eUpgrade)
                {
                    NotExistWeaponMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NoneWeaponForUpgrade");
                }
                else if (inSmithyPage == eSmithyPage.eTranscendence)
                {
                    NotExistWeaponMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NoneWeaponForTranscendence");
                }
            }
        }
        else
        {
            UILabel NotExistWeaponMaterialLabel = NotExistMaterial.transform.FindChild("LabelWeapon").GetComponent<UILabel>();
            if (null != NotExistWeaponMaterialLabel)
            {
                NotExistWeaponMaterialLabel.text = string.Empty;
            }
        }

        if (1 > armorList.Count)
        {
            UILabel NotExistArmorMaterialLabel = NotExistMaterial.transform.FindChild("LabelArmor").GetComponent<UILabel>();
            if (null != NotExistArmorMaterialLabel)
            {
                if (inSmithyPage == eSmithyPage.eLevelUp)
                {
                    NotExistArmorMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NotChooseMaterial");
                }
                else if (inSmithyPage == eSmithyPage.eEnhance)
                {

                }
                else if (inSmithyPage == eSmithyPage.eMix)
                {
                    NotExistArmorMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NoneWeapon");
                }
                else if (inSmithyPage == eSmithyPage.eUpgrade)
                {
                    NotExistArmorMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NoneWeaponForUpgrade");
                }
                else if (inSmithyPage == eSmithyPage.eTranscendence)
                {
                    NotExistArmorMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NoneWeaponForTranscendence");
                }
            }
        }
        else
        {
            UILabel NotExistArmorMaterialLabel = NotExistMaterial.transform.FindChild("LabelArmor").GetComponent<UILabel>();
            if (null != NotExistArmorMaterialLabel)
            {
                NotExistArmorMaterialLabel.text = string.Empty;
            }
        }

        if (1 > acceList.Count)
        {
            UILabel NotExistAccessoryMaterialLabel = NotExistMaterial.transform.FindChild("LabelAccessory").GetComponent<UILabel>();
            if (null != NotExistAccessoryMaterialLabel)
            {
                if (inSmithyPage == eSmithyPage.eLevelUp)
                {
                    NotExistAccessoryMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NotChooseMaterial");
                }
                else if (inSmithyPage == eSmithyPage.eEnhance)
                {

                }
                else if (inSmithyPage == eSmithyPage.eMix)
                {
                    NotExistAccessoryMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NoneWeapon");
                }
                else if (inSmithyPage == eSmithyPage.eUpgrade)
                {
                    NotExistAccessoryMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NoneWeaponForUpgrade");
                }
                else if (inSmithyPage == eSmithyPage.eTranscendence)
                {
                    NotExistAccessoryMaterialLabel.text = StringTable.Get(  "L10n.strSmithy_NoneWeaponForTranscendence");
                }
            }
        }
        else
        {
            UILabel NotExistAccessoryMaterialLabel = NotExistMaterial.transform.FindChild("LabelAccessory").GetComponent<UILabel>();
            if (null != NotExistAccessoryMaterialLabel)
            {
                NotExistAccessoryMaterialLabel.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Rebuilds the current tab as a plain inventory, then resets every tab's sort and order along
    /// with the current pair. ItemDisplay, by contrast, resets only one tab and only on a smithy
    /// page.
    /// </summary>
    void updateItems()
    {
        ItemDisplay(eSmithyPage.eNone, false, null);

        InitAllArrangeTypeAndOrderType();
    }

    /// <summary>
    /// Closes the screen. It closes the open item popup, deactivates the root, the character window
    /// and the sort dropdown, and clears only CurrentArrangeType. Each tab's stored sort and the
    /// order flag are kept.
    /// </summary>
    void Hide()
    {
        if (!root.activeInHierarchy)
        {
            // 이미 닫혀있으면 응답하지 않는다.
            return;
        }

        if (PopItem != null)
        {
            // Closes the popup on the page of PopItem's type. PopItem itself is not cleared here.
            InvenSlots[(int)PopItem.type].OffPopup();
        }

        root.SetActive(false);

        CharacterWnd.gameObject.SetActive(false);
        ArrangeChild.SetActive(false);

        CurrentArrangeType = eArrangeType.e_DefaultSorting;
    }

    /// <summary>
    /// Public wrapper that lets other objects switch tabs through the private ShowPage.
    /// </summary>
    public void PublicShowPage(MessageArg _arg)
    {
        ShowPage(_arg);
    }

    /// <summary>
    /// Tab button handler. It switches CurrentPage, records the inventory state, rebuilds the list
    /// for either the open smithy page or the plain inventory, refreshes the count and notices, and
    /// restores that tab's sort. The whole method is skipped while the GameReady or PVP_Ready
    /// screen exists.
    /// </summary>
    void ShowPage(MessageArg _arg)
    {
        if (UIManager.Instance.GameReady.obj == null&& UIManager.Instance.PVP_Ready.obj == null)
        {
            // Leaves sell-selection mode first, so marks picked on the old tab do not carry over.
            CancelSelectSell();

            // Buttons are matched by substring in this order, so a name containing two keys
            // resolves to the earlier branch.
            if (_arg.gameObject.name.Contains("AccessoryButton"))
            {
                // Returning when the tab is already current also skips the smithy page reset at
                // the end of the method.
                if (CurrentPage == 3)
                    return;

                // InGameData.InvenState is branched on by ItemSell, _OffInvenPopup, RegistItem,
                // UnRegistItem and Notify.
                if (null != UIManager.Instance.Smithy.obj)
                {
                    InGameData.InvenState = e_InvenState.e_SMITHY;
                }
                else
                {
                    InGameData.InvenState = e_InvenState.e_ACCESSORY_INVEN;
                }
  
                // Set before Show and ItemDisplay, because ItemDisplay picks the tab to rebuild
                // from CurrentPage.
                CurrentPage = 3;

                InvenSlots[CurrentPage].Show(true);

                if (UIManager.Instance.Smithy.obj != null)
                {
                    Smithy currentSmithyPage = UIManager.Instance.Smithy.obj.GetComponent<Smithy>();
                    if (null != currentSmithyPage)
                    {
                        ItemDisplay(currentSmithyPage.CurrentPage, false, null);
                    }
                }
                else
                {
                    ItemDisplay(eSmithyPage.eNone, false, null);
                }

                UpdateItemCount();
                InducementToShop();
                ActiveNotExistMaterial();

                // The accessory tab's stored sort becomes current after the rebuild, and
                // SetArrangeBtn then shows its label and arrow.
                CurrentArrangeType = AccessoryArrangeType;
                CurrentOrderType = AccessoryOrderType;

                SetArrangeBtn();
            }
            else if (_arg.gameObject.name.Contains("ArmorButton"))
            {
                if (CurrentPage == 2)
                    return;

                if (null != UIManager.Instance.Smithy.obj)
                {
                    InGameData.InvenState = e_InvenState.e_SMITHY;
                }
                else
                {
                    InGameData.InvenState = e_InvenState.e_ARMOR_INVEN;
                }
  
                CurrentPage = 2;

                InvenSlots[CurrentPage].Show(true);

                if (UIManager.Instance.Smithy.obj != null)
                {
                    Smithy currentSmithyPage = UIManager.Instance.Smithy.obj.GetComponent<Smithy>();
                    if (null != currentSmithyPage)
                    {
                        ItemDisplay(currentSmithyPage.CurrentPage, false, null);
                    }
                }
                else
                {
                    ItemDisplay(eSmithyPage.eNone, false, null);
                }

                UpdateItemCount();
                InducementToShop();
                ActiveNotExistMaterial();

                //현재 타입과 타입별 아이템 정렬 종류 교체.
                CurrentArrangeType = ArmorArrangeType;
                CurrentOrderType = ArmorOrderType;

                SetArrangeBtn();
            }            
            else if (_arg.gameObject.name.Contains("PetButton"))
            {
                // The pet tab shows its page without calling ItemDisplay or restoring a sort, so
                // CurrentArrangeType keeps the previous tab's value.
                if (CurrentPage == 4)
                    return;

                if (null != UIManager.Instance.Smithy.obj)
                {
                    InGameData.InvenState = e_InvenState.e_SMITHY;
                }
                else
                {
                    InGameData.InvenState = e_InvenState.e_PET_INVEN;
                }

                CurrentPage = 4;

                InvenSlots[CurrentPage].Show(true);

                UpdateItemCount();
                InducementToShop();
                ActiveNotExistMaterial();
            }
            else if (_arg.gameObject.name.Contains("WeaponButton"))
            {
                if (CurrentPage == 1)
                    return;

                if (null != UIManager.Instance.Smithy.obj)
                {
                    InGameData.InvenState = e_InvenState.e_SMITHY;
                }
                else
                {
                    InGameData.InvenState = e_InvenState.e_WEAPON_INVEN;
                }
     
                CurrentPage = 1;

                InvenSlots[CurrentPage].Show(true);

                if (UIManager.Instance.Smithy.obj != null)
                {
                    Smithy currentSmithyPage = UIManager.Instance.Smithy.obj.GetComponent<Smithy>();
                    if (null != currentSmithyPage)
                    {
                        ItemDisplay(currentSmithyPage.CurrentPage, false, null);
                    }
                }
                else
                {
                    ItemDisplay(eSmithyPage.eNone, false, null);
                }

                UpdateItemCount();
                InducementToShop();
                ActiveNotExistMaterial();

                //현재 타입과 타입별 아이템 정렬 종류 교체.
                CurrentArrangeType = WeaponArrangeType;
                CurrentOrderType = WeaponOrderType;

                SetArrangeBtn();
            }
            else
            {
                // An unrecognised name shows page 1 without rebuilding it or changing InvenState.
                CurrentPage = 1;

                InvenSlots[CurrentPage].Show(true);
            }

            // Resets the smithy's own page whenever a different tab opens while the smithy screen
            // exists.
            if (UIManager.Instance.Smithy.obj != null)
                Smithy.Instance.CurrentPageReset();
        }
    }

    /// <summary>
    /// Item tap handler. In multi-select mode the tap toggles a selection; otherwise the dropdown
    /// closes and the item's popup opens.
    /// </summary>
    void Notify(MessageArg _arg)
    {
        if (multiSelectFlag == true)
        {
            ToggleSelectItem(_arg.gameObject);
            return;
        }

        ArrangeChild.SetActive(false);
        // The tapped object's name is the item ISN. A non-numeric name throws FormatException, and
        // an ISN missing from TotalInventory throws KeyNotFoundException.
        long ISN = long.Parse(_arg.gameObject.name);
        CItem item = DummyDataManager.Instance.GameUser.TotalInventory[ISN];
        // The popup opens on the page for the item's type and is remembered in PopItem for the
        // popup's action buttons.
        InvenSlots[(int)item.type].OnPopup(_arg);
        PopItem = item;

        // Smithy.Instance.CurrentPopItem records that page; _OffInvenPopup and UnRegistItem later
        // read it and reset it to -1.
        if (InGameData.InvenState == e_InvenState.e_SMITHY)
            Smithy.Instance.CurrentPopItem = (int)item.type;
    }
#endregion

#region Function
    /// <summary>
    /// In the pet nest state the sale is sent at once for page 4. Otherwise the current page must
    /// allow selling, and sellingItem asks for confirmation before any request is made.
    /// </summary>
    void ItemSell()
    {
        if (InGameData.InvenState == e_InvenState.e_PET_NEST)
        {
            if (!InvenSlots[4].isSell()) return;
            HttpGameServer.RequestShopSell(PopItem, GetSellingPrice(PopItem), OnReceiveSell_Pet);
        }
        else
        {
            if (!InvenSlots[CurrentPage].isSell())
            {
                return;
            }
            sellingItem(PopItem);
        }
    }

    /// <summary>
    /// Builds the confirmation text from the item's table data and shows a message box whose OK
    /// sends the sale. A null item returns without showing anything.
    /// </summary>
    void sellingItem(CItem item)
    {
        if (item == null)
        {
            return;
        }

        StringBuilder sb = new StringBuilder();
        switch (item.type)
        {
            case ItemType.eWeapon:
                {
                    WeaponData_TorraLor itemData = DataManager.Instance.GetWeaponData_Code(item.ItemCode);
                    if (itemData != null)
                    {
                        string sellingPriceString = string.Format(StringTable.Get("L10n.strInven_SellItemPrice"), itemData.SellPrice);
                        // Example text: the item name, a newline, then the price line. An item of
                        // class 4 or above also gets a blank line and the high-class warning;
                        // class 3 does not.
                        sb.Append(string.Format("{0}\n{1}", itemData.Name, sellingPriceString));

                        if (itemData.Class > 3)
                        {
                            sb.Append("\n\n");
                            sb.Append(StringTable.Get("L10n.strInven_SellItemDescript"));
                        }
                    }
                }
                break;
            case ItemType.eArmor:
                {
                    ArmorData_TorraLor itemData = DataManager.Instance.GetArmorData_Code(item.ItemCode);
                    if (itemData != null)
                    {
                        string sellingPriceString = string.Format(StringTable.Get("L10n.strInven_SellItemPrice"), itemData.SellPrice);
                        sb.Append(string.Format("{0}\n{1}", itemData.Name, sellingPriceString));

                        if (itemData.Class > 3)
                        {
                            sb.Append("\n\n");
                            sb.Append(StringTable.Get("L10n.strInven_SellItemDescript"));
                        }
                    }
                }
                break;
            case ItemType.eAccessory:
                {
                    AccessoryData_TorraLor itemData = DataManager.Instance.GetAccessoryData_Code(item.ItemCode);
                    if (itemData != null)
                    {
                        string sellingPriceString = string.Format(StringTable.Get("L10n.strInven_SellItemPrice"), itemData.SellPrice);
                        sb.Append(string.Format("{0}\n{1}", itemData.Name, sellingPriceString));

                        if (itemData.Class > 3)
                        {
                            sb.Append("\n\n");
                            sb.Append(StringTable.Get("L10n.strInven_SellItemDescript"));
                        }
                    }
                }
                break;
            case ItemType.ePet:
                {
                    PetData itemData = DataManager.Instance.GetPetDataByCode(item.ItemCode);
                    if (itemData != null)
                    {
                        string sellingPriceString = string.Format(StringTable.Get("L10n.strInven_SellItemPrice"), itemData.SellPrice);
                        sb.Append(string.Format("{0}\n{1}", itemData.Name, sellingPriceString));

                        if (itemData.Class > 3)
                        {
                            sb.Append("\n\n");
                            sb.Append(StringTable.Get("L10n.strInven_SellItemDescript"));
                        }
                    }
                }

                break;
        }

        string describe = sb.ToString();
        // If the type has no case or the table has no data, the text is empty but the box still
        // appears. OK calls requestItemSell; cancel does nothing.
        MessageBox.Show(null, describe, true, () => { requestItemSell(item); }, () => { return; }, MessageBox.PopupDepth.RefPrefab);
    }

    /// <summary>
    /// Looks up SellPrice in the table for the item's type. Types without a case return 0.
    /// </summary>
    int GetSellingPrice(CItem item)
    {
        switch (item.type)
        {
            case ItemType.eWeapon:
                WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(item.ItemCode);
                return weaponData.SellPrice;
            case ItemType.eArmor:
                ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(item.ItemCode);
                return armorData.SellPrice;
            case ItemType.eAccessory:
                AccessoryData_TorraLor accessoryData = DataManager.Instance.GetAccessoryData_Code(item.ItemCode);
                return accessoryData.SellPrice;
            case ItemType.ePet:
                PetData petData = DataManager.Instance.GetPetDataByCode(item.ItemCode);
                return petData.SellPrice;
        }

        return 0;
    }

    /// <summary>
    /// Sent from the confirmation's OK. The response goes to OnReceiveSell, which removes the item
    /// from the current page.
    /// </summary>
    void requestItemSell(CItem item)
    {
        HttpGameServer.RequestShopSell(item, GetSellingPrice(item), OnReceiveSell);
    }

    /// <summary>
    /// True only when current gold plus the sell price stays within GlobalVar.LimitGoldCount.
    /// Example: limit 1000 and gold 900 gives true for a price of 100 and false for 101. Missing
    /// data or an unlisted type gives false.
    /// </summary>
    bool isPossibleToSell(CItem item)
    {
        if (InvenSlots[CurrentPage] == null)
        {
            return false;
        }

        var returnBool = false;
        switch (item.type)
        {
            case ItemType.eWeapon:
                WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(item.ItemCode);
                if (weaponData != null)
                {
                    returnBool = (GlobalVar.LimitGoldCount >= ((weaponData.SellPrice) + (DummyDataManager.Instance.GameUser.m_nGold))) ? true : false;
                }
                break;
            case ItemType.eArmor:
                ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(item.ItemCode);
                if (armorData != null)
                {
                    returnBool = (GlobalVar.LimitGoldCount >= ((armorData.SellPrice) + (DummyDataManager.Instance.GameUser.m_nGold))) ? true : false;
                }
                break;
            case ItemType.eAccessory:
                AccessoryData_TorraLor accessoryData = DataManager.Instance.GetAccessoryData_Code(item.ItemCode);
                if (accessoryData != null)
                {
                    returnBool = (GlobalVar.LimitGoldCount >= ((accessoryData.SellPrice) + (DummyDataManager.Instance.GameUser.m_nGold))) ? true : false;
                }
                break;
            case ItemType.ePet:
                PetData petData = DataManager.Instance.GetPetDataByCode(item.ItemCode);
                if (petData != null)
                {
                    returnBool = (GlobalVar.LimitGoldCount >= ((petData.SellPrice) + (DummyDataManager.Instance.GameUser.m_nGold))) ? true : false;
                }
                break;
        }

        return returnBool;
    }


    /// <summary>
    /// Picks which page's popup to close: in the smithy state the page stored in CurrentPopItem
    /// (then reset to -1), in the pet inventory page 4, otherwise PopItem's page. PopItem is then
    /// cleared.
    /// </summary>
    void _OffInvenPopup(MessageArg _arg)
    {
        if (InGameData.InvenState == e_InvenState.e_SMITHY)
        {
            InvenSlots[Smithy.Instance.CurrentPopItem].OffPopup();
            Smithy.Instance.CurrentPopItem = -1;
        }
        else if (InGameData.InvenState == e_InvenState.e_PET_INVEN)
        {
            InvenSlots[4].OffPopup();
        }
        else
        {
            InvenSlots[(int)PopItem.type].OffPopup();
        }

        PopItem = null;
    }

    /// <summary>
    /// The smithy state and the default both register on the current page; only the pet nest state
    /// uses page 4.
    /// </summary>
    void RegistItem()
    {
        if (InGameData.InvenState == e_InvenState.e_SMITHY)
        {
            InvenSlots[CurrentPage].Regist();
        }
        else if (InGameData.InvenState == e_InvenState.e_PET_NEST)
        {
            InvenSlots[4].Regist();
        }
        else
        {
            InvenSlots[CurrentPage].Regist();
        }
    }

    /// <summary>
    /// In the smithy state the page stored by Notify is used; it is then reset and the smithy's
    /// level-up info is refreshed. The pet inventory uses page 4, and any other state uses the
    /// current page.
    /// </summary>
    void UnRegistItem()
    {
        if (InGameData.InvenState == e_InvenState.e_SMITHY)
        {
            InvenSlots[Smithy.Instance.CurrentPopItem].UnRegist();
            Smithy.Instance.CurrentPopItem = -1;
            Smithy.Instance.UpdateLevelUpInfo();
        }
        else if (InGameData.InvenState == e_InvenState.e_PET_INVEN)
        {
            InvenSlots[4].UnRegist();
        }
        else
        {
            InvenSlots[CurrentPage].UnRegist();
        }
    }

    /// <summary>
    /// Adds the item to its type's page and re-sorts that page with the default sort and a false
    /// order flag, not with the page's saved choice.
    /// </summary>
    public void PushItem(CItem item)
    {
        InvenSlots[(int)item.type].Add(item);
        InvenSlots[(int)item.type].ChangeArrange(false, eArrangeType.e_DefaultSorting);
    }

    /// <summary>
    /// Refused with a message while the smithy screen exists. Otherwise the sort dropdown closes
    /// and all slots are auto-equipped.
    /// </summary>
    void AutoEquipment()
    {
        if (null != UIManager.Instance.Smithy.obj)
        {
            string messageString = string.Empty;
            string commentString = StringTable.Get(  "L10n.strInven_NotAutoEquip");
            MessageBox.Show(messageString, commentString, true, () => { return; }, MessageBox.PopupDepth.RefPrefab);
            return;
        }

        ArrangeChild.SetActive(false);
        AutoEquipAll();
    }

    /// <summary>
    /// Asks each slot's page for an auto-equip candidate and sends every candidate ISN in one
    /// request. The response's ISN list is then paired, by position, with the slot list built here.
    /// </summary>
    void AutoEquipAll()
    {
        List<long> isnList = new List<long>();
        long isn = -1;
        List<stEquipIndex> equipIndexList = new List<stEquipIndex>();
        stEquipIndex equipIndex = new stEquipIndex();
        // Six slots: the weapon (1,0), four armor slots (2,0) to (2,3), and the accessory (3,0).
        // The pet page is not included.
        for (int i = 0; i < 6; ++i)
        {
            switch (i)
            {
                case 0:
                    {
                        equipIndex.type = 1;
                        equipIndex.index = 0;
                    }
                    break;
                case 1:
                    {
                        equipIndex.type = 2;
                        equipIndex.index = 0;
                    }
                    break;
                case 2:
                    {
                        equipIndex.type = 2;
                        equipIndex.index = 1;
                    }
                    break;
                case 3:
                    {
                        equipIndex.type = 2;
                        equipIndex.index = 2;
                    }
                    break;
                case 4:
                    {
                        equipIndex.type = 2;
                        equipIndex.index = 3;
                    }
                    break;
                case 5:
                    {
                        equipIndex.type = 3;
                        equipIndex.index = 0;
                    }
                    break;
            }

            // A page missing from the dictionary counts as having no candidate.
            if (InvenSlots.ContainsKey(equipIndex.type) == true)
            {
                isn = InvenSlots[equipIndex.type].GetAutoEquipISN(equipIndex.index);
            }
            else
            {
                isn = -1;
            }

            // -1 means no candidate. The ISN and its slot are added together, so both lists stay
            // aligned by index.
            if (isn != -1)
            {
                isnList.Add(isn);
                equipIndexList.Add(equipIndex);
            }
        }

        // Sent for the current character. A null response does nothing; otherwise DoAutoEquip
        // pairs res.isnList entry i with equipIndexList entry i.
        HttpGameServer.RequestEquipItemAll(isnList, InGameData.CharItemInfo.Character.Code, (res) => {
            if (null == res)
            {
                return;
            }
            StartCoroutine(DoAutoEquip(res.isnList, equipIndexList));
        });
    }

    /// <summary>
    /// Applies each returned ISN to its slot over several frames, equips only what differs from the
    /// character's current gear, then refreshes the model and the slot marks and shows the
    /// completion notice.
    /// </summary>
    IEnumerator DoAutoEquip(List<long> isnList, List<stEquipIndex> equipIndexList)
    {
        IIndicator indic = IndicatorManager.StartIndicator(string.Empty);

        CCharacter ch = DummyDataManager.Instance.GetMyCurrentCharater();

        for (int i = 0; i < isnList.Count; ++i)
        {
            long isn = isnList[i];
            int type = equipIndexList[i].type;
            int index = equipIndexList[i].index;

            // Called for every entry, including those skipped by the comparison below.
            InvenSlots[type].SetEquipISN(isn);

            long equipedEquipItemISN = 0;

            // Maps the slot to the character's equipped ISN field. Example: slot (2,2) reads
            // m_nGlovesISN. If the character's gloves already have the candidate's ISN, nothing is
            // equipped.
            if (type == 1 && index == 0)
            {
                equipedEquipItemISN = ch.m_nWeaponISN;
            }
            else if (type == 2)
            {
                if (index == 0)
                {
                    equipedEquipItemISN = ch.m_nBodyISN;
                }
                else if (index == 1)
                {
                    equipedEquipItemISN = ch.m_nHelmetISN;
                }
                else if (index == 2)
                {
                    equipedEquipItemISN = ch.m_nGlovesISN;
                }
                else if (index == 3)
                {
                    equipedEquipItemISN = ch.m_nShoesISN;
                }
            }
            else if (type == 3)
            {
                equipedEquipItemISN = ch.m_nAccessoryISN;
            }

            // 기존 아이템과 대치 되지 않은 경우에만 쿼리 진행
            if (equipedEquipItemISN != isn)
            {
                // The wearer's character code is stamped on the item before Equipment runs, and
                // FindCharacterFromItem then finds the model by the same ISN.
                InvenSlots[type].CurrentUseItem.EquipCharacterCode = InGameData.CharItemInfo.Character.Code;
                InvenSlots[type].Equipment(CharacterWnd.FindCharacterFromItem(InvenSlots[type].CurrentUseItem.ISN));
            }

            // One frame per slot spreads the model updates across frames.
            yield return null;
        }

        CharacterWnd.ShowFocusModel(InGameData.CharItemInfo.Character.Code);
        CharacterWnd.EquipUpdate(InGameData.CharItemInfo.Character.Code);

        if (null != currentEquipmentSlot)
        {
            currentEquipmentSlot.SetMark_FindCurSlotItem();
        }

        // Waits one more frame after the final model refresh before showing the notice and
        // stopping the indicator.
        yield return null;

        AutoEquipCompleteTextNotice();
        
        if (null != indic)
        {
            indic.Stop();
        }
    }

    /// <summary>
    /// Popup equip button. It requires the current page to allow equipping, skips nude items, and
    /// on a resultCode of 1 equips the page's current item on the current character and refreshes
    /// the model and slot marks.
    /// </summary>
    void Equipment(MessageArg _arg)
    {
        if(!InvenSlots[CurrentPage].isEquipment())
        {
            return;
        }

        if (DataManager.Instance.CheckNudeItemISN(PopItem.ISN) == true)
        {
            // 누드킬 경우 장착 요청을 하지 않는다.
            return;
        }

        HttpGameServer.RequestEquipItem(PopItem.ISN, InGameData.CharItemInfo.Character.Code, (res) => {
            if (null == res)
            {
                return;
            }

            // Any resultCode other than 1 only shows the server's message, and nothing local
            // changes.
            if (res.resultCode != 1)
            {
                string Title = string.Empty;
                string Comment = res.resultMessage;

                MessageBox.Show(Title, Comment, true, () => { return; }, MessageBox.PopupDepth.RefPrefab);
            }
            else
            {
                InvenSlots[CurrentPage].CurrentUseItem.EquipCharacterCode = InGameData.CharItemInfo.Character.Code;
                InvenSlots[CurrentPage].Equipment(CharacterWnd.FindCharacterFromItem(InvenSlots[CurrentPage].CurrentUseItem.ISN));
                CharacterWnd.ShowFocusModel(InGameData.CharItemInfo.Character.Code);
                CharacterWnd.EquipUpdate(InGameData.CharItemInfo.Character.Code);

                if (null != currentEquipmentSlot)
                {
                    currentEquipmentSlot.SetMark_FindCurSlotItem();
                }
            }
        });
    }

    /// <summary>
    /// Popup unequip button for PopItem. Nude items are ignored. The page index, wearer and item
    /// code are captured before the request, so the callback uses them as they were when the
    /// request was sent.
    /// </summary>
    void ClearSlot(MessageArg _arg)
    {
        if (true == DataManager.Instance.CheckNudeItemISN(PopItem.ISN))
        {
            return;
        }

        int idx = (int)PopItem.type;
        int clearItemCharacterCode = DummyDataManager.Instance.GameUser.TotalInventory[PopItem.ISN].EquipCharacterCode;
        int clear_item_code = DummyDataManager.Instance.GameUser.TotalInventory[PopItem.ISN].ItemCode;

        HttpGameServer.RequestUnequipItem(PopItem.ISN, (res) => {
            if (null == res)
            {
                return;
            }

            // The slot is cleared with mode 0; UnEquipSelectItem passes 1 instead. The wearer's
            // model is then updated.
            InvenSlots[idx].ClearSlot(CharacterWnd.FindCharacterFromItem(PopItem.ISN), PopItem, 0);
            CharacterWnd.EquipUpdate(clearItemCharacterCode);
            PopItem = null;

			//현재 장착중인 장비 정보의 마크 재정렬
            if (null != currentEquipmentSlot)
            {
                currentEquipmentSlot.SetMark_FindCurSlotItem();
            }

            // Puts the character's default item back on the slot that was just emptied.
            SetNudeItemData(idx, clearItemCharacterCode, clear_item_code);
        });
    }

    /// <summary>
    /// Same flow as ClearSlot for an item picked from a selection card. It clears both popup fields
    /// and has no nude-item check.
    /// </summary>
    void UnEquipSelectItem(CItem inItem)
    {
        int idx = (int)inItem.type;
        int clearItemCharacterCode = DummyDataManager.Instance.GameUser.TotalInventory[inItem.ISN].EquipCharacterCode;
        int clear_item_code = DummyDataManager.Instance.GameUser.TotalInventory[inItem.ISN].ItemCode;

        HttpGameServer.RequestUnequipItem(inItem.ISN, (res) => {
            if (null == res)
            {
                return;
            }

            InvenSlots[idx].ClearSlot(CharacterWnd.FindCharacterFromItem(inItem.ISN), inItem, 1);
            CharacterWnd.EquipUpdate(clearItemCharacterCode);

            CurPopItem = null;
            PopItem = null;

            //현재 장착중인 장비 정보의 마크 재정렬
            if (null != currentEquipmentSlot)
            {
                currentEquipmentSlot.SetMark_FindCurSlotItem();
            }

            SetNudeItemData(idx, clearItemCharacterCode, clear_item_code);
        });
    }

    /// <summary>
    /// Equips the character's default item after an unequip. Page 1 uses the nude weapon. Page 2
    /// chooses body, helmet, gloves or shoes from the removed armor's Category1. Other pages only
    /// set the flag.
    /// </summary>
    public void SetNudeItemData(int Inven_idx, int char_code, int item_code)
    {
        // Set before the data lookup, so it is true even when the method returns on missing data.
        nudeItemEquip = true;

        // 캐릭터의 누드 아이템 정보를 획득한다.
        ChaEquipInfo NudeItemInfo = DataManager.Instance.GetNudeItemData(char_code);
        if (null == NudeItemInfo)
        {
            return;
        }

        if (Inven_idx == 1)
        {
            // 해당 Inven_idx번째 인벤토리에 해당하는 아이템의 정보를 지정한다.
            long item_isn = DataManager.Instance.Nude_Item_Code_2_ISN(NudeItemInfo.m_Nude_Weapon);
            InvenSlots[Inven_idx].CurrentUseItem = DummyDataManager.Instance.GameUser.TotalInventory[item_isn];
            InvenSlots[Inven_idx].CurrentUseItem.EquipCharacterCode = char_code;
            InvenSlots[Inven_idx].Equipment(CharacterWnd.FindCharacterFromItem(InvenSlots[Inven_idx].CurrentUseItem.ISN));
            CharacterWnd.ShowFocusModel(char_code);
            CharacterWnd.EquipUpdate(char_code);
        }
        else if (Inven_idx == 2)
        {
            // The removed armor's table entry decides which default piece replaces it. Any
            // category outside the four cases returns without equipping anything.
            ArmorData_TorraLor check_armor_data_code = DataManager.Instance.GetArmorData_Code(item_code);

            long item_isn = 0;

            // 방어구 Hero_meltadex 테이블의 Category1은 eArmorType의 값을 따른다.
            switch ((eArmorType)check_armor_data_code.Category1)
            {
                case eArmorType.Body:
                    {
                        item_isn = DataManager.Instance.Nude_Item_Code_2_ISN(NudeItemInfo.m_Nude_Armor);
                    }
                    break;
                case eArmorType.Helmet:
                    {
                        item_isn = DataManager.Instance.Nude_Item_Code_2_ISN(NudeItemInfo.m_Nude_Helmet);
                    }
                    break;
                case eArmorType.Gloves:
                    {
                        item_isn = DataManager.Instance.Nude_Item_Code_2_ISN(NudeItemInfo.m_Nude_Glove);
                    }
                    break;
                case eArmorType.Shoes:
                    {
                        item_isn = DataManager.Instance.Nude_Item_Code_2_ISN(NudeItemInfo.m_Nude_Boots);
                    }
                    break;

                default:
                    return;
            }

            // 해당 Inven_idx번째 인벤토리에 해당하는 아이템의 정보를 지정한다.
            InvenSlots[Inven_idx].CurrentUseItem = DummyDataManager.Instance.GameUser.TotalInventory[item_isn];
            InvenSlots[Inven_idx].CurrentUseItem.EquipCharacterCode = char_code;
            InvenSlots[Inven_idx].Equipment(CharacterWnd.FindCharacterFromItem(InvenSlots[Inven_idx].CurrentUseItem.ISN));
            CharacterWnd.ShowFocusModel(char_code);
            CharacterWnd.EquipUpdate(char_code);
        }
    }

    /// <summary>
    /// Unregisters every item on all four pages.
    /// </summary>
    public void UnRegist()
    {
        InvenSlots[1].AllUnRegist();
        InvenSlots[2].AllUnRegist();
        InvenSlots[3].AllUnRegist();
        InvenSlots[4].AllUnRegist();
    }

    void ToggleOrderType()
    {
        CurrentOrderType = !CurrentOrderType;
    }

    void InitOrderType()
    {
        CurrentOrderType = false;
    }

    /// <summary>
    /// Resets the current pair and all three stored tab pairs to the default sort with the order
    /// flag false.
    /// </summary>
    void InitAllArrangeTypeAndOrderType()
    {
        CurrentArrangeType = WeaponArrangeType = ArmorArrangeType = AccessoryArrangeType = eArrangeType.e_DefaultSorting;
        CurrentOrderType = WeaponOrderType = ArmorOrderType = AccessoryOrderType = false;
    }

    /// <summary>
    /// Resets only the given tab's stored pair. Page 4 and other values change nothing.
    /// </summary>
    void InitArrangeTypeAndOrderType(int currentPage)
    {
        switch(currentPage)
        {
            case 1:
                WeaponArrangeType = eArrangeType.e_DefaultSorting;
                WeaponOrderType = false;
                break;
            case 2:
                ArmorArrangeType = eArrangeType.e_DefaultSorting;
                ArmorOrderType = false;
                break;
            case 3:
                AccessoryArrangeType = eArrangeType.e_DefaultSorting;
                AccessoryOrderType = false;
                break;
        }
    }

    /// <summary>
    /// Sort button handler. Opening fills the dropdown with the current page's options; closing
    /// destroys every child of the dropdown. The halo follows the open state.
    /// </summary>
    public void InvenArrangeBtn(MessageArg _arg)
    {
        btnclick = !btnclick;

        if(btnclick)
        {
            InvenSlots[CurrentPage].MakeArrangeCondition(CurrentArrangeType, CurrentOrderType, ArrangeChild);
        }
        else
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount stays the same
            // during the loop and every index is visited.
            for (int i = 0; i < ArrangeChild.transform.childCount; i++)
            {
                Destroy(ArrangeChild.transform.GetChild(i).gameObject);
            }
        }
            
        ArrangeChild.SetActive(btnclick);
        ArrangeChild.transform.parent.FindChild("Halo_Effect").gameObject.SetActive(btnclick);
    }

    /// <summary>
    /// Dropdown option handler. Option objects are named by their enum value; a name containing
    /// "Btn" (the header) only closes the dropdown.
    /// </summary>
    public void ArrangeConditionBtn(MessageArg _arg)
    {
        btnclick = !btnclick;

        if (!_arg.gameObject.name.Contains("Btn"))
        {
            eArrangeType arrangeType = (eArrangeType)int.Parse(_arg.gameObject.name);

            // Choosing the same option again flips the order, and choosing a new option resets it
            // to false. Example: on e_Class with false, tapping "1" gives true; tapping "2" then
            // gives e_CombatPower with false.
            if (CurrentArrangeType != arrangeType)
            {
                InitOrderType();
            }
            else
            {
                ToggleOrderType();
            }

            CurrentArrangeType = arrangeType;

            // Stores the choice for the current tab. On the pet page it applies only to the
            // current list.
            switch (CurrentPage)
            {
                case 1:
                    WeaponArrangeType = CurrentArrangeType;
                    WeaponOrderType = CurrentOrderType;
                    break;
                case 2:
                    ArmorArrangeType = CurrentArrangeType;
                    ArmorOrderType = CurrentOrderType;
                    break;
                case 3:
                    AccessoryArrangeType = CurrentArrangeType;
                    AccessoryOrderType = CurrentOrderType;
                    break;
            }

            SetArrangeBtn();

            InvenSlots[CurrentPage].ChangeArrange(CurrentOrderType, CurrentArrangeType);

            InvenSlots[CurrentPage].Show(true);

        }

        ArrangeChild.SetActive(false);
        // The halo follows btnclick, which is false again after an open followed by a choice.
        ArrangeChild.transform.parent.FindChild("Halo_Effect").gameObject.SetActive(btnclick);

        // Keeps the header named "Btn" and destroys the option objects that MakeArrangeCondition
        // created.
        for (int i = 0; i < ArrangeChild.transform.childCount; i++)
        {
            if (ArrangeChild.transform.GetChild(i).gameObject.name == "Btn")
                continue;

            Destroy(ArrangeChild.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Sets the label and icon on both the closed sort button and the dropdown header from
    /// CurrentArrangeType and CurrentOrderType.
    /// </summary>
    void SetArrangeBtn()
    {
        Transform btn = ArrangeChild.transform.parent.FindChild("ArrangeBtn");
        UILabel btnlabel = btn.FindChild("DescriptionLabel").GetComponent<UILabel>();
        UISprite btnsprite1 = btn.FindChild("Arrow").GetComponent<UISprite>();
        UISprite btnsprite2 = btn.FindChild("DefaultSprite").GetComponent<UISprite>();

        UILabel Label = ArrangeChild.transform.FindChild("Btn").GetComponent<UILabel>();
        UISprite Sprite1 = ArrangeChild.transform.FindChild("Arrow").GetComponent<UISprite>();
        UISprite Sprite2 = ArrangeChild.transform.FindChild("DfaultSprite").GetComponent<UISprite>();

        if (null == btn || null == btnlabel || null == btnsprite1 || null == btnsprite2 || null == Label || null == Sprite1 || null == Sprite2)
        {
            return;
        }

        Quaternion Rot = Quaternion.identity;

        // A false order rotates the arrow by 180 degrees; true leaves it unrotated.
        if (CurrentOrderType == false)
            Rot = Quaternion.Euler(0, 0, 180);

        // Every icon is hidden first, then each case turns on either the default sprite or the
        // rotated arrow.
        btnsprite1.gameObject.SetActive(false);
        Sprite1.gameObject.SetActive(false);
        btnsprite2.gameObject.SetActive(false);
        Sprite2.gameObject.SetActive(false);

        switch (CurrentArrangeType)
        {
            case eArrangeType.e_DefaultSorting:
                btnlabel.text = StringTable.Get("L10n.strInventory_DefaultSortTitle");//기본 정렬
                Label.text = StringTable.Get("L10n.strInventory_DefaultSortTitle");//기본 정렬
                btnsprite2.gameObject.SetActive(true);
                Sprite2.gameObject.SetActive(true);
                break;
            case eArrangeType.e_Class:
                btnlabel.text = StringTable.Get("L10n.strInventory_ClassSortTitle");//등급순
                Label.text = StringTable.Get("L10n.strInventory_ClassSortTitle");//등급순
                btnsprite1.gameObject.SetActive(true);
                Sprite1.gameObject.SetActive(true);
                btnsprite1.transform.localRotation = Rot;
                Sprite1.transform.localRotation = Rot;
                break;
            case eArrangeType.e_CombatPower:
                // The weapon tab uses its own label key for combat-power sorting.
                if (CurrentPage == 1)
                {
                    btnlabel.text = StringTable.Get("L10n.strInventory_WeaponPowerSortTitle");
                    Label.text = StringTable.Get("L10n.strInventory_WeaponPowerSortTitle");
                }
                else
                {
                    btnlabel.text = StringTable.Get("L10n.strInventory_CombatPowerSortTitle");//전투력순
                    Label.text = StringTable.Get("L10n.strInventory_CombatPowerSortTitle");//전투력순
                }
                btnsprite1.gameObject.SetActive(true);
                Sprite1.gameObject.SetActive(true);
                btnsprite1.transform.localRotation = Rot;
                Sprite1.transform.localRotation = Rot;
                break;
            case eArrangeType.e_Parts:
                btnlabel.text = StringTable.Get("L10n.strInventory_PartsSortTitle");//부위순
                Label.text = StringTable.Get("L10n.strInventory_PartsSortTitle");//부위순
                btnsprite1.gameObject.SetActive(true);
                Sprite1.gameObject.SetActive(true);
                btnsprite1.transform.localRotation = Rot;
                Sprite1.transform.localRotation = Rot;
                break;
            case eArrangeType.e_Set:
                btnlabel.text = StringTable.Get("L10n.strInventory_SetSortTitle");//세트별
                Label.text = StringTable.Get("L10n.strInventory_SetSortTitle");//세트별
                btnsprite1.gameObject.SetActive(true);
                Sprite1.gameObject.SetActive(true);
                btnsprite1.transform.localRotation = Rot;
                Sprite1.transform.localRotation = Rot;
                break;
        }
    }

    /// <summary>
    /// 현재 캐리터의 다중 모델을 관리하는 캐릭터 창의 클래스에서 다른 타입(무기 or 방어구, 혹은 방어구 or 장신구)인 Model를 로드시키는 함수를 불러오는 함수
    /// </summary>
    public void CharacterChangeWindow()
    {
        if (CharacterWnd != null)
        {
            CharacterWnd.Load_CharacterModels__AnotherType();

            // Waits for the two model loads started on the line above before the stage changes.
            StartCoroutine(CoCharacterChangeWindow());
        }
    }

    /// <summary>
    /// 현재 캐리터의 다중 모델을 관리하는 캐릭터 창의 클래스의 로드 과정이 끝나는 것을 기다리는 코루틴 함수.
    /// </summary>
    IEnumerator CoCharacterChangeWindow()
    {
        if (CharacterWnd != null)
        {
            IIndicator indic = IndicatorManager.StartIndicator(string.Empty);

            while (CharacterWnd.Count_LoadComplete < 2) // 무기모델, 방어구모델이 완료되는 카운트를 1씩 추가하므로 2를 기준으로 한다.
            {
                yield return null;
            }

            // The wait loop has no timeout, so the stage push happens only once both loads have
            // been counted.
            indic.Stop();
            GameClient.Instance.PushStage(UIStats.e_CHARACTER_INVEN);
        }
    }

    /// <summary>
    /// Sets the page without refreshing any view. The cast value must be one of the keys 1 to 4.
    /// </summary>
    public void SetCurrentPage(ItemType s)
    {
        CurrentPage = (int)s;
    }

    public void ShowItemCount(bool active)
    {
        Transform itemCount = base.gameObject.transform.FindChild("ItemAmount");
        if (null == itemCount)
            return;

        itemCount.gameObject.SetActive(active);
    }

    /// <summary>
    /// Shows the page's item count and capacity in two labels. Example: 12 items out of 50 gives
    /// "12" and "/50".
    /// </summary>
    public void UpdateItemCount()
    {
        Transform itemCount = base.gameObject.transform.FindChild("ItemAmount");
        if (null == itemCount)
            return;

        itemCount.FindChild("CountLabel").GetComponent<UILabel>().text = InvenSlots[CurrentPage].Count.ToString();
        itemCount.FindChild("CapacityLabel").GetComponent<UILabel>().text = "/" + InvenSlots[CurrentPage].Capacity.ToString();
    }
    
    /// <summary>
    /// Hides every shop button, then shows the current tab's button only when the user owns none of
    /// that type, counted over the whole dictionary rather than the filtered list. The pet page
    /// shows none.
    /// </summary>
    void InducementToShop()
    {
        for(int i = 0; i < GoShop.transform.childCount; ++i)
        {
            GoShop.transform.GetChild(i).gameObject.SetActive(false);
        }

        switch(CurrentPage)
        {
            case 3:
                if(0 >= DummyDataManager.Instance.GameUser.GetAccessoryInven.Count)
                    GoShop.transform.FindChild("AccessoryButton").gameObject.SetActive(true);
                break;
            case 2:
                if(0 >= DummyDataManager.Instance.GameUser.GetArmorInven.Count)
                    GoShop.transform.FindChild("ArmorButton").gameObject.SetActive(true);
                break;
            case 1:
                if(0 >= DummyDataManager.Instance.GameUser.GetWeaponInven.Count)
                    GoShop.transform.FindChild("WeaponButton").gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides every child, then shows the current tab's child whatever the list contains. The pet
    /// page shows none.
    /// </summary>
    void ActiveNotExistMaterial()
    {
        for (int i = 0; i < NotExistMaterial.transform.childCount; ++i)
        {
            NotExistMaterial.transform.GetChild(i).gameObject.SetActive(false);
        }

        switch(CurrentPage)
        {
            case 3:
                NotExistMaterial.transform.FindChild("AccessoryButton").gameObject.SetActive(true);
                break;
            case 2:
                NotExistMaterial.transform.FindChild("ArmorButton").gameObject.SetActive(true);
                break;
            case 1:
                NotExistMaterial.transform.FindChild("WeaponButton").gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    void GoItemShop()
    {
        GameClient.Instance.PushStage(UIStats.e_ITEMSHOP);
    }

    void StartInvTutorial()
    {
        StartCoroutine(StartTutorial());
    }

    /// <summary>
    /// Finds the tutorial object by its instantiated name (Unity appends "(Clone)") and sends its
    /// FSM the "Start" event, all within a single frame.
    /// </summary>
    IEnumerator StartTutorial()
    {
        string objectName = "ProceduralTutorial(Clone)";
        string fsmEventName = "Start";

        GameObject tutorialObj = GameObject.Find(objectName);
        PlayMakerFSM eventControl = tutorialObj.GetComponent<PlayMakerFSM>();

        eventControl.SendEvent(fsmEventName);
        yield break;
    }

    /// <summary>
    /// Does nothing if already active. It always selects the sell limit type, so a level-up caller
    /// must call SetMultiSelectMaxType afterwards.
    /// </summary>
    public void StartMultiSelect()
    {
        if (multiSelectFlag == true)
        {
            return;
        }

        multiSelectMaxType = eMULTI_SELECT_MAXTYPE.SELECT_SELL_MAX;
        multiSelectFlag = true;
    }

    /// <summary>
    /// Resets the count and the flag and clears the marks on the current page only.
    /// </summary>
    public void CancelMultiSelect()
    {
        if (multiSelectFlag == false)
        {
            return;
        }

        currentMultiSelectCount = 0;

        multiSelectFlag = false;
        InvenSlots[CurrentPage].ClearSelectedItem();
    }

    /// <summary>
    /// Routes to the smithy selection rules when the smithy screen exists, otherwise to the
    /// sell-selection rules.
    /// </summary>
    public void ToggleSelectItem(GameObject inGameObject)
    {
        if(null != UIManager.Instance.Smithy.obj)
        {
            SelectItemInSmithy(inGameObject);
        }
        else
        {
            SelectItemInInventory(inGameObject);
        }
    }

    /// <summary>
    /// Returns true when the tap must not select the item now, having shown a message or an unequip
    /// prompt instead. Equipped weapons are refused; equipped armor and accessories prompt to
    /// unequip; the smithy's registered main item prompts for confirmation. Otherwise it returns
    /// false.
    /// </summary>
    bool EquipOrRegistItemSelect(GameObject inGameObject, long inISN)
    {
        // 무기가 착용되었는지 확인한다.
        if (inGameObject.transform.FindChild("EquipMarkWeapon").gameObject.activeSelf == true)
        {
            // 무기이면 메세지 팝업창을 보여준다.
            string Description = StringTable.Get("L10n.strInven_CantSellEquipItem");
            MessageBox.Show(null, Description, true, () => { return; }, MessageBox.PopupDepth.RefPrefab);
            return true;
        }

        // 방어구가 착용되었는지 확인한다.
        if (inGameObject.transform.FindChild("EquipMarkArmor").gameObject.activeSelf == true)
        {
            // 방어구이면 메세지 팝업창을 보여준다.
            string TerrainString = string.Empty;
            // The character code chooses the name key used in the prompt. Other codes pass an
            // empty string.
            switch(InGameData.CharItemInfo.Character.Code)
            {
                case 1000100:
                    TerrainString = StringTable.Get("L10n.strLobby_FirstKnight_00");
                    break;
                case 1000200:
                    TerrainString = StringTable.Get("L10n.strLobby_Buster_00");
                    break;
                case 1000300:
                    TerrainString = StringTable.Get("L10n.strLobby_Colorer_00");
                    break;
            }

            string Description = string.Format(StringTable.Get("L10n.strInven_DisarmSelectItemComment"), TerrainString) + "\n" + StringTable.Get("L10n.strInven_ContinueDisarm");
            
            MessageBox.Show(null, Description, true, 
                () => 
                    {
                        UnEquipSelectItem(DummyDataManager.Instance.GameUser.TotalInventory[inISN]);
                    }
                , () => { return; }
                , MessageBox.PopupDepth.RefPrefab
            );
            return true;
        }

        if (inGameObject.transform.FindChild("EquipMarkAccessory").gameObject.activeSelf == true)
        {
            // 장신구이면 메세지 팝업창을 보여준다.
            string EquipCharacterName = string.Empty;
            // For accessories, the wearer's name is read from the card's own label.
            UILabel equipCharacterLabel = inGameObject.transform.FindChild("CharacterNameLabel").GetComponent<UILabel>();
            if (null == equipCharacterLabel)
                return true;

            EquipCharacterName = equipCharacterLabel.text;

            string Description = string.Format(StringTable.Get("L10n.strInven_DisarmSelectItemComment"), EquipCharacterName) + "\n" + StringTable.Get("L10n.strInven_ContinueDisarm");

            MessageBox.Show(null, Description, true,
                () =>
                {
                    UnEquipSelectItem(DummyDataManager.Instance.GameUser.TotalInventory[inISN]);
                }
                , () => { return; }
                , MessageBox.PopupDepth.RefPrefab
            );
            return true;
          
        }


        // 대표 아이템이 등록인지. 확인한다.
        long isn = long.Parse(inGameObject.name);
        int itemCode = DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemCode;

        // The already-selected and main-item checks apply only while a Smithy instance exists.
        if (null != Smithy.Instance)
        {
            // An already-selected card returns false.
            if (inGameObject.transform.FindChild("SelectMark").gameObject.activeSelf == true)
            {
                return false;
            }

            if (itemCode == Smithy.Instance.GetRegistedMainItemCode())
            {
                // 대표 아이템이 등록이면 메세지 팝업창을 보여준다.
                string Description = StringTable.Get("L10n.strSmithy_NotChooseMainItem");
                MessageBox.Show(null, Description, true, () => {
                    // The limit is checked again inside the OK callback, because the count can
                    // change while the popup is open.
                    if(currentMultiSelectCount == MultiSelectMax[(int)multiSelectMaxType])
                    {
                        //!< 선택 불가의 싱황.
                        MessageBox.Show(null, StringTable.Get("L10n.strSmithy_NoticeCantSelect20EA"), true, ()=> { return; }, MessageBox.PopupDepth.RefPrefab);
                    }
                    else
                    {
                        ++currentMultiSelectCount;
                        inGameObject.transform.FindChild("SelectMark").gameObject.SetActive(true);

                        float Exp = 0;

                        Exp = DataManager.Instance.GetEnchantExpBonus(DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemClass, DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemLevel);

                        Smithy.Instance.AddToAddExp(true, DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemClass, Exp);
                        Smithy.Instance.UpdateLevelUpInfo();

                        if (0 >= currentMultiSelectCount)
                        {//!< 선택한 아이템이 하나도 없는 경우.
                            SetSmithyComment(StringTable.Get("L10n.strSmithy_NothingSelected"));
                        }
                        else
                        {//!< 선택한 아이템이 1개 이상인 경우.
                            SetSmithyComment(string.Format(StringTable.Get("L10n.strSmithy_SelectedCount"), currentMultiSelectCount));
                        }
                    }
                } 
                , () => { return; }, MessageBox.PopupDepth.RefPrefab);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Level-up material selection. Deselecting lowers the count and removes the card's exp.
    /// Selecting checks the limit, the base item's max level and the equip or registration rules,
    /// then adds the exp. The notice text is refreshed either way.
    /// </summary>
    void SelectItemInSmithy(GameObject inGameObject)
    {
        long isn = long.Parse(inGameObject.name);
        // Computed from class and level before branching, so selecting and then deselecting adds
        // and subtracts the same amount.
        float Exp = DataManager.Instance.GetEnchantExpBonus(DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemClass, DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemLevel);

        if (inGameObject.transform.FindChild("SelectMark").gameObject.activeSelf == true)
        {
            --currentMultiSelectCount;
            inGameObject.transform.FindChild("SelectMark").gameObject.SetActive(false);

            Smithy.Instance.AddToAddExp(false, DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemClass, Exp);
            Smithy.Instance.UpdateLevelUpInfo();

            if (0 >= currentMultiSelectCount)
            {//!< 선택한 아이템이 하나도 없는 경우.
                SetSmithyComment(StringTable.Get(  "L10n.strSmithy_NothingSelected"));
            }
            else
            {//!< 선택한 아이템이 1개 이상인 경우.
                SetSmithyComment(string.Format(StringTable.Get("L10n.strSmithy_SelectedCount"), currentMultiSelectCount));
            }
        }
        else
        {
            if (currentMultiSelectCount == MultiSelectMax[(int)multiSelectMaxType])
            {
                //!< 선택 불가의 싱황.
                MessageBox.Show(null, StringTable.Get(  "L10n.strSmithy_NoticeCantSelect20EA"), true, () => { return; }, MessageBox.PopupDepth.RefPrefab);
                return;
            }

            //MAXLEVEL AND 갯수 증가 처리 부분.
            bool isMaxLevel = Smithy.Instance.isMaxLevel(DummyDataManager.Instance.GameUser.TotalInventory[Smithy.Instance.GetBaseEntityISN()]);
            // No material can be added once the base item is at max level. GetBaseEntityISN must
            // name an item in TotalInventory.
            if (isMaxLevel == true)
            {
                string Description = string.Format(StringTable.Get("L10n.strSmithy_NotDevourMax"), DummyDataManager.Instance.GameUser.TotalInventory[Smithy.Instance.GetBaseEntityISN()].ItemLevel_Max);
                MessageBox.Show(null, Description, true, () => { return; }, MessageBox.PopupDepth.RefPrefab);
                return;
            }

            //장착 중인지 확인 처리 부분.
            bool activeSelectOrNot;
            // True means EquipOrRegistItemSelect has already handled the tap with a popup.
            activeSelectOrNot = EquipOrRegistItemSelect(inGameObject, isn);
            if (activeSelectOrNot == true)
            {
                return;
            }

            //MAXLEVEL AND 갯수 증가 처리 부분.
            ++currentMultiSelectCount;
            inGameObject.transform.FindChild("SelectMark").gameObject.SetActive(true);

            Smithy.Instance.AddToAddExp(true, DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemClass, Exp);

            Smithy.Instance.UpdateLevelUpInfo();

            if (0 >= currentMultiSelectCount)
            {//!< 선택한 아이템이 하나도 없는 경우.
                SetSmithyComment(StringTable.Get(  "L10n.strSmithy_NothingSelected"));
            }
            else
            {//!< 선택한 아이템이 1개 이상인 경우.
                SetSmithyComment(string.Format(StringTable.Get("L10n.strSmithy_SelectedCount"), currentMultiSelectCount));
            }
        }
    }

    /// <summary>
    /// Sell selection. It toggles the card's mark within the limit, refuses equipped items, and
    /// refreshes the count and total labels.
    /// </summary>
    void SelectItemInInventory(GameObject inGameObject)
    {
        long isn = long.Parse(inGameObject.name);

        if (inGameObject.transform.FindChild("SelectMark").gameObject.activeSelf == true)
        {
            --currentMultiSelectCount;
            inGameObject.transform.FindChild("SelectMark").gameObject.SetActive(false);

            UpdateSelectSellInfo();
        }
        else
        {
            if (currentMultiSelectCount == MultiSelectMax[(int)multiSelectMaxType])
            {
                //!< 선택 불가의 싱황.
                MessageBox.Show(null, StringTable.Get(  "L10n.strSmithy_NoticeCantSelect20EA"), true, () => { return; }, MessageBox.PopupDepth.RefPrefab);
                return;
            }

            //장착 중인지 확인 처리 부분.
            bool activeSelectOrNot;
            activeSelectOrNot = EquipOrRegistItemSelect(inGameObject, isn);
            if (activeSelectOrNot == true)
            {
                return;
            }


            ++currentMultiSelectCount;
            inGameObject.transform.FindChild("SelectMark").gameObject.SetActive(true);

            UpdateSelectSellInfo();
        }
    }

    /// <summary>
    /// Enters sell-selection mode: refused while the smithy is open; otherwise it hides the back,
    /// sell and auto-equip buttons and shows OK and Cancel. A missing object stops the method
    /// there, leaving the steps after it undone.
    /// </summary>
    public void StartSelectSell()
    {
        if(null != UIManager.Instance.Smithy.obj)
        {
            MessageBox.Show(string.Empty, StringTable.Get("L10n.strSmithy_NotSelect"), true, () => { return; }, MessageBox.PopupDepth.RefPrefab);
            return;
        }

        Transform backBtn = base.transform.FindChild("BackBtn");
        if (null == backBtn)
            return;

        backBtn.gameObject.SetActive(false);

        Transform sellBtn = base.transform.FindChild("SellBtn");
        if (null == sellBtn)
            return;

        sellBtn.gameObject.SetActive(false);

        Transform autoEquipBtn = base.transform.FindChild("AutoEquip");
        if (null == autoEquipBtn)
            return;

        autoEquipBtn.gameObject.SetActive(false);
        Transform sellOkCancelButtons = base.transform.FindChild("SellOkCancelButtons");
        if (null == sellOkCancelButtons)
            return;

        sellOkCancelButtons.gameObject.SetActive(true);

        StartMultiSelect();
    }

    /// <summary>
    /// Leaves sell-selection mode in the reverse order and resets both labels to "0". In smithy
    /// mode it returns at once.
    /// </summary>
    public void CancelSelectSell()
    {
        if (null != UIManager.Instance.Smithy.obj)
        {
            return;
        }

        Transform sellOkCancelButtons = base.transform.FindChild("SellOkCancelButtons");
        if (null == sellOkCancelButtons)
            return;

        sellOkCancelButtons.gameObject.SetActive(false);

        Transform backBtn = base.transform.FindChild("BackBtn");
        if (null == backBtn)
            return;

        backBtn.gameObject.SetActive(true);

        Transform sellBtn = base.transform.FindChild("SellBtn");
        if (null == sellBtn)
            return;

        sellBtn.gameObject.SetActive(true);

        Transform autoEquipBtn = base.transform.FindChild("AutoEquip");
        if (null == autoEquipBtn)
            return;

        autoEquipBtn.gameObject.SetActive(true);

        CancelMultiSelect();

        UILabel sellCountLabel = ((Component)base.transform.FindChild("SellCount")).GetComponent<UILabel>();
        if(null == sellCountLabel)
            return;

        sellCountLabel.text = "0";

        UILabel sellCountAmount = ((Component)base.transform.FindChild("SellCountAmount")).GetComponent<UILabel>();
        if(null == sellCountAmount)
            return;
        
        sellCountAmount.text = "0";
    }

    /// <summary>
    /// Chooses which entry of MultiSelectMax limits the selection.
    /// </summary>
    public void SetMultiSelectMaxType(eMULTI_SELECT_MAXTYPE inType)
    {
        multiSelectMaxType = inType;
    }

    /// <summary>
    /// Replays the top and bottom slide tweens forward from their start and flips the arrow.
    /// CompleteOpenStatusDetail must run after each play for the toggle to alternate.
    /// </summary>
    void OpenStatusDetail()
    {
        #region All_Rotation_Check

        TweenPosition tweenPos = ((Component)StatusDetailWindow_Top).GetComponent<TweenPosition>();
        if (null == tweenPos)
        {
            return;
        }

        tweenPos.ResetToBeginning();
        tweenPos.enabled = true;
        tweenPos.Play(true);

        tweenPos = StatusDetailWindow_Bottom.GetComponent<TweenPosition>();
        if(null == tweenPos)
        {
            return;
        }

        tweenPos.ResetToBeginning();
        tweenPos.enabled = true;
        tweenPos.Play(true);

        #endregion
        
        Transform detailArrow = StatusDetailWindow_Top.FindChild("Button");

        if(null == detailArrow)
        {
            return;
        }
        
        // Compares the quaternion's z component: the identity gives 0, and Euler(0,0,180) gives 1.
        // Example: a first call sees 0 and sets 180; a second call sees 1 and sets 0.
        if (detailArrow.localRotation.z == 0)
            detailArrow.localRotation = Quaternion.Euler(new Vector3(0, 0, 180.0f));
        else
            detailArrow.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    /// <summary>
    /// Swaps from and to on both tweens and disables them, so the next OpenStatusDetail slides back
    /// along the reverse path.
    /// </summary>
    public void CompleteOpenStatusDetail()
    {
        TweenPosition tweenPos = ((Component)StatusDetailWindow_Top).GetComponent<TweenPosition>();
        if (null == tweenPos)
        {
            return;
        }

        Vector3 temp = tweenPos.from;
        tweenPos.from = tweenPos.to;
        tweenPos.to = temp;

        tweenPos.enabled = false;

        tweenPos = ((Component)StatusDetailWindow_Bottom).GetComponent<TweenPosition>();
        if(null == tweenPos)
        {
            return;
        }

        Vector3 temp1 = tweenPos.from;
        tweenPos.from = tweenPos.to;
        tweenPos.to = temp1;

        tweenPos.enabled = false;
    }

    /// <summary>
    /// Shows the selected count and the summed sell price for weapons, armor and accessories; pets
    /// add nothing here. Example: two items priced 100 and 250 show "350".
    /// </summary>
    void UpdateSelectSellInfo()
    {
        //판매 갯수 갱신.
        UILabel sellCountLabel = ((Component)base.transform.FindChild("SellCount")).GetComponent<UILabel>();
        if(null == sellCountLabel)
        {
            return;
        }

        sellCountLabel.text = InvenSlots[CurrentPage].GetSelectedItemCount().ToString();

        //판매 합산치 갱신 처리 부분.
        long[] isns = InvenSlots[CurrentPage].GetSelectedItemISN();

        int sellAmount = 0;
        for (int i = 0; i < isns.Length; ++i)
        {
            CItem item = DummyDataManager.Instance.GameUser.TotalInventory[isns[i]];
            if (item.type == ItemType.eWeapon)
            {
                WeaponData_TorraLor wp = DataManager.Instance.GetWeaponData_Code(item.ItemCode);
                sellAmount += wp.SellPrice;
            }
            else if (item.type == ItemType.eArmor)
            {
                ArmorData_TorraLor am = DataManager.Instance.GetArmorData_Code(item.ItemCode);
                sellAmount += am.SellPrice;
            }
            else if (item.type == ItemType.eAccessory)
            {
                AccessoryData_TorraLor ac = DataManager.Instance.GetAccessoryData_Code(item.ItemCode);
                sellAmount += ac.SellPrice;
            }
        }

        UILabel sellCountAmount = ((Component)base.transform.FindChild("SellCountAmount")).GetComponent<UILabel>();
        if(null == sellCountAmount)
        {
            return;
        }

        sellCountAmount.text = sellAmount.ToString();
    }

    /// <summary>
    /// Opens the sale confirmation window. It clones the FilterGroup/BackGround template once per
    /// selected ISN into the grid, sums the prices including pets, fills the summary, flags high
    /// classes and resets the scroll. It returns early when nothing is selected.
    /// </summary>
    void OpenSelectSellWindow()
    {
        if(1 > InvenSlots[CurrentPage].GetSelectedItemCount())
        {
            return;
        }

        Transform selectSellWindow = base.transform.FindChild("SelectSellWindow");
        if(null == selectSellWindow)
        {
            return;
        }

        // Lets the back button close the window; CloseSelectSellWindow undoes this with
        // BackReturnStage.
        UIBackButton.Instance.SetCurStage(UIStats.e_MULTY_SELL_POPUP);

        selectSellWindow.gameObject.SetActive(true);
        
        UIGrid selectSellItemList = ((Component)selectSellWindow.transform.FindChild("ScrollView/Grid")).GetComponent<UIGrid>();
        if(null == selectSellItemList)
        {
            return;
        }

        Transform CurrentBackGround = selectSellWindow.transform.FindChild("FilterGroup/BackGround");
        if(null == CurrentBackGround)
        {
            return;
        }

        long[] isns = InvenSlots[CurrentPage].GetSelectedItemISN();

        SelectSellAmountPrice = 0;

        for (int i = 0; i < isns.Length; ++i)
        {
            // Each card is a copy of the template, placed under the grid at zero position and unit
            // scale.
            GameObject itemCardObject = Instantiate(CurrentBackGround.gameObject) as GameObject;
            itemCardObject.transform.parent = selectSellItemList.transform;
            itemCardObject.transform.localScale = Vector3.one;
            itemCardObject.transform.localPosition = Vector3.zero;

            ItemCard itemCard = itemCardObject.GetComponent<ItemCard>();

            CItem citem = DummyDataManager.Instance.GameUser.TotalInventory[isns[i]];

            DBInfomation_TorraLor data = DataManager.Instance.GetData(citem.ItemCode);

            InGameData.CreateItemCard(itemCard, citem, data);

            UIDragScrollView dragScrollView = itemCardObject.AddComponent<UIDragScrollView>();
            // Each card's drag is linked to the scroll view on the grid's parent, so dragging a
            // card scrolls the list.
            itemCardObject.GetComponent<UIDragScrollView>().scrollView = ((Component)selectSellItemList.transform.parent).gameObject.GetComponent<UIScrollView>();

            switch (citem.type)
            {
                case ItemType.eWeapon:
                    SelectSellAmountPrice += DataManager.Instance.GetWeaponData_Code(citem.ItemCode).SellPrice;
                    break;
                case ItemType.eArmor:
                    SelectSellAmountPrice += DataManager.Instance.GetArmorData_Code(citem.ItemCode).SellPrice;
                    break;
                case ItemType.eAccessory:
                    SelectSellAmountPrice += DataManager.Instance.GetAccessoryData_Code(citem.ItemCode).SellPrice;
                    break;
                case ItemType.ePet:
                    SelectSellAmountPrice += DataManager.Instance.GetPetDataByCode(citem.ItemCode).SellPrice;
                    break;
            }
        }

        selectSellItemList.repositionNow = true;

        FillSaleCountAndAmountPrice(CurrentInventory.GetSelectedItemCount(), SelectSellAmountPrice);

        UILabel notice_highRarity = ((Component)base.transform.FindChild("SelectSellWindow/NoticeHighRarity")).GetComponent<UILabel>();
        if(null == notice_highRarity)
        {
            return;
        }

        notice_highRarity.gameObject.SetActive(false);

        // The notice is shown if any selected item has class 4 or above.
        for (int i = 0; i < isns.Length; i++)
        {
            if (DummyDataManager.Instance.GameUser.TotalInventory[isns[i]].ItemClass > 3)
            {
                notice_highRarity.text = StringTable.Get("L10n.strInven_SellHighClassAlarm");
                notice_highRarity.gameObject.SetActive(true);
            }
        }

        UIScrollView scrollView = ((Component)selectSellWindow.transform.FindChild("ScrollView")).GetComponent<UIScrollView>();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Closes the window, restores the back stage, destroys every card and leaves sell-selection
    /// mode.
    /// </summary>
    public void CloseSelectSellWindow()
    {
        Transform selectSellWindow = base.transform.FindChild("SelectSellWindow");
        if(null == selectSellWindow)
        {
            return;
        }

        UIBackButton.Instance.BackReturnStage();

        selectSellWindow.gameObject.SetActive(false);

        UIGrid selectSellItemList = ((Component)selectSellWindow.transform.FindChild("ScrollView/Grid")).GetComponent<UIGrid>();
        if(null == selectSellItemList)
        {
            return;
        }

        if(0 < selectSellItemList.transform.childCount)
        {
            // DestroyImmediate is needed because the loop condition reads childCount; a deferred
            // Destroy would leave the count unchanged and the loop would never end.
            while (0 < selectSellItemList.transform.childCount)
            {
                DestroyImmediate(selectSellItemList.transform.GetChild(0).gameObject);
            }
        }

        CancelSelectSell();
    }

    void ClickedSelectSellOKButton()
    {
        SelectSellListRequest();
    }

    /// <summary>
    /// Sends every selected ISN in one list request. On a failure with some items sold, those are
    /// processed and the message is shown; on any other failure the message is shown and the
    /// indicator stopped. On success the items are processed. Each early return stops the
    /// indicator.
    /// </summary>
    void SelectSellListRequest()
    {
        IIndicator indicator = IndicatorManager.StartIndicator(string.Empty);
        
        Transform selectSellWindow = base.transform.FindChild("SelectSellWindow");
        if(null == selectSellWindow)
        {
            indicator.Stop();

            return;
        }

        UIGrid selectSellItemList = ((Component)selectSellWindow.transform.FindChild("ScrollView/Grid")).GetComponent<UIGrid>();
        if(null == selectSellItemList)
        {
            indicator.Stop();

            return;
        }

        if(1 > InvenSlots[CurrentPage].GetSelectedItemCount())
        {
            indicator.Stop();

            return;
        }

        List<long> isnList = new List<long>();
        long[] isns = InvenSlots[CurrentPage].GetSelectedItemISN();

        for(int i = 0; i < isns.Length; ++i)
        {
            isnList.Add(isns[i]);
        }

        HttpGameServer.RequestShopSellList(isnList, (res) => {
            if (null == res)
            {
                indicator.Stop();
                return;
            }

            // A failure code can still come with a list of sold ISNs; when that list is non-empty,
            // DoSellList takes over stopping the indicator.
            if (1 != res.resultCode)
            {
                if (null != res.soldISNList)
                {
                    if (0 < res.soldISNList.Count)
                    {
                        StartCoroutine(DoSellList(indicator, res.soldISNList));

                        MessageBox.Show(string.Empty, res.resultMessage, true,
                            () =>
                            {
                                return;
                            }, MessageBox.PopupDepth.RefPrefab);
                        return;
                    }
                }

                MessageBox.Show(string.Empty, res.resultMessage, true,
                    () =>
                    {
                        return;
                    }, MessageBox.PopupDepth.RefPrefab);

                indicator.Stop();
                return;
            }
            StartCoroutine(DoSellList(indicator, res.soldISNList));
            return;
        });
    }

    /// <summary>
    /// Removes each sold item from the current page and logs the sale and the deletion, one frame
    /// per item. It then updates the count, closes the window, re-sorts the pages and stops the
    /// indicator.
    /// </summary>
    IEnumerator DoSellList(IIndicator indic, List<long> soldList)
    {
        for (int i = 0; i < soldList.Count; ++i)
        {
            // The item is read from TotalInventory before SellItem, and that same object is passed
            // to the logs.
            CItem temp = DummyDataManager.Instance.GameUser.TotalInventory[soldList[i]];

            InvenSlots[CurrentPage].SellItem(temp);

            ItemInfo itemInfo = new ItemInfo();

            itemInfo.InputData(temp);

            FenretoLog.ItemSell(itemInfo, GetSellingPrice(temp));
            FenretoLog.ItemDelete(FenretoLog.DeleteType.Sell, itemInfo, null, null, null, null, temp.ISN, 0, 0, 0, 0);

            yield return null;
        }

        UpdateItemCount();

        CloseSelectSellWindow();

        ArrangeAllInven();

        indic.Stop();

        yield break;
    }

    /// <summary>
    /// Sends one sale request per selected item. Each successful response closes the window and
    /// re-sorts the pages on its own.
    /// </summary>
    void SelectSellRequest()
    {
        IIndicator indicator = IndicatorManager.StartIndicator(string.Empty);

        Transform selectSellWindow = base.transform.FindChild("SelectSellWindow");
        if(null == selectSellWindow)
        {
            indicator.Stop();

            return;
        }

        UIGrid selectSellItemList = ((Component)selectSellWindow.transform.FindChild("ScrollView/Grid")).GetComponent<UIGrid>();
        if(null == selectSellItemList)
        {
            indicator.Stop();

            return;
        }

        if(1 > InvenSlots[CurrentPage].GetSelectedItemCount())
        {
            indicator.Stop();

            return;
        }

        long[] isns = InvenSlots[CurrentPage].GetSelectedItemISN();

        for(int i = 0; i < isns.Length; ++i)
        {
            long isn = isns[i];

            CItem citem = DummyDataManager.Instance.GameUser.TotalInventory[isn];

            HttpGameServer.RequestShopSell(citem, GetSellingPrice(citem), (res) => {
                if (null == res)
                {
                    indicator.Stop();
                    return;
                }

                if (res.resultCode != 1)
                {
                    MessageBox.Show(string.Empty, res.resultMessage, true, () => { return; }, MessageBox.PopupDepth.RefPrefab);
                    indicator.Stop();
                }
                else
                {
                    InvenSlots[CurrentPage].SellItem(citem);

                    UpdateItemCount();

                    CloseSelectSellWindow();

                    ArrangeAllInven();

                    indicator.Stop();
                }
            });
        }
    }

    /// <summary>
    /// Removes a card from the sale window. The tapped button's parent is named by the ISN; the
    /// count and running total drop, the item is unselected and the card is destroyed.
    /// </summary>
    void DeleteSelectedItem(MessageArg _arg)
    {
        long isn = long.Parse(_arg.gameObject.transform.parent.name);
        --currentMultiSelectCount;

        ItemType type = DataManager.Instance.WhatType(DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemCode);
        int sellingPrice = 0;

        switch (type)
        {
            case ItemType.eWeapon:
                sellingPrice = DataManager.Instance.GetWeaponData_Code(DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemCode).SellPrice;
                break;
            case ItemType.eArmor:
                sellingPrice = DataManager.Instance.GetArmorData_Code(DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemCode).SellPrice;
                break;
            case ItemType.eAccessory:
                sellingPrice = DataManager.Instance.GetAccessoryData_Code(DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemCode).SellPrice;
                break;
            case ItemType.ePet:
                sellingPrice = DataManager.Instance.GetPetDataByCode(DummyDataManager.Instance.GameUser.TotalInventory[isn].ItemCode).SellPrice;
                break;
        }

        SelectSellAmountPrice -= sellingPrice;

        InvenSlots[CurrentPage].UnSelectItemISN(isn);
        
        // Destroyed immediately so the grid reposition below no longer sees the card.
        DestroyImmediate(_arg.gameObject.transform.parent.gameObject);

        UIGrid selectSellItemList = ((Component)base.transform.FindChild("SelectSellWindow/ScrollView/Grid")).GetComponent<UIGrid>();
        if(null == selectSellItemList)
        {
            return;
        }

        selectSellItemList.repositionNow = true;
        FillSaleCountAndAmountPrice(CurrentInventory.GetSelectedItemCount(), SelectSellAmountPrice);
    }

    /// <summary>
    /// Passes the count and the price as the format arguments of the summary text.
    /// </summary>
    void FillSaleCountAndAmountPrice(int count, int price)
    {
        UILabel itemCountLabel = ((Component)base.transform.FindChild("SelectSellWindow/SaleCountAndAmountPrice")).GetComponent<UILabel>();
        if(null == itemCountLabel)
        {
            return;
        }

        itemCountLabel.text = string.Format(StringTable.Get("L10n.strInven_SellingTotalAmountAlarm"), count, price);
    }

    /// <summary>
    /// Shows or hides the auto-equip and sell buttons. A missing auto-equip button stops the method
    /// before the sell button is touched.
    /// </summary>
    public void ActiveSelectSellAndAutoEquipBtn(bool active)
    {
        Transform AutoEquip = base.gameObject.transform.FindChild("AutoEquip");
        if (null == AutoEquip)
            return;

        AutoEquip.gameObject.SetActive(active);

        Transform SelectSellBtn = base.gameObject.transform.FindChild("SellBtn");
        if (null == SelectSellBtn)
            return;

        SelectSellBtn.gameObject.SetActive(active);
    }

    /// <summary>
    /// Re-sorts the item panels of pages 1 to 3. The pet page is not included.
    /// </summary>
    public void ArrangeAllInven()
    {
        InvenSlots[1].ItemPanelArrange();
        InvenSlots[2].ItemPanelArrange();
        InvenSlots[3].ItemPanelArrange();
    }

    /// <summary>
    /// 아이템 창을 직접 설정하기만 하고 화면 변경을 하지 않을 때 호출하는 함수
    /// 사용처, 인벤토리 페이지에서 요청한 아이템이 없을 때 아이템 판매 페이지로 넘어가는 함수 페이지 넘기기에 사용됨.
    /// </summary>
    /// <param name="inType"></param>
    public void SetPageForUserItem(ItemType inType)
    {
        // Builds a message named after the tab button so ShowPage switches to it. Unlisted types
        // fall back to the weapon tab.
        MessageArg message = null;
        switch (inType)
        {
            case ItemType.eWeapon:
                message = new MessageArg("WeaponButton");
                break;
            case ItemType.eArmor:
                message = new MessageArg("ArmorButton");
                break;
            case ItemType.eAccessory:
                message = new MessageArg("AccessoryButton");
                break;
            default:
                message = new MessageArg("WeaponButton");
                break;
        }

        ShowPage(message);
        // The message's game object, whose name ShowPage matched, is destroyed afterwards. If the
        // tab was already current, ShowPage changes nothing.
        Destroy(message.gameObject);
    }

    /// <summary>
    /// Shows the smithy notice board and, in the opposite state, the item count and the sell and
    /// auto-equip buttons.
    /// </summary>
    public void SmithyCommentActive(bool active)
    {
        Transform board = base.transform.FindChild("NoticeBoard_Smithy");
        if (null == board)
            return;

        board.gameObject.SetActive(active);

        ShowItemCount(!active);
        ActiveSelectSellAndAutoEquipBtn(!active);
    }

    public void SetSmithyComment(string inStr)
    {
        UILabel CommentLabel = ((Component)base.transform.FindChild("NoticeLabel")).GetComponent<UILabel>();
        if (null == CommentLabel)
            return;

        CommentLabel.text = inStr;
    }

    /// <summary>
    /// Clears NewFlag on every item in the per-type dictionaries and in TotalInventory, so
    /// CheckNewIcon then hides every badge.
    /// </summary>
    public void ClearNewIcon()
    {
        foreach (KeyValuePair<long, CWeaponItem> _destData in DummyDataManager.Instance.GameUser.GetWeaponInven)
        {
            _destData.Value.NewFlag = false;
        }

        foreach (KeyValuePair<long, CArmorItem> _destData in DummyDataManager.Instance.GameUser.GetArmorInven)
        {
            _destData.Value.NewFlag = false;
        }

        foreach (KeyValuePair<long, CAccessoryItem> _destData in DummyDataManager.Instance.GameUser.GetAccessoryInven)
        {
            _destData.Value.NewFlag = false;
        }

        foreach (KeyValuePair<long, CItem> _destData in DummyDataManager.Instance.GameUser.TotalInventory)
        {
            _destData.Value.NewFlag = false;
        }
    }
    
    private void AutoEquipCompleteTextNotice()
    {
        string tempString = StringTable.Get("L10n.strInven_AutoEquipComplete");
        // Shows the completion text in the middle notice bar for 2 seconds.
        UIManager.Instance.MiddleNoticeBarTime(tempString, 2.0f);
    }

    public void ViewInventoryBG(bool active)
    {
        InventoryBG.SetActive(active);
    }
    #endregion

    /// <summary>
    /// Static, so it gates OnEnable for every instance. While it is false, OnEnable neither pulls
    /// the character nor sets Enabled.
    /// </summary>
    public static bool Proc_Enable = true;

    #region Queue_Shrink_Processing
    #region OnReceiveSell_Pet
    /// <summary>
    /// Pet sale response. A failure shows the server's message; a success sells the item on page 4
    /// without updating the count label.
    /// </summary>
    void OnReceiveSell_Pet(HttpGameServer.ProtocolShopSell.Res res_)
    {
        if (null == res_)
        {
            return;
        }

        if (res_.resultCode != 1)
        {
            string Title = string.Empty;
            string Comment = res_.resultMessage;
            MessageBox.Show(Title, Comment, true, () => { return; }, MessageBox.PopupDepth.RefPrefab);
            return;
        }

        InvenSlots[4].SellItem();
    }
    #endregion

    #region OnReceiveSell
    /// <summary>
    /// Response to a sale confirmed in sellingItem. A failure shows the server's message; a success
    /// sells the item on the current page and updates the count label.
    /// </summary>
    void OnReceiveSell(HttpGameServer.ProtocolShopSell.Res res_)
    {
        if (null == res_)
        {
            return;
        }

        if (res_.resultCode != 1)
        {
            string Title = string.Empty;
            string Comment = res_.resultMessage;
            MessageBox.Show(Title, Comment, true, () => { return; }, MessageBox.PopupDepth.RefPrefab);
        }
        else
        {
            InvenSlots[CurrentPage].SellItem();
            UpdateItemCount();
        }
    }
    #endregion
    #endregion
}
