/*
 * Drives a pet screen with three pages: buy, management (shows the equipped pet's model and
 * stats), and mix (combines a base pet with a material pet). Page buttons reach ShowPage, which
 * clears any pending mix, switches the page and redraws it through RefreshInfo. Choosing pets for
 * a mix goes through RegistItem and UnRegistItem. These update the EntityMixMachine and the two
 * combine slots, and the server's mix reply comes back to GetMixPet through a callback set in
 * StartBtn. Awake must set root before Start calls LoadInitializer, which looks up every UI
 * reference from it. Inven is assigned only at the end of LoadInitializer, so the methods that use
 * it need Start to have finished.
 */
using UnityEngine;
using System.Collections;
using static HttpGameServer;
using System;

public class Pet : MonoBehaviour
{
    /// <summary>
    /// Taken from the lobby inventory window in LoadInitializer; its inventory at index 4 is the
    /// list this screen removes pets from and registers them through.
    /// </summary>
    private Inventory Inven;
    /// <summary>
    /// Holds the base and material pets chosen for a mix and decides which slot a registered item
    /// fills.
    /// </summary>
    private EntityMixMachine Machine;
    /// <summary>
    /// Backing store for CurrentPage; RefreshInfo returns early while it is eMix, and ShowPage uses
    /// it to ignore a second click on the Mix tab.
    /// </summary>
    private ePetPage CurrentPetPage;
    public ePetPage CurrentPage
    {
        get { return CurrentPetPage; }
        set { CurrentPetPage = value; }
    }

    private PetPopup m_Popup;

    private GameObject m_ItemBuyPopup;

    /// <summary>
    /// Handles of the slot-redraw coroutines; each is non-null only until its coroutine has yielded
    /// one frame, and RegistItem starts no new redraw for a slot while its handle is set.
    /// </summary>
    private Coroutine mainRegistCoroutine;
    private Coroutine subRegistCoroutine;

    /// <summary>
    /// Currency of the pet purchase in progress: set by ClickBuyPetBtn from the clicked tab and
    /// reset to None by ClickOkGetItem.
    /// </summary>
    private eSaleType PriceType;
    /// <summary>
    /// Discount taken off the base price in balance checks; it starts at 0 and keeps the value of
    /// the last retry click.
    /// </summary>
    private int ReTryPrice;
    private int CrystalPrice;
    private int HeavenStonePrice;

    // event alert popup
    private GameObject _warningPopup;
    // upside Anchor
    private GameObject _mainAnchor;

    private GameObject MainButton;

    // root
    private GameObject root;

    private UIShop m_shop;

    /// <summary>
    /// Name of the parent of the clicked buy button, matched on "Tab_Ruby" or "Tab_Heaven" and
    /// later passed to the shop roulette.
    /// </summary>
    private string SelectItem;

    #region custom struct
    /// <summary>
    /// References into the buy and management pages, filled in LoadInitializer.
    /// </summary>
    private struct SBuyPage
    {
        public Transform CurrentPetModel;
        public UISprite Grade;
        public UILabel Name;

        public UILabel FuncName1;
        public UILabel FuncParam1;

        public UILabel FuncName2;
        public UILabel FuncParam2;

        public GameObject BuyPage;
        public GameObject PetInfoPage;

        public GameObject PetInfo;
        public GameObject PetBuyGuide;
        public GameObject PetEquipGuide;

        /// <summary>
        /// The info page is visible on every page except mix, and the buy page only on buy: buy
        /// shows both, management shows the info page alone, mix shows neither.
        /// </summary>
        public void Show(ePetPage pageType)
        {
            PetInfoPage.SetActive(ePetPage.eMix != pageType);
            BuyPage.SetActive(ePetPage.eBuy == pageType);
        }
    }

    private SBuyPage ShowPageInfo = new SBuyPage();
    /// <summary>
    /// References into the combine page: the base and material slots plus the explanation widgets
    /// that are shown only while a base pet is chosen.
    /// </summary>
    private struct SCombinePage
    {
        public SItemSlot BasicSlot;
        public SItemSlot StuffSlot;
        public UILocalize Key;
        public UILabel Explain;
        public GameObject CombinePage;

        public void SetActive(bool isCombineTabShow)
        {
            this.CombinePage.SetActive(isCombineTabShow);
        }
    }
    private SCombinePage CombineInfo = new SCombinePage();
    #endregion customs struct

    /// <summary>
    /// Invoked by GetMixPet after a successful mix with the result flag and the new pet, so it must
    /// be assigned before a mix succeeds.
    /// </summary>
    public System.Action<bool, CItem> CallBackResult;

