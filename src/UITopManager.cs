/*
 * Drives the top bar of the in-game UI. Start caches labels and buttons by child name, hides the
 * store pop-ups, shows the current chapter and stage, loads saved options and prepares the
 * optional config popup. UIBackButtonClick, also fired by the Android Escape key from Update,
 * steps back through UIShopManager's page stack. When that stack is empty or no page is open, it
 * unwinds story board, PvP or local map state according to GlobalVar.GameMode. A store purchase
 * takes two calls: OnConfirmStoreBuy stores the clicked button's MessageArg in msgArgs, then a
 * success handler maps that button's name to a storeItemData slot and moves currency on
 * DummyDataManager's GameUser. The config handlers copy toggle states into OptionManager, and the
 * private set*CheckMark helpers copy OptionManager state back into the toggles.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class UITopManager : MonoBehaviour
{
    /// <summary>
    /// Kinds of store page. OnStoreBuySucces picks its branch by comparing curPage against these
    /// values.
    /// </summary>
    public enum eSTORETYPE
    {
        E_STORE_GOLD = 0,
        E_STORE_PORTAL = 1,
        E_STORE_CRISTAL = 2
    }

    /// <summary>
    /// Values 0 to 5 are used directly as indices into DataManager.Instance.storeItemData, one per
    /// purchase button in a store page. For example, "Gold_Buy_10" maps to ExChange_3, which reads
    /// storeItemData[2]. MAX_ evaluates to 6, the number of slots before it.
    /// </summary>
    public enum ExChangeOder
    {
        ExChange_1,
        ExChange_2,
        ExChange_3,
        ExChange_4,
        ExChange_5,
        ExChange_6,
        MAX_,
    }
   
    
    /// <summary>
    /// Assigned in Start, so it stays null until some instance has started. Later-started instances
    /// overwrite it.
    /// </summary>
    [HideInInspector]
    public static UITopManager	Instance;
	
	
	/// <summary>
	/// Not wired in the Inspector. Start looks it up under the "Resources" child of Gold's parent.
	/// UIBackButtonClick shows it when it opens the local map and hides it again when unwinding
	/// back to the main screen.
	/// </summary>
	[HideInInspector]
	public GameObject			BackBtn;
	[HideInInspector]
	public GameObject			PhotoBtn;
	
	// 컬리이더
    public GameObject			BuyPopUp;
    /// <summary>
    /// Blocks input behind a purchase confirmation. It is shown together with BuyButton in
    /// OnConfirmStoreBuy and hidden again whenever the confirmation closes.
    /// </summary>
    public GameObject           BuyPopUp_Colldier;

    /// <summary>
    /// These three pop-ups are switched off one frame after Start by the OffStorePopup coroutines.
    /// OffStorePopUp can also switch them off all at once.
    /// </summary>
    public GameObject PopUp_Portal;
    public GameObject PopUp_Gold;
    public GameObject PopUp_Crystal;

    // 포탈 메뉴
    public GameObject Portal;
    // 골드 메뉴
    public GameObject Gold;
    // 크리스탈 메뉴
    public GameObject Crystal;
    // 천상의 보석
    public GameObject HeavenStone;
    // 실제 사용할 구매 버튼
    public GameObject BuyButton;
    /// 캐릭터 이미지
    public UISprite Char_Img;
    /// 캐릭터 레벨
    public UILabel Char_Level;
    // 포탈슬롯
    public GameObject PortalSlot;
    // 포탈 남은 시간
    public UILabel lbRemainTime;
    // 현재 포탈 수
    public UILabel lbProtal;


    // FadeOut Shop 처리
    public GameObject TopFadeOut;
    /// <summary>
    /// Overlay tween shared by fadeIn, fadeOut and OffStorePopUp. Play(true) runs it forward and
    /// Play(false) runs it in reverse.
    /// </summary>
    public TweenAlpha FadeOut;

    // 출입문 위치 이름 갱신.
    public GameObject CurrnetStage;



    /// <summary>
    /// Cached by InitStoreBuyItem from fixed child names. The Update*Label methods write into them,
    /// so calling any of those before Start has run dereferences null.
    /// </summary>
    UILabel GoldBuyLabel;
    UILabel CristalBuyLabel;
    UILabel WpnHeavenStoneBuyLabel;
    UILabel ArmHeavenStoneBuyLabel;
    UILabel AccHeavenStoneBuyLabel;
    UILabel PortalBuyLabel;
    /// <summary>
    /// Button argument stored by OnConfirmStoreBuy. Both buy-success handlers read
    /// msgArgs.gameObject.name, so a confirmation must precede them or they dereference null.
    /// </summary>
    MessageArg msgArgs;

    GameObject InGameUI;
    GameObject Utility;
    public GameObject Root;

    public GameObject ConfigPopup;

    /// <summary>
    /// Every config handler that reads these returns without effect while they are null.
    /// </summary>
    GameObject _graphic_Area;
    GameObject _sound_Area;

    string _kakaoUserId;
    /// <summary>
    /// Read-only view of _kakaoUserId; nothing outside the class can change it through this
    /// property.
    /// </summary>
    public string KAKAOID
    {
        get
        {
            return _kakaoUserId;
        }
    }

    /// <summary>
    /// Never given an initialiser, so it starts as the enum default 0, which is E_STORE_GOLD.
    /// </summary>
    eSTORETYPE curPage;

    /// <summary>
    /// CalcRemainTimePortal does nothing while this is false.
    /// </summary>
    bool bStartRecharge = false;
    private static readonly DateTime Jan1St1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Milliseconds elapsed since 1970-01-01 UTC, truncated by the cast to long. For example, 1.5
    /// seconds after the epoch gives 1500.
    /// </summary>
    public static long Millis {  // for unix epoch timestamp
        get {
            return (long) (DateTime.UtcNow - Jan1St1970).TotalMilliseconds;
        }
    }
	//============================================================================================================================
	//	Start
	//============================================================================================================================
	void Start ()
    {
        // GameObject.Find matches the exact name and only searches active objects. If no match is
        // found, the trailing .gameObject throws and the rest of Start is skipped, including the
        // Instance assignment.
        Root = GameObject.Find("UIRoot:INGame").gameObject;
        TopFadeOut.SetActive(false);
        Instance = this;
      
        // Must run before any Update*Label call, because those write straight into the labels this
        // caches.
        InitStoreBuyItem();

        // Hides the confirmation immediately, while the three store pop-ups are hidden one frame
        // later by the coroutines started below.
        offConfirmStoreBuy();
        StartCoroutine(OffStorePopupPortal());
        StartCoroutine(OffStorePopupGold());
        StartCoroutine(OffStorePopupCrystal());

        // The local named Resources hides UnityEngine.Resources for the rest of Start. It is the
        // sibling container that holds the back and photo buttons.
        GameObject Resources = Gold.transform.parent.FindChild("Resources").gameObject;
        BackBtn = Resources.transform.FindChild("BackBtn").gameObject;
        PhotoBtn = Resources.transform.FindChild("PhotoBtn").gameObject;
        BackBtn.SetActive(false);
        PhotoBtn.SetActive(true);


        // Adds one for display, so currentChapter 0 shows as "1" and currentStage 4 shows as "5".
        CurrnetStage.transform.FindChild("Chapter_1").GetComponent<UILabel>().text = (InGameData.currentChapter+1).ToString();
        CurrnetStage.transform.FindChild("Stage_2").GetComponent<UILabel>().text = (InGameData.currentStage+1).ToString();

		// Loads the saved options before the config popup is set up below.
		InGameSave.Read_OptionData();
		
       
		
		// The config popup is optional. Without it, SetInfomations is skipped and most config
		// handlers return early.
		if(ConfigPopup != null)
		{
	        SetInfomations();
		
			ConfigPopup.SetActive(false);
		}

    }

    /// <summary>
    /// Each FindChild is an exact-name lookup; if a child is missing it returns null and the
    /// chained .gameObject throws.
    /// </summary>
    private void InitStoreBuyItem()
    {
        GoldBuyLabel = Gold.transform.FindChild("Buy").gameObject.GetComponent <UILabel>();
        CristalBuyLabel = Crystal.transform.FindChild("Buy").gameObject.GetComponent<UILabel>();
        PortalBuyLabel = Portal.transform.FindChild("Buy").gameObject.GetComponent<UILabel>();
        WpnHeavenStoneBuyLabel = HeavenStone.transform.FindChild("Wpn_Buy").gameObject.GetComponent<UILabel>();
        ArmHeavenStoneBuyLabel = HeavenStone.transform.FindChild("Arm_Buy").gameObject.GetComponent<UILabel>();
        AccHeavenStoneBuyLabel = HeavenStone.transform.FindChild("Acc_Buy").gameObject.GetComponent<UILabel>();

    }


    /// <summary>
    /// There are two main paths. If UIShopManager has a current page, that page is closed and the
    /// previous page on SceneStack is restored. If the stack then becomes empty, or no page was
    /// open, the result depends on GlobalVar.GameMode. Paths that do not return early end by moving
    /// the SPC_TIMER child off screen.
    /// </summary>
    public void UIBackButtonClick()
    {
        if (null != UIShopManager.Instance.CurrentPage)
        {
            // 현재 화면 끄기
            UIShopManager.Instance.CurrentPage.Hide();
            // Cleared before popping, so that if the stack turns out empty no page is left marked
            // as current.
            UIShopManager.Instance.CurrentPage = null;
            // 현재보이는 화면 스택에서 제거 
            object obj = UIShopManager.Instance.SceneStack.Pop();

            // 다앞으로 이전 화면 존재 활성화        
            if (UIShopManager.Instance.SceneStack.Count > 0)
            {
                // Peek, not Pop: the restored page stays on the stack, so the next back press
                // hides and pops it in turn.
                Shop _shop = (Shop)UIShopManager.Instance.SceneStack.Peek();
                if (_shop != null)
                {
                    UIShopManager.Instance.CurrentPage = _shop;
                    _shop.Show();
                }

            }
            else
            {

                // Reached when popping emptied the stack; the game mode decides where the back
                // press lands.
                switch (GlobalVar.GameMode)
                {
                    case EGameMode.E_GM_BOSSRAID:
                        {
                            // All seven story board parts are looked up by path on every call. A
                            // missing child makes the chained FindChild calls throw.
                            GameObject MainStoryBoard = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").gameObject;
                            GameObject subChapter = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("Sub_Chapter").gameObject;
                            GameObject subChapter1 = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("Chapter_1").gameObject;
                            GameObject subChapter2 = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("Chapter_2").gameObject;
                            GameObject subChapter3 = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("Chapter_3").gameObject;
                            GameObject subChapter4 = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("Chapter_4").gameObject;
                            GameObject bossRaidRank = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("BossRaidRank").gameObject;

                            // When the boss raid ranking panel is open, back goes to the shop
                            // camera and reopens the rank popup instead of the main menu. GameMode
                            // stays E_GM_BOSSRAID here, and the return skips the SPC_TIMER step.
                            if (bossRaidRank.activeSelf)
                            {
                                UIMainManager.Instance.ChangeSceneCamera(ESceneState.E_SS_SHOP);
                                MainStoryBoard.SetActive(false);
                                subChapter.SetActive(false);
                                subChapter1.SetActive(false);
                                subChapter2.SetActive(false);
                                subChapter3.SetActive(false);
                                subChapter4.SetActive(false);
                                bossRaidRank.SetActive(false);
                                MainStoryBoard.SetActive(false);
                                UIMainManager.Instance.StoryBoard.SetActive(false);
                                UIShopManager.Instance.GetPage(eShopType.eRankPopup).OnClick();

                                CurrnetStage.SetActive(false);
                                return;
                            }
  
                            // ManMenu로 이동                   

                            UIMainManager.Instance.ChangeSceneCamera(ESceneState.E_SS_MAIN);
                            // Otherwise the whole story board tree is hidden under the main
                            // camera, and GameMode is reset to E_GM_MAX.
                            MainStoryBoard.SetActive(false);
                            subChapter.SetActive(false);
                            subChapter1.SetActive(false);
                            subChapter2.SetActive(false);
                            subChapter3.SetActive(false);
                            subChapter4.SetActive(false);
                            bossRaidRank.SetActive(false);
                            MainStoryBoard.SetActive(false);
                            UIMainManager.Instance.StoryBoard.SetActive(false);

  
                            CurrnetStage.SetActive(false);

                            Instance.BackBtn.SetActive(false);
                            Instance.PhotoBtn.SetActive(true);
                            GlobalVar.GameMode = EGameMode.E_GM_MAX;

                        }
                        // Also returns here, so the SPC_TIMER step at the end is skipped.
                        return;

                    case EGameMode.E_GM_PVP_1vs1:
                    case EGameMode.E_GM_PVP_3vs3:
                    case EGameMode.E_GM_PVP_Friendly:
                        // After the last shop page closes, the PvP panel is shown again under the
                        // shop camera. GameMode is left as it is.
                        UIMainManager.Instance.goPvP.SetActive(true);
                        UIMainManager.Instance.ChangeSceneCamera(ESceneState.E_SS_SHOP);
                        return;
                    default:
                        {
                            // The buttons and the mode are reset only when neither the local map
                            // nor the story board is active, and quest mode is kept even then. The
                            // camera switches to main in every case.
                            if (!UIMainManager.Instance.IsActiveLocalMap())
                            {
                                if (!UIMainManager.Instance.StoryBoard.activeSelf)
                                {
                                    Instance.BackBtn.SetActive(false);
                                    Instance.PhotoBtn.SetActive(true);
                                    if (GlobalVar.GameMode != EGameMode.E_GM_QUEST)
                                    {
                                        GlobalVar.GameMode = EGameMode.E_GM_MAX;
                                    }
                                }
                            }


                            UIMainManager.Instance.ChangeSceneCamera(ESceneState.E_SS_MAIN);
                            UpdateCharacterInfo();
                
                        }
                        break;
                }

            }

        }
        else
        {
            // No shop page is open, so back unwinds the mode's own screens.
            switch (GlobalVar.GameMode)
            {

                case EGameMode.E_GM_BOSSRAID:
                    {
                        GameObject MainStoryBoard = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").gameObject;
                        GameObject subChapter = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("Sub_Chapter").gameObject;
                        GameObject subChapter1 = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("Chapter_1").gameObject;
                        GameObject subChapter2 = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("Chapter_2").gameObject;
                        GameObject subChapter3 = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("Chapter_3").gameObject;
                        GameObject subChapter4 = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("Chapter_4").gameObject;
                        GameObject bossRaidRank = UIMainManager.Instance.StoryBoard.transform.FindChild("Story").FindChild("Story").FindChild("BossRaidRank").gameObject;


                        // 아무것도 없으면 ManMenu로
                        MainStoryBoard.SetActive(false);
                        subChapter.SetActive(false);
                        subChapter1.SetActive(false);
                        subChapter2.SetActive(false);
                        subChapter3.SetActive(false);
                        subChapter4.SetActive(false);
                        bossRaidRank.SetActive(false);



                        MainStoryBoard.SetActive(false);
                        UIMainManager.Instance.StoryBoard.SetActive(false);
                        Instance.BackBtn.SetActive(false);
                        Instance.PhotoBtn.SetActive(true);
                        CurrnetStage.SetActive(false);

                    }
                    break;
                case EGameMode.E_GM_PVP_1vs1:
                case EGameMode.E_GM_PVP_3vs3:
                case EGameMode.E_GM_PVP_Friendly:
                    // Leaves PvP completely: the panel is hidden, the buttons are reset, the mode
                    // becomes E_GM_MAX and the camera returns to main.
                    UIMainManager.Instance.goPvP.SetActive(false);
                    Instance.BackBtn.SetActive(false);
                    Instance.PhotoBtn.SetActive(true);
                    GlobalVar.GameMode = EGameMode.E_GM_MAX;

                    UIMainManager.Instance.ChangeSceneCamera(ESceneState.E_SS_MAIN);
                    break;
                case EGameMode.E_GM_STORY:
                    {
                        // There are three cases. With the local map up on the shop scene, only the
                        // camera switches to main. With the local map down and the story board
                        // "Bg" visible, the local map opens and "Bg" is hidden. Every other
                        // combination falls through and leaves story mode entirely.
                        if(UIMainManager.Instance.IsActiveLocalMap())
                        {
                            if( UIMainManager.Instance.CurrentScene == ESceneState.E_SS_SHOP )
                            {
                                UIMainManager.Instance.ChangeSceneCamera(ESceneState.E_SS_MAIN);
                                return;
                            }
                        }
                        else
                        if (UIMainManager.Instance.StoryBoard.transform.FindChild("Bg").gameObject.activeInHierarchy  )
                        {
                            UIMainManager.Instance.LocalMapActivate(true);
                            BackBtn.SetActive(true);
                            PhotoBtn.SetActive(false);
                            UIMainManager.Instance.StoryBoard.SetActive(true);
                             UIMainManager.Instance.StoryBoard.transform.FindChild("Bg").gameObject.SetActive(false);
                            return;
                        }

                        UIMainManager.Instance.LocalMapActivate(false);
                        BackBtn.SetActive(false);
                        PhotoBtn.SetActive(true);
                        UIMainManager.Instance.StoryBoard.SetActive(false);
                        GlobalVar.GameMode = EGameMode.E_GM_MAX;
                    }

                    break;
                default:
                    break;
            }

            // Runs for every mode case that did not return, including modes with no case of their
            // own.
            UpdateCharacterInfo();
            CurrnetStage.SetActive(false);
        }


        // Pushes the SPC_TIMER child to local y = -1000, which moves it off screen. Only paths
        // that did not return early reach this.
        GameObject obj2 = UIMainManager.Instance.StoryBoard.transform.FindChild("SPC_TIMER").gameObject;
        if (null != obj2)
        {
            obj2.transform.localPosition = new Vector3(0.0f, -1000.0f, 0.0f);
        }


    }

    private void _MoneyBuy(MessageArg _agr)
    {

    }

    /// <summary>
    /// Each of these three store entry handlers only hides the PvP panel.
    /// </summary>
    public void OnStorePopupPortal()
    {
        UIMainManager.Instance.goPvP.SetActive(false);
    }

    public void OnStorePopupGold()
    {
        UIMainManager.Instance.goPvP.SetActive(false);
    }

    public void OnStorePopupCrystal()
    {
        UIMainManager.Instance.goPvP.SetActive(false);

    }


    /// <summary>
    /// Runs after a confirmation and requires msgArgs to be set. Each "Gold_Buy_N" name maps to one
    /// slot, for example "Gold_Buy_20" to ExChange_4, which is storeItemData[3]. The crystal check
    /// here repeats the one inside _SelectGoldBuy. The ifs are independent, but the names are
    /// distinct, so at most one purchase happens per call.
    /// </summary>
    private void OnMoneyBuySucces()
    {
        // 골드
        if (msgArgs.gameObject.name == "Gold_Buy_2")
        {
            // 크리스탈이 충전해야 할 것보다 높은지 체크 
            if (DummyDataManager.Instance.GameUser.m_nCrystal >= DataManager.Instance.storeItemData[(int)ExChangeOder.ExChange_1].Price)
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_1);
            }

        }

        if (msgArgs.gameObject.name == "Gold_Buy_5")
        {
            if (DummyDataManager.Instance.GameUser.m_nCrystal >= DataManager.Instance.storeItemData[(int)ExChangeOder.ExChange_2].Price)
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_2);
            }
        }

        if (msgArgs.gameObject.name == "Gold_Buy_10")
        {
            // 크리스탈이 충전해야 할 것보다 높은지 체크 
            if (DummyDataManager.Instance.GameUser.m_nCrystal >= DataManager.Instance.storeItemData[(int)ExChangeOder.ExChange_3].Price)
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_3);
            }
        }

        if (msgArgs.gameObject.name == "Gold_Buy_20")
        {
            // 크리스탈이 충전해야 할 것보다 높은지 체크 
            if (DummyDataManager.Instance.GameUser.m_nCrystal >= DataManager.Instance.storeItemData[(int)ExChangeOder.ExChange_4].Price)
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_4);
            }
        }

        if (msgArgs.gameObject.name == "Gold_Buy_50")
        {
            // 크리스탈이 충전해야 할 것보다 높은지 체크 
            if (DummyDataManager.Instance.GameUser.m_nCrystal >= DataManager.Instance.storeItemData[(int)ExChangeOder.ExChange_5].Price)
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_5);
            }
        }

        if (msgArgs.gameObject.name == "Gold_Buy_100")
        {
            // 크리스탈이 충전해야 할 것보다 높은지 체크 
            if (DummyDataManager.Instance.GameUser.m_nCrystal >= DataManager.Instance.storeItemData[(int)ExChangeOder.ExChange_6].Price)
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_6);
            }

        }

        // Closes BuyPopUp, whereas OnStoreBuySucces closes BuyButton.
        BuyPopUp.SetActive(false);
        BuyPopUp_Colldier.SetActive(false);
     }

    // 실제 객체의 정보를 갱신하는 메서드 
    private void _SetUIPopupGoldCrystalInPortal()
    {
        // GetComponentsInChildren includes Portal itself and, by default, only active descendants.
        // Only children with these exact names are written, so a hidden label keeps its old value.
        Transform[] obj = Portal.GetComponentsInChildren<Transform>();
        foreach (Transform _trans in obj)
        {
            if (_trans.gameObject.name == "Buy_Portal_Gold")
            {
                UILabel _label = _trans.GetComponent<UILabel>();
                _label.text = DummyDataManager.Instance.GameUser.m_nGold.ToString();
            }

            else if (_trans.gameObject.name == "Button_Portal_Cristal")
            {

                UILabel _label = _trans.GetComponent<UILabel>();
                _label.text = DummyDataManager.Instance.GameUser.m_nCrystal.ToString();
            }
        }
    }

    // 실제 객체의 정보를 갱신하는 메서드 
    private void _SetUIPopupGoldCrystalInGold()
    {
        // Same scan as the portal version, but over Gold's descendants and with the gold-page
        // label names.
        Transform[] obj = Gold.GetComponentsInChildren<Transform>();
        foreach (Transform _trans in obj)
        {
            if (_trans.gameObject.name == "Buy_Gold_Gold")
            {
                UILabel _label = _trans.GetComponent<UILabel>();
                _label.text = DummyDataManager.Instance.GameUser.m_nGold.ToString();
            }

            else if (_trans.gameObject.name == "Button_Gold_Cristal")
            {

                UILabel _label = _trans.GetComponent<UILabel>();
                _label.text = DummyDataManager.Instance.GameUser.m_nCrystal.ToString();
            }
        }
    }

    private void _SetUIInPopUPGold_SetCrystal()
    {
    }

    /// <summary>
    /// Opens the confirmation and remembers which button asked for it. The name is matched by
    /// substring, and exactly one of the three check labels is enabled: a name containing
    /// "Buy_Gold" enables the portal label, "Buy_Portal" the crystal label and "Buy_Cristal" the
    /// gold label. A name matching none leaves all three labels as they were.
    /// </summary>
    private void OnConfirmStoreBuy(MessageArg _arg)
    {
        msgArgs = _arg;

        BuyButton.SetActive(true);
        BuyPopUp_Colldier.SetActive(true);

        // 골드
        if (_arg.gameObject.name.Contains("Buy_Gold"))
        {
            BuyButton.transform.Find("Popup").FindChild("Label_Gold_Check").GetComponent<UILabel>().enabled = false;
            BuyButton.transform.Find("Popup").FindChild("Label_Cristal_Check").GetComponent<UILabel>().enabled = false;
            BuyButton.transform.Find("Popup").FindChild("Label_Portal_Check").GetComponent<UILabel>().enabled = true;
        }// 포탈
        else if (_arg.gameObject.name.Contains("Buy_Portal"))
        {
            BuyButton.transform.Find("Popup").FindChild("Label_Gold_Check").GetComponent<UILabel>().enabled = false;
            BuyButton.transform.Find("Popup").FindChild("Label_Cristal_Check").GetComponent<UILabel>().enabled = true;
            BuyButton.transform.Find("Popup").FindChild("Label_Portal_Check").GetComponent<UILabel>().enabled = false;
        }// 크리스탈
        else if (_arg.gameObject.name.Contains("Buy_Cristal"))
        {
            BuyButton.transform.Find("Popup").FindChild("Label_Gold_Check").GetComponent<UILabel>().enabled = true;
            BuyButton.transform.Find("Popup").FindChild("Label_Cristal_Check").GetComponent<UILabel>().enabled = false;
            BuyButton.transform.Find("Popup").FindChild("Label_Portal_Check").GetComponent<UILabel>().enabled = false;
        }
    }


    /// <summary>
    /// Needs msgArgs from OnConfirmStoreBuy; the _arg parameter is not read. curPage chooses the
    /// store, then an exact name match chooses the slot. An unmatched name buys nothing, but the
    /// confirmation still closes.
    /// </summary>
    private void OnStoreBuySucces(MessageArg _arg)
    {
        if (curPage == eSTORETYPE.E_STORE_GOLD)
        {
            if (msgArgs.gameObject.name == "Gold_Buy_2")
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_1);
            }
            else if (msgArgs.gameObject.name == "Gold_Buy_5")
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_2);
            }
            else if (msgArgs.gameObject.name == "Gold_Buy_10")
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_3);
            }
            else if (msgArgs.gameObject.name == "Gold_Buy_20")
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_4);
            }
            else if (msgArgs.gameObject.name == "Gold_Buy_50")
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_5);
            }
            else if (msgArgs.gameObject.name == "Gold_Buy_100")
            {
                _SelectGoldBuy((int)ExChangeOder.ExChange_6);
            }

        }

        else if (curPage == eSTORETYPE.E_STORE_PORTAL)
        {
            // The portal counts in the names map onto slots in order, for example "Portal_Buy_10"
            // goes to ExChange_4, which is storeItemData[3].
            if (msgArgs.gameObject.name == "Portal_Buy_1")
            {
                _SelectPotalBuy((int)ExChangeOder.ExChange_1);
            }
            else if (msgArgs.gameObject.name == "Portal_Buy_3")
            {
                _SelectPotalBuy((int)ExChangeOder.ExChange_2);
            }
            else if (msgArgs.gameObject.name == "Portal_Buy_5")
            {
                _SelectPotalBuy((int)ExChangeOder.ExChange_3);
            }
            else if (msgArgs.gameObject.name == "Portal_Buy_10")
            {
                _SelectPotalBuy((int)ExChangeOder.ExChange_4);
            }
            else if (msgArgs.gameObject.name == "Portal_Buy_20")
            {
                _SelectPotalBuy((int)ExChangeOder.ExChange_5);
            }
            else if (msgArgs.gameObject.name == "Portal_Buy_30")
            {
                _SelectPotalBuy((int)ExChangeOder.ExChange_6);
            }
        }
        else if (curPage == eSTORETYPE.E_STORE_CRISTAL)
        {
            // Names are compared exactly, so the 5-crystal entry only matches the lowercase
            // "Cristal_buy_5".
            if (msgArgs.gameObject.name == "Cristal_Buy_3")
            {
                _SelectCristalBuy((int)ExChangeOder.ExChange_1);
            }
            else if (msgArgs.gameObject.name == "Cristal_buy_5")
            {
                _SelectCristalBuy((int)ExChangeOder.ExChange_2);
            }
            else if (msgArgs.gameObject.name == "Cristal_Buy_10")
            {
                _SelectCristalBuy((int)ExChangeOder.ExChange_3);
            }

            else if (msgArgs.gameObject.name == "Cristal_Buy_20")
            {
                _SelectCristalBuy((int)ExChangeOder.ExChange_4);
            }
            else if (msgArgs.gameObject.name == "Cristal_Buy_30")
            {
                _SelectCristalBuy((int)ExChangeOder.ExChange_5);
            }
            else if (msgArgs.gameObject.name == "Cristal_Buy_50")
            {
                _SelectCristalBuy((int)ExChangeOder.ExChange_6);
            }

        }

        BuyButton.SetActive(false);
        BuyPopUp_Colldier.SetActive(false);
    }

    /// <summary>
    /// Exchanges crystal for gold when the user can afford it. For example, with Price 10, ToGold
    /// 1000 and 25 crystals, the user ends with 15 crystals and 1000 more gold, and both labels
    /// refresh. When Price exceeds the crystal count, nothing changes.
    /// </summary>
    private void _SelectGoldBuy(int _index)
    {
        if (DataManager.Instance.storeItemData[_index].Price <= DummyDataManager.Instance.GameUser.m_nCrystal)
        {
            DummyDataManager.Instance.GameUser.m_nGold += DataManager.Instance.storeItemData[_index].ToGold;
            DummyDataManager.Instance.GameUser.m_nCrystal -= DataManager.Instance.storeItemData[_index].Price;
            UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
            UpdateCrystalLabel(DummyDataManager.Instance.GameUser.m_nCrystal);
        }
        else if (DataManager.Instance.storeItemData[_index].Price > DummyDataManager.Instance.GameUser.m_nCrystal)
        {
            return;
        }
    }

    /// <summary>
    /// Pays for the item with gold: if Price is no more than the user's gold, Price is deducted,
    /// the gold label refreshes and UpdatePortalLabel runs.
    /// </summary>
    private void _SelectPotalBuy(int _index)
    {

        if (DataManager.Instance.storeItemData[_index].Price <= DummyDataManager.Instance.GameUser.m_nGold)
        {
            DummyDataManager.Instance.GameUser.m_nGold -= DataManager.Instance.storeItemData[_index].Price;
            UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
            UpdatePortalLabel();
        }
        else if (DataManager.Instance.storeItemData[(int)ExChangeOder.ExChange_1].Price > DummyDataManager.Instance.GameUser.m_nGold)
        {
            return;
        }
    }

    private void _SelectCristalBuy(int _index)
    {


    }

	
    /// <summary>
    /// Closes the confirmation the same way the success handlers do, without touching the store
    /// pop-ups.
    /// </summary>
    private void offConfirmStoreBuy()
    {
        BuyButton.SetActive(false);
        BuyPopUp_Colldier.SetActive(false);
    }



    /// <summary>
    /// `yield return 0` waits one frame, so each pop-up is deactivated on the frame after Start
    /// rather than inside it. The gold and crystal versions work the same way.
    /// </summary>
    IEnumerator OffStorePopupPortal()
    {
        yield return 0;
        {
            PopUp_Portal.SetActive(false);
        }
    }

    IEnumerator OffStorePopupGold()
    {
        yield return 0;
        {
            PopUp_Gold.SetActive(false);
        }
    }

    IEnumerator OffStorePopupCrystal()
    {
        yield return 0;
        {
            PopUp_Crystal.SetActive(false);
        }
    }

    /// <summary>
    /// Closes every store pop-up and the fade overlay in one call. The overlay is deactivated
    /// before its reverse Play, the opposite order to fadeIn.
    /// </summary>
    private void OffStorePopUp()
    {

        BuyPopUp_Colldier.SetActive(false);
        PopUp_Portal.SetActive(false);
        PopUp_Gold.SetActive(false);
        PopUp_Crystal.SetActive(false);

        FadeOut.gameObject.SetActive(false);
        FadeOut.Play(false);
    }


    // 캐릭터 사진 및 레벨 정보 갱신 
    public void UpdateCharacterInfo()
    {
        // Copies the current character's ItemLevel into InGameData first, so the label and
        // InGameData agree.
        CCharacter obj = DummyDataManager.Instance.GetMyCurrentCharater();
        InGameData.CharItemInfo.Character.Level = obj.ItemLevel;
        Char_Level.text = InGameData.CharItemInfo.Character.Level.ToString(); 
    }


    public void UpdateGoldLabel(int _nGold)
    {
        GoldBuyLabel.text = _nGold.ToString();
    }

    public void UpdateCrystalLabel(int _nCrystal)
    {
        CristalBuyLabel.text = _nCrystal.ToString();
    }

    // 용의눈물, 무기 슬롯에 맞게
    public void UpdateWpnHeavenStoneLabel(int _nHeaven)
    {
        WpnHeavenStoneBuyLabel.text = _nHeaven.ToString();
    }

    // 용의눈물, 방어구 슬롯에 맞게
    public void UpdateArmHeavenStoneLabel(int _nHeaven)
    {
        ArmHeavenStoneBuyLabel.text = _nHeaven.ToString();
    }

    // 용의눈물, 악세사리 슬롯에 맞게
    public void UpdateAccHeavenStoneLabel(int _nHeaven)
    {
        AccHeavenStoneBuyLabel.text = _nHeaven.ToString();
    }

    /// <summary>
    /// Shows the count with a leading plus, so 3 appears as "+3". It writes into the label cached
    /// under Portal's "Buy" child.
    /// </summary>
    public void UpdateMagicCircleLabel(int _nCount)
    {
        PortalBuyLabel.text ="+"+ _nCount.ToString();
    }

    public void UpdatePortalLabel()
    {
        UpdateTicket();
    }

    public void _UpdateCrystalGold()
    {
                 
                // Uses a substring match, so every active descendant of BuyPopUp whose name
                // contains either key is updated, not just the first one.
                Transform[] SetData = BuyPopUp.GetComponentsInChildren<Transform>();
                foreach (Transform _trans in SetData)
                {
                    if (_trans.gameObject.name.Contains("Button_Gold_Gold"))
                    {
                        _trans.GetComponent<UILabel>().text = DummyDataManager.Instance.GameUser.m_nGold.ToString();
                    }
                    if (_trans.gameObject.name.Contains("Button_Gold_Cristal"))
                    {
                        _trans.GetComponent<UILabel>().text = DummyDataManager.Instance.GameUser.m_nCrystal.ToString();
                    }


                }

    }

    void UpdateTicket()
    {
    }
    //------------------------------------------------------------------------------------------------------------------------
    // Update
    //------------------------------------------------------------------------------------------------------------------------
    void Update()
    {
  
        // Runs every frame. The Escape check applies only on Android, where the hardware back key
        // arrives as KeyCode.Escape, so it mirrors the on-screen back button.
        CalcRemainTimePortal();

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                UIBackButtonClick();
            }
        }
     }

    private void CalcRemainTimePortal()
    {
        if (!bStartRecharge) return;
        if (!gameObject.activeInHierarchy) return;
    }

 
    /*
     *---------------------------------------------------
     *
     *              optionPopup 관련 제어 들
     * 
     * 
     *_graphic_Area, _sound_Area, _kakaoUserId
     *---------------------------------------------------
     */
    
     
	public void OnCloseConfigPopup() {
		
		// Fades out, resizes the highlight and saves the options before hiding the popup. Saving
		// happens even when ConfigPopup is null.
		fadeOut();
		
		UIMainManager.Instance.ResizeHighLight();
		
		InGameSave.SaveOptionData();
		
	    if( null != ConfigPopup )
	    {
	        ConfigPopup.SetActive(false);
	    }
	}

	public void SetBgmSoundActivate() {
		if( null == ConfigPopup ) 
			return;
		
		if( null == _sound_Area ) 
			return;
		
		// Reads the "Check" toggle under "Area_Bgm" and passes its state to OptionManager
		// unchanged: checked enables the music, unchecked disables it.
		Transform bgmCheckbox = _sound_Area.transform.FindChild("Area_Bgm");
		if(null != bgmCheckbox) {
			UIToggle toggleComponent	= bgmCheckbox.transform.FindChild("Check").GetComponent<UIToggle>();
			
			if(null == toggleComponent)
				return;
			
			if(toggleComponent.isChecked) {
				OptionManager.Instance.SetBgmEnable(true);
			} else {
				OptionManager.Instance.SetBgmEnable(false);
			}
		}		
	}
	
	public void SetEffectSoundActivate() {
		if( null == ConfigPopup ) 
			return;
		
		if( null == _sound_Area ) 
			return;
		
		// Same pattern as the music toggle, applied to "Area_Eff" and the effect sound.
		Transform effectSoundCheckbox = _sound_Area.transform.FindChild("Area_Eff");
		if(null != effectSoundCheckbox) {
			UIToggle toggleComponent	= effectSoundCheckbox.transform.FindChild("Check").GetComponent<UIToggle>();
			
			if(null == toggleComponent)
				return;
			
			if(toggleComponent.isChecked) {
				OptionManager.Instance.SetEffectEnable(true);
			} else {
				OptionManager.Instance.SetEffectEnable(false);
			}
		}		
	}

	
	public void SetHighResolution() {	
		
		if( null == ConfigPopup ) 
			return;
		
		
		if(null != _graphic_Area) {
			// Applies only when this toggle is checked. An unchecked toggle here changes nothing,
			// so only the newly checked option sets the resolution.
			UIToggle toggleComponent = _graphic_Area.transform.FindChild("Exquisite").GetComponent<UIToggle>();
			
			if(toggleComponent.isChecked) {
				OptionManager.Instance.SetResolutionState(ResolutionState.Resolution_High);
			}
		}
	}
	
	public void SetMiddleResolution() {
		
		if( null == ConfigPopup ) 
			return;
		
		
		if(null != _graphic_Area) {
			// Same rule as the high setting, for the "Usually" toggle and Resolution_Middle.
			UIToggle toggleComponent = _graphic_Area.transform.FindChild("Usually").GetComponent<UIToggle>();
			
			if(toggleComponent.isChecked) {
				OptionManager.Instance.SetResolutionState(ResolutionState.Resolution_Middle);
			}	
		}
	}

	public void SetLowResolution() {
		
		if( null == ConfigPopup ) 
			return;
		
		
		if(null != _graphic_Area) {
			// Same rule as the high setting, for the "Low" toggle and Resolution_Low.
			UIToggle toggleComponent = _graphic_Area.transform.FindChild("Low").GetComponent<UIToggle>();
			
			if(toggleComponent.isChecked) {
				OptionManager.Instance.SetResolutionState(ResolutionState.Resolution_Low);
			}	
		}	
	}
	
	public void LinkedCafe() {
		if(null != ConfigPopup) {
			// Forwards to OptionManager only while the config popup exists.
			OptionManager.Instance.CafeLink();
		}
	}	
	
	public void KaKaoLogOut() {
		if( null == ConfigPopup )
			return;
		// Shares ExitFrame with Withdrawal. Both show the frame, "logoutFrame" and the cancel
		// button, and they differ only in whether "btn_Logout" or "withdrawal" is visible.
		Transform exitWidget = ConfigPopup.transform.FindChild("ExitFrame");
		if(null != exitWidget) {
			exitWidget.gameObject.SetActive(true);
			exitWidget.transform.FindChild("logoutFrame").gameObject.SetActive(true);
			exitWidget.transform.FindChild("btn_Cancel").gameObject.SetActive(true);
			exitWidget.transform.FindChild("btn_Logout").gameObject.SetActive(true);
			exitWidget.transform.FindChild("withdrawal").gameObject.SetActive(false);
		}	
	}
	
	public void Withdrawal() {
		if( null == ConfigPopup )
			return;
		Transform exitWidget = ConfigPopup.transform.FindChild("ExitFrame");
		if(null != exitWidget) {
			exitWidget.gameObject.SetActive(true);
			exitWidget.transform.FindChild("logoutFrame").gameObject.SetActive(true);
			exitWidget.transform.FindChild("btn_Cancel").gameObject.SetActive(true);
			exitWidget.transform.FindChild("btn_Logout").gameObject.SetActive(false);
			exitWidget.transform.FindChild("withdrawal").gameObject.SetActive(true);
			
		}	
	}

	public void CopyToClipBoard() {
		if(null != ConfigPopup ) {
			OptionManager.Instance.GetTextClipBoard();
		}
	}

	public void LogOut_cancel() {
		// This handler and WithDraw_cancel have no ConfigPopup guard, so ConfigPopup must be set
		// before either is called. Both hide "logoutFrame" and then ExitFrame.
		Transform exitWidget = ConfigPopup.transform.FindChild("ExitFrame");
		if(null != exitWidget) {
			exitWidget.transform.FindChild("logoutFrame").gameObject.SetActive(false);
			exitWidget.gameObject.SetActive(false);
		}		
	}
    public void WithDraw_cancel()
    {
        Transform exitWidget = ConfigPopup.transform.FindChild("ExitFrame");
        if (null != exitWidget)
        {
            exitWidget.transform.FindChild("logoutFrame").gameObject.SetActive(false);
            exitWidget.gameObject.SetActive(false);
        }
    }
    public void WithDraw_ok()
    {
        // Closes the dialog first, then calls GameWithdrawal only if an OptionManager instance
        // exists.
        WithDraw_cancel();
        if (null != OptionManager.Instance)
        {
            OptionManager.Instance.GameWithdrawal();
        }
    }
	//--------
	private void setGraphicDetailData(GameObject obj)
	{
		// These private setters are guarded on both ConfigPopup and OptionManager.Instance,
		// because the check-mark helpers read OptionManager.Instance without checking it.
		if (null == ConfigPopup)
			return;
		
		if (null == OptionManager.Instance)
			return;
		
		setResolutoinCheckMark(obj);
	}
	
	private void setSoundDetailData(GameObject obj)
	{
		if (null == ConfigPopup)
			return;
		
		if (null == OptionManager.Instance)
			return;
		
		// All three sound-area check marks are searched for under the same object.
		setBgmCheckMark(obj);
		setEffectCheckMark(obj);
		setKaKaoCheckMark(obj);
	}

	private void setInfos(GameObject Infomations)
	{
		if (null == ConfigPopup)
			return;
		
		if (null == OptionManager.Instance)
			return;
		
		// Passes the same object to both the game-version label setter and the user ID setter.
		setGameVersionLabel(Infomations.gameObject);
		setUserKakaoId(Infomations.gameObject);
	}
	

	private void setResolutoinCheckMark(GameObject obj) {
				
		// The current resolution is read before obj is checked for null.
		ResolutionState resolution = OptionManager.Instance.CurrentRes;
		
		if (null ==  obj)
			return;
		
		
		
		UIToggle high		= obj.transform.FindChild("Exquisite").GetComponent<UIToggle>();
		UIToggle middle		= obj.transform.FindChild("Usually").GetComponent<UIToggle>();
		UIToggle low		= obj.transform.FindChild("Low").GetComponent<UIToggle>();
		
		// Leaves exactly one toggle checked. For example, Resolution_Middle checks "Usually" and
		// clears the other two. Any other state leaves all three toggles as they were.
		switch(resolution) {
		case ResolutionState.Resolution_High:
			high.isChecked      = true;
			middle.isChecked    = false;
			low.isChecked		= false;
			break;
		case ResolutionState.Resolution_Middle:
			high.isChecked      = false;
			middle.isChecked    = true;
			low.isChecked		= false;
			break;
		case ResolutionState.Resolution_Low:
			high.isChecked      = false;
			middle.isChecked    = false;
			low.isChecked		= true;
			break;			
		}
	}
	
	private void setBgmCheckMark(GameObject obj) {
		bool flag = OptionManager.Instance.IsEnableBgmSound;
		GameObject bgmOn = obj.transform.FindChild("Area_Bgm").gameObject;
		setCheckMarkObj(flag, bgmOn);	
	}

	private void setEffectCheckMark(GameObject obj) {
	   bool flag				= OptionManager.Instance.IsEnableEffectSound;
	   GameObject effectOn		= obj.transform.FindChild("Area_Eff").gameObject;
	   setCheckMarkObj(flag, effectOn);
	}

	private void setKaKaoCheckMark(GameObject options) {
		
		bool flag				= OptionManager.Instance.IsEnableKaKaoAlert;
		GameObject kakaoAlert	= options.transform.FindChild("KakaoAlert_Area").gameObject;
		setCheckMarkObj(flag, kakaoAlert);
	}
	/// <summary>
	/// Copies flag into the "Check" toggle under obj. A null obj leaves everything unchanged.
	/// </summary>
	private void setCheckMarkObj(bool flag, GameObject obj) {
		
		
		if(null == obj)
			return;
		
		
		UIToggle checkMark = obj.transform.FindChild("Check").GetComponent<UIToggle>();		
		if(flag) {
			checkMark.isChecked = true;
		} else {
			checkMark.isChecked = false;
		}	
	}
	
	public void fadeIn()
	{
		// The object is activated before Play(true), because a component on an inactive object
		// receives no Update and the tween would not advance.
		FadeOut.gameObject.SetActive(true);
		FadeOut.Play(true);
	}
	
	public void fadeOut()
	{
		// The object is switched off in the same call, so the overlay is hidden from this frame
		// on.
		FadeOut.Play(false);
		FadeOut.gameObject.SetActive(false);
	}
}