    void Awake()
    {
        // Cached here because LoadInitializer, run from Start, resolves every child lookup from
        // root.
        root = this.gameObject;
    }

    void Start()
    {
        LoadInitializer();
    }

    void Show()
    {
    }

    void OnDisable()
    {
        // Switches the inventory's "Disable" child on and hides the inventory root when this
        // screen is disabled.
        Util.ObjectFunc.GetGameObjectInGameObject(this.Inven.gameObject, "Disable").SetActive(true);
        Inven.root.SetActive(false);
    }

    /// <summary>
    /// Replaces whatever model is under CurrentPetModel with a fresh instance of the pet's asset.
    /// </summary>
    void CreatePetModel(PetData pet)
    {
        // Unity's Destroy is deferred to the end of the frame, so childCount and the indices stay
        // valid through this loop.
        for (int i = 0; i < ShowPageInfo.CurrentPetModel.childCount; i++)
        {
            if (null != ShowPageInfo.CurrentPetModel.GetChild(i))
            {
                Destroy(ShowPageInfo.CurrentPetModel.GetChild(i).gameObject);
            }
        }

        GameObject pet_object = (GameObject)Instantiate(AssetBundleManager.Instance.GetPet(pet.ModelName));
        pet_object.transform.parent = ShowPageInfo.CurrentPetModel;

        // Stays zero when no child's name contains "Feed", which then sends the model to the
        // origin below.
        Vector3 HeadPosition = Vector3.zero;
        for (int i = 0; i < pet_object.transform.childCount; i++)
        {
            if (pet_object.transform.GetChild(i).name.Contains("Feed"))
            {
                HeadPosition = pet_object.transform.GetChild(i).localPosition;
                break;
            }
        } // end for 

        // Rotation is reset before Rotate so the fixed Euler angles (11, 114, -29) are not added
        // onto whatever rotation the prefab had.
        pet_object.transform.localRotation = Quaternion.identity;
        pet_object.transform.Rotate(new Vector3(11, 114, -29));

        // With a positive head height, only x and z are zeroed and the model keeps the local y it
        // had after reparenting; otherwise it sits at the parent's origin.
        if (0 < HeadPosition.y)
        {
            pet_object.transform.localPosition = new Vector3(0f, pet_object.transform.localPosition.y, 0f);
            return;
        }
        pet_object.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Every page change first empties both mix slots and the machine, so leaving the mix page or
    /// re-entering it never carries a half-built mix along.
    /// </summary>
    void ShowPage(MessageArg _arg)
    {
        Inven.UnRegist();
        // 펫 합성 해제
        UnRegistItem(Machine.BaseEntity);
        UnRegistItem(Machine.MaterialEntity);

        Machine.Clear();
        // Re-bound after Clear so the machine keeps working against the inventory at index 4.
        Machine.AttachInventory = Inven.GetInventory[4];

        // Matched by substring of the clicked object's name in this order, so a name containing
        // "Buy" wins over the others; any unmatched name falls back to the buy page without
        // touching the inventory or MainButton.
        if (_arg.gameObject.name.Contains("Buy"))
        {
            CurrentPage = ePetPage.eBuy;
            ShowPageInfo.Show(ePetPage.eBuy);

            Inven.root.SetActive(false);
            CombineInfo.SetActive(false);

            MainButton.SetActive(true);
        }
        else if (_arg.gameObject.name.Contains("Management"))
        {
            CurrentPage = ePetPage.eManagement;
            CombineInfo.SetActive(false);
            Inven.root.SetActive(true);
            Inven.SetCurrentPage(ItemType.ePet);
            Inven.GetInventory[4].Show(true);

            ShowPageInfo.Show(ePetPage.eManagement);
        }
        else if (_arg.gameObject.name.Contains("Mix"))
        {
            // A repeated Mix click returns here, after the slots have already been cleared above
            // but before RefreshInfo.
            if (CurrentPage == ePetPage.eMix)
                return;
            CurrentPage = ePetPage.eMix;
            CombineInfo.SetActive(true);
            OpenInventory();
            MainButton.SetActive(false);
            Inven.GetInventory[4].Show(true);
            ShowPageInfo.Show(ePetPage.eMix);
        }
        else
        {
            CurrentPage = ePetPage.eBuy;
            ShowPageInfo.Show(ePetPage.eBuy);
            CombineInfo.SetActive(false);
        }
        this.RefreshInfo();
    }

    /// <summary>
    /// Redraws the management/buy info panel from the equipped pet; the mix page has no such panel,
    /// so it returns at once there.
    /// </summary>
    public void RefreshInfo()
    {
        if (CurrentPage == ePetPage.eMix)
        {
            // do nothing...
            return;
        }

        // The equipped pet's code is looked up in the pet table; no match means no pet is equipped
        // and the default egg is shown instead.
        PetData Pet = DataManager.Instance.GetPetDataByCode(InGameData.CharItemInfo.Pet.Code);
        if (Pet == null)
        {
            for (int i = 0; i < ShowPageInfo.CurrentPetModel.childCount; i++)
            {
                if (null != ShowPageInfo.CurrentPetModel.GetChild(i))
                {
                    Destroy(ShowPageInfo.CurrentPetModel.GetChild(i).gameObject);
                }
            }

            GameObject defaultPet = (GameObject)Instantiate(AssetBundleManager.Instance.GetPet("DefaultPetEgg"));
            defaultPet.transform.parent = ShowPageInfo.CurrentPetModel;
            defaultPet.transform.localRotation = Quaternion.identity;
            defaultPet.transform.localPosition = new Vector3(0, 42, 0);
            // The egg gets a fixed local position (0, 42, 0) and scale 140, unlike CreatePetModel,
            // which keeps the prefab's scale.
            defaultPet.transform.localScale = new Vector3(140, 140, 140);
            ShowPageInfo.PetInfo.SetActive(false);

            // A user with no pets at all is pointed to buying one; a user who owns pets but has
            // none equipped is pointed to equipping one.
            if (DummyDataManager.Instance.GameUser.GetPetInven.Count <= 0)
            {
                ShowPageInfo.PetBuyGuide.SetActive(true);
                ShowPageInfo.PetEquipGuide.SetActive(false);
            }
            else
            {
                ShowPageInfo.PetBuyGuide.SetActive(false);
                ShowPageInfo.PetEquipGuide.SetActive(true);
            }

            return;
        }

        CreatePetModel(Pet);

        ShowPageInfo.Name.text = Pet.Name;
        // The grade sprite is named after the eItemClass member for the pet's class number.
        ShowPageInfo.Grade.spriteName = ((eItemClass)Pet.Class).ToString();

        ShowPageInfo.FuncName1.text = Pet.FunName1;
        ShowPageInfo.FuncParam1.text = Pet.FunParma1.ToString();

        ShowPageInfo.FuncName2.text = Pet.FunName2;
        ShowPageInfo.FuncParam2.text = Pet.FunParma2.ToString();

        ShowPageInfo.PetInfo.SetActive(true);
        ShowPageInfo.PetBuyGuide.SetActive(false);
        ShowPageInfo.PetEquipGuide.SetActive(false);
    }

    /// <summary>
    /// Returns the popup's current state whether or not anything was registered; a null pet changes
    /// nothing.
    /// </summary>
    public PetPopup.EPopState RegistItem(CItem pet)
    {
        if (pet == null)
            return m_Popup.State;

        RegistType RegistPos = Machine.Regist(pet);
        // Every slot result other than eBase is drawn in the material slot.
        if (RegistPos == RegistType.eBase)
        {
            if (null == mainRegistCoroutine)
                mainRegistCoroutine = StartCoroutine(_RegistMainItem(pet));
        }
        else
        {
            if (null == subRegistCoroutine)
                subRegistCoroutine = StartCoroutine(_RegistSubItem(pet));
        }

        return m_Popup.State;
    }

    /// <summary>
    /// Fills the base slot from the item's table data, then waits one frame before clearing its
    /// handle so RegistItem ignores repeat redraw requests in the same frame.
    /// </summary>
    IEnumerator _RegistMainItem(CItem item)
    {
        DBInfomation_TorraLor data = DataManager.Instance.GetData(item.ItemCode);
        // The slot's parent object is renamed to the item's ISN; ClickBaseSlot compares the
        // clicked object's name with this ISN to decide whether to open the item popup.
        CombineInfo.BasicSlot.Name.transform.parent.name = item.ISN.ToString();
        CombineInfo.BasicSlot.Grade.spriteName = ((eItemClass)data.Class).ToString();
        CombineInfo.BasicSlot.Grade.gameObject.SetActive(true);

        CombineInfo.BasicSlot.Name.GetComponent<UILabel>().text = data.Name;
        CombineInfo.BasicSlot.Icon.spriteName = data.IconName;
        CombineInfo.BasicSlot.Icon.gameObject.SetActive(true);
        CombineInfo.BasicSlot.Info.SetActive(false);

        // The explanation describes the grade one above the base pet's class, capped at 5: class 2
        // gives key "<member 3>_PetCombineInfo", and class 4 or higher gives member 5.
        int keyForExplain = (data.Class + 1);
        if (5 <= keyForExplain)
            keyForExplain = 5;

        CombineInfo.Key.key = ((eItemClass)keyForExplain).ToString() + "_PetCombineInfo";
        CombineInfo.Key.gameObject.SetActive(true);
        CombineInfo.Explain.gameObject.SetActive(true);

        CombineInfo.BasicSlot.Attribute.spriteName = "Button_1_bg_Core";
        CombineInfo.BasicSlot.Attribute.gameObject.SetActive(true);
        // On the mix page this returns immediately, since CurrentPage is eMix there.
        RefreshInfo();
        yield return null;
        mainRegistCoroutine = null;
    }
    /// <summary>
    /// Same as _RegistMainItem for the material slot, without the grade explanation, which depends
    /// only on the base pet.
    /// </summary>
    IEnumerator _RegistSubItem(CItem item)
    {
        DBInfomation_TorraLor data = DataManager.Instance.GetData(item.ItemCode);
        // Lets ClickStuffSlot match the clicked object against the material pet's ISN.
        CombineInfo.StuffSlot.Name.transform.parent.name = item.ISN.ToString();
        CombineInfo.StuffSlot.Grade.spriteName = ((eItemClass)data.Class).ToString();
        CombineInfo.StuffSlot.Grade.gameObject.SetActive(true);

        CombineInfo.StuffSlot.Name.GetComponent<UILabel>().text = data.Name;
        CombineInfo.StuffSlot.Icon.spriteName = data.IconName;
        CombineInfo.StuffSlot.Icon.gameObject.SetActive(true);
        CombineInfo.StuffSlot.Info.SetActive(false);

        CombineInfo.StuffSlot.Attribute.spriteName = "Button_1_bg_Core";
        CombineInfo.StuffSlot.Attribute.gameObject.SetActive(true);
        RefreshInfo();
        yield return null;
        subRegistCoroutine = null;
    }

    /// <summary>
    /// Asks the machine which slot held the pet and puts that slot back to its empty look:
    /// placeholder localization key, no grade or icon, info group shown.
    /// </summary>
    public void UnRegistItem(CItem pet)
    {
        if (pet == null)
            return;

        RegistType RegistPos = Machine.UnRegist(pet);
        if (RegistPos == RegistType.eBase)
        { 
            CombineInfo.BasicSlot.Grade.gameObject.SetActive(false);
            CombineInfo.BasicSlot.Name.GetComponent<UILocalize>().key = "C85_Mix_Basic1";
            CombineInfo.BasicSlot.Icon.gameObject.SetActive(false);
            CombineInfo.BasicSlot.Info.SetActive(true);
            CombineInfo.BasicSlot.Attribute.spriteName = "master_none";
        }
        else
        {
            CombineInfo.StuffSlot.Grade.gameObject.SetActive(false);
            CombineInfo.StuffSlot.Name.GetComponent<UILocalize>().key = "C85_Mix_Sub1";
            CombineInfo.StuffSlot.Icon.gameObject.SetActive(false);
            CombineInfo.StuffSlot.Info.SetActive(true);
            CombineInfo.StuffSlot.Attribute.spriteName = "master_none";
        }

        // The explanation title and text stay visible only while a base pet is still registered.
        CombineInfo.Key.gameObject.SetActive(null != Machine.BaseEntity);
        CombineInfo.Explain.gameObject.SetActive(null != Machine.BaseEntity);
        RefreshInfo();
    }

    /// <summary>
    /// Hides the warning popup if one is referenced and ends the top bar's fade.
    /// </summary>
    public void OnClikedOk()
    {
        if (null != _warningPopup)
        {
            _warningPopup.SetActive(false);
        }//end if

        UITopBar.Instance.IsFadeOut(false);
    }

    public void MoveToSmithy()
    {
        GameClient.Instance.PushStage(UIStats.e_SMITHY);
        // hide
        Inventory.Instance.ViewCharacterWindow(false);
    }

    /// <summary>
    /// The shop is hidden and a frame passes before the shop stage is pushed; the "Tab_Ruby" tab is
    /// then pressed through SendMessage, which with DontRequireReceiver raises no error if nothing
    /// handles OnPress.
    /// </summary>
    IEnumerator MoveToShop()
    {
        UIManager.Instance.ItemShop.Show(false);
        yield return new WaitByFrame();

        GameClient.Instance.PushStage(UIStats.e_ITEMSHOP);

        GameObject TabObj = UIManager.Instance.ItemShop.obj;
        GameObject CrystalTab = Util.ObjectFunc.GetGameObjectInGameObject(TabObj, "Tab_Ruby");
        CrystalTab.SendMessage("OnPress", null, SendMessageOptions.DontRequireReceiver);
    }
    public void MoveToInven()
    {
        // The inventory opens on its weapon tab, out of the pet nest's page and state.
        Inven.SetCurrentPage(ItemType.eWeapon);
        InGameData.InvenState = e_InvenState.e_WEAPON_INVEN;
        GameClient.Instance.PushStage(UIStats.e_INVENTORY);
    }
    /// <summary>
    /// Before a mix starts, both slots must be filled; the popup names the missing base first and
    /// reports the missing material only when the base is set.
    /// </summary>
    void StartBtn()
    {
        if (false == Machine.IsComplete())
        {
            if (null == Machine.BaseEntity)
                m_Popup.Show(PetPopup.EPopState.ePopState_NotSelectedBase, StaticHolders.StringSlot.Value);
            else
                m_Popup.Show(PetPopup.EPopState.ePopState_NotSelectedStuff, StaticHolders.StringSlot.Value);
            return;
        }

        // The reply handler is installed before Machine.Start so the mix response is routed to
        // GetMixPet.
        UIShopManager.Instance.CallBackMakeItemMix = new Action<ProtocolMix.Res>(GetMixPet);
        Machine.Start();

        Util.ObjectFunc.GetGameObjectInGameObject(this.Inven.gameObject, "Disable").SetActive(true);

        // OpenInventory ends in SetRightInven, which sets the same "Disable" object active and
        // then inactive again.
        OpenInventory();
    }
    #region Pet itemShop function
    /// <summary>
    /// Prepares the purchase confirmation from the tab the clicked button sits under: crystal costs
    /// 30, heaven stone 20; any other tab leaves the previous price type in place but still opens
    /// the popup.
    /// </summary>
    void ClickBuyPetBtn(MessageArg _arg)
    {
        UITopBar.Instance.IsFadeOut(true);

        Transform popup = m_ItemBuyPopup.transform.FindChild("BuyItem");
        UILocalize title = popup.FindChild("Title_Buy").GetComponent<UILocalize>();
        UILocalize message = popup.FindChild("Label_BuyMessage").GetComponent<UILocalize>();

        SelectItem = _arg.gameObject.transform.parent.name;

        if (SelectItem.Contains("Tab_Ruby"))
        {
            title.key = "UI_ItemShop_PetRuby";
            message.key = "Popup_ItemBuyMes3";
            CrystalPrice = 30;
            PriceType = eSaleType.Crystal;
        }
        else if (SelectItem.Contains("Tab_Heaven"))
        {
            title.key = "UI_ItemShop_PetHeavenStone";
            message.key = "ItemShop_Popup02";
            HeavenStonePrice = 20;
            PriceType = eSaleType.HeavenStone;
        }

        m_ItemBuyPopup.SetActive(true);
    }

    void ClickBaseSlot(MessageArg _arg)
    {
        if (null == Machine.BaseEntity)
        { 
            return;
        }

        if (_arg.gameObject.name != Machine.BaseEntity.ISN.ToString())
        {
            return;
        }
        Inven.GetInventory[(int)Machine.BaseEntity.type].OnPopup(_arg);
    }
    void ClickStuffSlot(MessageArg _arg)
    {
        if (null == Machine.MaterialEntity)
        {
            return;
        }

        if (_arg.gameObject.name != Machine.MaterialEntity.ISN.ToString())
        {
            return;
        }
        Inven.GetInventory[(int)Machine.MaterialEntity.type].OnPopup(_arg);
    }
    void ClickOkGetItem(MessageArg _arg)
    {
        UITopBar.Instance.IsFadeOut(false);
        PriceType = eSaleType.None;
    }
    /// <summary>
    /// Checks the balance against the discounted price: crystal 30 - 18 = 12, heaven stone 20 - 10
    /// = 10. It only shows the not-enough box when the balance is short and buys nothing itself.
    /// </summary>
    void ClickReTryBuyPetBtn()
    {
        if (PriceType == eSaleType.Crystal)
        {
            ReTryPrice = 18;
        }
        else
        {
            ReTryPrice = 10;
        }

        if ((PriceType == eSaleType.Crystal && !UIShopManager.Instance.IsEnoughCrystal(CrystalPrice - ReTryPrice))
            || (PriceType == eSaleType.HeavenStone && !UIShopManager.Instance.IsEnoughWpnHeavenStone(HeavenStonePrice - ReTryPrice)))
        {
            m_ItemBuyPopup.SetActive(false);

            NotEnoughBox notEnoughBox = NotEnoughBox.Show(PriceType, null, StringTable.Get(eTextTable.eText_Notice_Not_Enough), true);
        } //end if
    }
    /// <summary>
    /// Repeats the balance check with whatever ReTryPrice holds (0 until a retry click, so 30 or
    /// 20), then starts the shop's roulette for the selected tab.
    /// </summary>
    void ClickOkBuyPetBtn(MessageArg _arg)
    {
        UITopBar.Instance.IsFadeOut(false);

        // A None price type passes both tests, so the roulette starts without any balance check.
        if ((PriceType == eSaleType.Crystal && !UIShopManager.Instance.IsEnoughCrystal(CrystalPrice - ReTryPrice))
            || (this.PriceType == eSaleType.HeavenStone && !UIShopManager.Instance.IsEnoughWpnHeavenStone(HeavenStonePrice - ReTryPrice)))
        {
            m_ItemBuyPopup.SetActive(false);

            NotEnoughBox notEnoughBox = NotEnoughBox.Show(PriceType, null, StringTable.Get(eTextTable.eText_Notice_Not_Enough), true);
            return;
        } //end if

        m_ItemBuyPopup.SetActive(false);

        m_shop.first_RouletteItemSet(SelectItem);
    }

    void ClickCancelBuyPetBtn(MessageArg _arg)
    {
        UITopBar.Instance.IsFadeOut(false);

        m_ItemBuyPopup.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Handles the mix reply: gold and the general achievement are applied for every reply, then
    /// resultCode 1 takes the success path and any other value the failure path.
    /// </summary>
    void GetMixPet(ProtocolMix.Res _res)
    {
        CGamer user = DummyDataManager.Instance.GameUser;
        // The cost is read back from the gold label on the combine page; int.Parse throws if that
        // label does not hold a plain integer.
        user.m_nGold = user.m_nGold - int.Parse(this.CombineInfo.CombinePage.transform.FindChild("Label_PetCombineGold").GetComponent<UILabel>().text);
        UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);

        DummyDataManager.Instance.AchievementList.AccumulateAchievement(3, 21);

        GameObject Popup = null;
        // 기존 펫 소멸, 새로운 펫 아이템 획득
        if (_res.resultCode != 1)
        {
            // On failure only the material pet leaves the inventory; the base pet is shown in the
            // result popup and unregistered but stays owned.
            Inven.GetInventory[4].Remove(Machine.MaterialEntity);
            UnRegistItem(Machine.MaterialEntity);

            // An existing "GetItemPopup(Clone)" under root is reused; otherwise one is created
            // from the enchant popup asset and placed at root's origin with unit scale.
            if (null == (Popup = Util.ObjectFunc.GetGameObjectInGameObject(root, "GetItemPopup(Clone)")))
            {
                Popup = (GameObject)Instantiate(UIManager.Instance.EnchantPopup.Load());
                Popup.transform.parent = root.transform;
                Popup.transform.localPosition = Vector3.zero;
                Popup.transform.localScale = Vector3.one;
            }//end if
            // Machine.BaseEntity is read here before UnRegistItem hands it to Machine.UnRegist.
            Popup.GetComponent<SetPopup>().Show(Machine.BaseEntity, false);
            UnRegistItem(Machine.BaseEntity);
        }
        else
        {
            PetData infomation = DataManager.Instance.GetPetDataByCode(_res.giveItemCode);
            int grade = infomation.Class;

            // The new pet object is built from the reply's ISN and item code, with its grade taken
            // from the pet table entry for that code.
            CPetItem pet = new CPetItem(_res.giveISN, _res.giveItemCode, grade, 1);
            DummyDataManager.Instance.GameUser.AddPet(_res.giveISN, pet);

            if (null == (Popup = Util.ObjectFunc.GetGameObjectInGameObject(root, "GetItemPopup(Clone)")))
            {
                Popup = (GameObject)Instantiate(UIManager.Instance.EnchantPopup.Load());
                Popup.transform.parent = root.transform;
                Popup.transform.localPosition = Vector3.zero;
                Popup.transform.localScale = Vector3.one;
            }
            Popup.GetComponent<SetPopup>().Show(pet, true);

            // Both pets are consumed: each is removed from the inventory and its slot reset.
            Inven.GetInventory[4].Remove(Machine.BaseEntity);
            UnRegistItem(Machine.BaseEntity);

            Inven.GetInventory[4].Remove(Machine.MaterialEntity);
            UnRegistItem(Machine.MaterialEntity);

            // resultCode is 1 on this path, so the callback always receives true.
            CallBackResult(Convert.ToBoolean(_res.resultCode), pet);
            RefreshInfo();

            // Only grades A and S count toward their extra achievements.
            switch (grade)
            {
                case (int)eItemClass.A:
                    DummyDataManager.Instance.AchievementList.AccumulateAchievement(3, 32);
                    break;
                case (int)eItemClass.S:
                    DummyDataManager.Instance.AchievementList.AccumulateAchievement(3, 33);
                    break;
            }
            if (MissionPopup2.Instance != null)
                MissionPopup2.Instance.StartMissionPopup();
        }
    }

    void PopConfirm()
    {
        m_Popup.Hide(PetPopup.EPopState.ePopState_Close);
    }
    /// <summary>
    /// Registers through the inventory at index 4, then closes the popup with the Do state.
    /// </summary>
    void PopRegist()
    {
        Inven.GetInventory[4].Regist();

        m_Popup.Hide(PetPopup.EPopState.ePopState_Do);
    }

    void PopClose()
    {
        m_Popup.Hide(PetPopup.EPopState.ePopState_Close);
    }

    void findWarningPopup()
    {

    }

    /// <summary>
    /// Resolves the main menu anchor through UI_GUI_Gameres_Main_Bottom/UIRoot/MenuWindows; if the
    /// top object is missing, the anchor stays unset.
    /// </summary>
    void findMainAnchor()
    {
        GameObject _UI_GUI_Gameres_Main_Bottom = GameObject.Find("UI_GUI_Gameres_Main_Bottom");
        if (null != _UI_GUI_Gameres_Main_Bottom)
        {
            this._mainAnchor = ((Transform)_UI_GUI_Gameres_Main_Bottom.transform.FindChild("UIRoot").transform.FindChild("MenuWindows")).gameObject;
        }
    }

    /// <summary>
    /// Runs once from Start under a loading indicator: resolves the page, slot and popup references
    /// from root, loads the shop, and finally binds the inventory.
    /// </summary>
    private void LoadInitializer()
    {
        IIndicator indicator = IndicatorManager.StartIndicator(string.Empty, false, true);

        CurrentPage = ePetPage.eBuy;

        // A fresh machine per screen, so no mix state survives from another instance.
        Machine = new EntityMixMachine();

        ShowPageInfo.BuyPage = root.transform.FindChild("BuyPage").gameObject;
        ShowPageInfo.PetInfoPage = root.transform.FindChild("ManagementPage").gameObject;
        ShowPageInfo.CurrentPetModel = ShowPageInfo.PetInfoPage.transform.FindChild("Cap_pet");
        ShowPageInfo.PetBuyGuide = ShowPageInfo.PetInfoPage.transform.FindChild("Label_Buy").gameObject;
        ShowPageInfo.PetEquipGuide = ShowPageInfo.PetInfoPage.transform.FindChild("Label_Info").gameObject;

        Transform Info = ShowPageInfo.PetInfoPage.transform.FindChild("Org_Pet");
        ShowPageInfo.PetInfo = Info.gameObject;
        ShowPageInfo.Grade = Info.FindChild("Sprite_Class").GetComponent<UISprite>();
        ShowPageInfo.Name = Info.FindChild("Label_Name").GetComponent<UILabel>();
        ShowPageInfo.FuncName1 = Info.FindChild("Grp_Ability").FindChild("OutRound1/Label_Name").GetComponent<UILabel>();
        ShowPageInfo.FuncParam1 = Info.FindChild("Grp_Ability").FindChild("OutRound1/Label_Value").GetComponent<UILabel>();
        ShowPageInfo.FuncName2 = Info.FindChild("Grp_Ability").FindChild("OutRound3/Label_Name").GetComponent<UILabel>();
        ShowPageInfo.FuncParam2 = Info.FindChild("Grp_Ability").FindChild("OutRound3/Label_Value").GetComponent<UILabel>();

        Transform CombinePage = root.transform.FindChild("CombinePage");
        CombineInfo.CombinePage = CombinePage.gameObject;
        Transform Base = CombinePage.FindChild("Set_Select").FindChild("Main");
        CombineInfo.BasicSlot.Attribute = Base.FindChild("SelectedAttribute").GetComponent<UISprite>();
        CombineInfo.BasicSlot.Grade = Base.FindChild("Label_Grade").GetComponent<UISprite>();
        CombineInfo.BasicSlot.Icon = Base.FindChild("Icon_Item").GetComponent<UISprite>();
        CombineInfo.BasicSlot.Info = Base.FindChild("Grp_Info").gameObject;
        // Both slots start in their empty look with the info group visible, matching what
        // UnRegistItem restores.
        CombineInfo.BasicSlot.Info.SetActive(true);
        CombineInfo.BasicSlot.Name = Base.FindChild("Label_Name").gameObject;
        Transform Material = CombinePage.FindChild("Set_Select").FindChild("Material");
        CombineInfo.StuffSlot.Attribute = Material.FindChild("SelectedAttribute").gameObject.GetComponent<UISprite>();
        CombineInfo.StuffSlot.Grade = Material.FindChild("Label_Grade").gameObject.GetComponent<UISprite>();
        CombineInfo.StuffSlot.Icon = Material.FindChild("Icon_Item").gameObject.GetComponent<UISprite>();
        CombineInfo.StuffSlot.Info = Material.FindChild("Grp_Info").gameObject;
        CombineInfo.StuffSlot.Info.SetActive(true);
        CombineInfo.StuffSlot.Name = Material.FindChild("Label_Name").gameObject;
        CombineInfo.Key = CombinePage.FindChild("Set_Select").FindChild("Grp_Optional").FindChild("PetCombine_Title").GetComponent<UILocalize>();
        CombineInfo.Explain = CombinePage.FindChild("Set_Select").FindChild("Grp_Optional").FindChild("PetCombine_Info").GetComponent<UILabel>();
        // Hidden until a base pet is registered.
        CombineInfo.Key.gameObject.SetActive(false);
        CombineInfo.Explain.gameObject.SetActive(false);

        // The popup's buttons and labels are registered under the enum and key values that
        // PetPopup looks them up by.
        m_Popup = new PetPopup(root.transform.FindChild("PopupWindows").FindChild("PopPet"));
        Transform Btn = m_Popup.Root.FindChild("Btn_Set");
        m_Popup.AddBtn(EBtnType.eBtn_Regist, Btn.FindChild("Btn_PopRegist").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Confirm, Btn.FindChild("Btn_PopConfirm").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Close, Btn.FindChild("Btn_PopClose").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_MoveInven, Btn.FindChild("Btn_MoveWpn").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_MoveShop, Btn.FindChild("Btn_MoveBuy").gameObject);

        m_Popup.AddComponent("C85_Pet_Combine_Validate", m_Popup.Root.FindChild("Label_Mat").GetComponent<UILocalize>());
        m_Popup.AddComponent("C85_Pet_Combine_Success", m_Popup.Root.FindChild("Label_Sub").GetComponent<UILocalize>());

        m_ItemBuyPopup = root.transform.FindChild("PopupWindows").FindChild("BuyItem").gameObject;

        MainButton = root.transform.FindChild("MainButton").gameObject;

        // The screen opens on the buy page, so this draws the equipped pet or the default egg
        // before the player picks a page.
        RefreshInfo();
        findMainAnchor();

        // The item shop is shown so its UIShop component can be taken for the purchase flow, and
        // placed at local y 1000.
        UIManager.Instance.ItemShop.Show(true);
        UIManager.Instance.ItemShop.obj.transform.localPosition = new Vector3(0, 1000, 0);

        if (null != UIManager.Instance.ItemShop.obj)
        {
            m_shop = UIManager.Instance.ItemShop.obj.GetComponent<UIShop>();
        }

        // The inventory is the lobby's inventory window.
        Inven = UIManager.Instance.Inventory.obj.GetComponent<Inventory>();

        indicator.Stop();
    }

    /// <summary>
    /// The inventory is activated at y 2000 while SetRightInven sets it up, and SetRightInven moves
    /// it back to the origin at the end.
    /// </summary>
    private void OpenInventory()
    {
        Inven.root.SetActive(true);
        Inven.root.transform.localPosition = new Vector3(0, 2000, 0);
        Inven.Activate();
        SetRightInven();
    }

    /// <summary>
    /// Switches the inventory to the pet page by pressing its tabs through SendMessage while the
    /// "Disable" object is active, turns that object off again, hides the character window and
    /// marks the inventory state as the pet nest.
    /// </summary>
    void SetRightInven()
    {
        Inven.SetCurrentPage(ItemType.ePet);
        Util.ObjectFunc.GetGameObjectInGameObject(Inven.gameObject, "Disable").SetActive(true);
        Util.ObjectFunc.GetGameObjectInGameObject(Inven.gameObject, "Tab_Weapon").SendMessage("OnPress", null, SendMessageOptions.DontRequireReceiver);
        Util.ObjectFunc.GetGameObjectInGameObject(Inven.gameObject, "Arms_2D").SendMessage("OnPress", null, SendMessageOptions.DontRequireReceiver);
        Util.ObjectFunc.GetGameObjectInGameObject(Inven.gameObject, "Disable").SetActive(false);
        Inventory.Instance.ViewCharacterWindow(false);
        Inven.root.transform.localPosition = Vector3.zero;
        InGameData.InvenState = e_InvenState.e_PET_NEST;
    }
}
