/*
 * Runs the blacksmith screen's five pages: level-up, enhance, mix, upgrade and transcendence. Each
 * page has its own entity machine, and the Machine field points at the current page's machine,
 * which holds the base and material slots. RegistItem puts an item into a slot and starts a
 * coroutine that checks it, may show a warning box and waits on SmithyState; RefreshInfo then
 * redraws prices, buttons and stat panels. StartBtn checks the player's currency, hands
 * UIShopManager the matching GetItem overload and calls Machine.Start. That GetItem applies the
 * server reply to user data and the inventory, and StartAni plays the result popup or the NPC
 * animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Smithy : MonoBehaviour {
	/// <summary>
	/// Set by LoadInitializer. StartAni and the level-up tween callbacks reach the screen through
	/// it.
	/// </summary>
	public static Smithy Instance;
	public GameObject _root;
	/// <summary>
	/// Tab buttons. LoadInitializer and SetCurrentPageInfo send them "OnCallBack" to switch pages,
	/// and ShowPage tells the pages apart by whether the clicked object's name contains one of
	/// these tab names.
	/// </summary>
	public GameObject LevelUpTab;
	public GameObject EnhanceTab;
	public GameObject MixTab;
	public GameObject TranscendenceTab;
	public GameObject UpgradeTab;
	public int line1;
	/// <summary>
	/// Page roots. Each carries a PageInfo that LoadInitializer caches; ShowPage hides all five and
	/// shows the current one.
	/// </summary>
	public GameObject LevelUpPage;
	public GameObject EnhancePage;
	public GameObject MixPage;
	public GameObject TranscendencePage;
	public GameObject UpgradePage;
	public int line2;
	/// <summary>
	/// Popup roots. Each carries a PopupInfo. OpenCheckPopup shows them through LevelUpPopup's
	/// parent and CloseCheckPopup hides that parent, so all five are expected to share it.
	/// </summary>
	public GameObject LevelUpPopup;
	public GameObject EnhancePopup;
	public GameObject MixPopup;
	public GameObject TranscendencePopup;
	public GameObject UpgradePopup;
	public int line3;

	private PageInfo LevelUpPageInfo;
	private PageInfo EnhancePageInfo;
	private PageInfo MixPageInfo;
	private PageInfo TranscendencePageInfo;
	private PageInfo UpgradePageInfo;
	private PopupInfo LevelUpPopupInfo;
	private PopupInfo EnhancePopupInfo;
	private PopupInfo MixPopupInfo;
	private PopupInfo TranscendencePopupInfo;
	private PopupInfo UpgradePopupInfo;
	/// <summary>
	/// Set by ShowPage, so it stays null until a page has been chosen. RefreshInfo reads it without
	/// a check, while CurrentPageReset checks it for null.
	/// </summary>
	private PageInfo currentPageInfo;
	/// <summary>
	/// Set by the Open*Popup methods. CloseCheckPopup does nothing while it is still null.
	/// </summary>
	private PopupInfo currentPopupInfo;

	/// <summary>
	/// When this is true before Start, Start skips LoadInitializer and leaves setup to
	/// SetCurrentPageInfo, which then registers the inventory's current item. Start clears the flag
	/// either way.
	/// </summary>
	public bool preRegistItem;
	/// <summary>
	/// Makes LoadInitializer run only once, whether Start or SetCurrentPageInfo calls it first.
	/// </summary>
	public bool alreadyLoad;
	/// <summary>
	/// Selects the inventory page in SetCurrentPageInfo through Inventory.SetPageForUserItem.
	/// </summary>
	public ItemType StatusPopUpCurItemType;
	public GameObject Inven;
	public SmithyCompareStat CompareCurrentStats;
	public SmithyCompareStat CompareAfterStats;
	/// <summary>
	/// Each GetItem calls this with the reply's result code converted to bool (any non-zero code is
	/// true) and the base item. It is invoked without a null check, so it must be assigned before a
	/// reply arrives.
	/// </summary>
	public System.Action<bool, CItem> CallBackResult;

	/// <summary>
	/// Always one of the five machines below, chosen by ShowPage. Every BaseEntity and
	/// MaterialEntity read in the class goes through it, so it must change together with
	/// CurrentPage.
	/// </summary>
	private EntityMachine Machine;
	private EntityLevelUpMachine LevelUpMachine;
	private EntityEnhanceMachine EnhanceMachine;
	private EntityMixMachine MixMachine;
	private EntityUpgradeMachine UpgradeMachine;
	private EntityTranscendenceMachine TranscendenceMachine;
	private eSmithyPage CurrentSmithyPage;
	private Transform EnchantPage;
	private GameObject Btn;
	private SItemSlot BasicSlot;
	private SItemSlot StuffSlot;
	private UILabel currentGauge;
	private UISprite currentGaugeBar;
	private UISprite nextGaugeBar;
	private UILabel currentItemLevel;
	private UILabel nextItemLevel;
	private int EnchantLevel;
	private int EnchantPoint;
	/// <summary>
	/// Handles of the running registration coroutines. RegistItem starts a new one only while the
	/// matching handle is null, and the coroutines set it back to null when they finish.
	/// </summary>
	private Coroutine mainRegistCoroutine;
	private Coroutine subRegistCoroutine;
	/// <summary>
	/// Index into the inventory's per-type lists for the item whose popup is open. CurrentPageReset
	/// sets it to -1 and only closes a popup while it is above zero.
	/// </summary>
	private int PopItem;
	private GameObject ActionPrefab;
	private GameObject ObjPopup;
	private Animation NPCAnimation;
	/// <summary>
	/// Outcome of the last request. PlayNPCAnimation chooses the success or fail clips by it, and
	/// CreateGetItemPopup passes it on.
	/// </summary>
	private bool bResult;
	/// <summary>
	/// Set by every GetItem and by RequestFail. PlayNPCAnimation waits for it and clears it, and
	/// CreateGetItemPopup clears it too.
	/// </summary>
	private bool bReceivedResult;
	private string getItemName;
	/// <summary>
	/// The item the result popups show: the base item, or the new item that mix and upgrade create.
	/// </summary>
	private CItem GiveItem;
	private GameObject CombineStep1;
	private GameObject CombineStep2;
	/// <summary>
	/// Set only when an enhance fails, to the stored experience divided by 100, and passed to the
	/// get-item popup.
	/// </summary>
	private int baseItemExp;
	/// <summary>
	/// The level-up result item. CloseCheckPopup registers it into the base slot again and then
	/// clears it.
	/// </summary>
	private CItem reRegist;
	/// <summary>
	/// LevelUp_flickering counts finished material-card tweens in nLevelUp_Index against
	/// nLevelUp_Count, which Effect_LevelUp fills in.
	/// </summary>
	private int nLevelUp_Index;
	private int nLevelUp_Count;
	private bool bSkillEffect;
	private Transform EffectPanel;
	/// <summary>
	/// True from StartBtn until the result popup is built. While set, StartBtn ignores presses and
	/// CloseCheckPopup leaves the popup open.
	/// </summary>
	private bool bRequestFlag;
	/// <summary>
	/// Level-up gauge state. originalExp is the base item's total experience, curExp the value
	/// shown on the gauge, and addExp the material experience not yet moved into curExp.
	/// </summary>
	private int addExp;
	private int originalExp;
	private int curExp;
	/// <summary>
	/// Copies of the gauge state taken when the level-up popup opens, so the popup can animate on
	/// its own while the page's values stay as they are.
	/// </summary>
	private int displayBackupAddExp;
	private int displayBackupOriginalExp;
	private int displayBackupCurExp;
	private CItem displayBackupBaseEntity;
	/// <summary>
	/// True while DisplayItemExpGaugeInPopup is animating. Shop_ShopPopup waits until it turns
	/// false.
	/// </summary>
	private bool blockCompleteAnimation;
	/// <summary>
	/// Step size that CalculateItemExp keeps for the last 3 to 20 points. Both of its modes share
	/// it.
	/// </summary>
	private int lastDelta;

	/// <summary>
	/// The registration coroutines set a warning state and poll until it changes. The warning box's
	/// OK delegate sets Close, which makes the coroutine give up on the item.
	/// </summary>
	public ESmithyState SmithyState = ESmithyState.ESmithyState_Close;
	private MessageArg getItemArg = new MessageArg();
	/// <summary>
	/// -1 means no level is stored. OpenLevelUpPopup fills it for weapons, and Shop_ShopPopup
	/// resets it to -1.
	/// </summary>
	private int nOriginSkillLv = -1;

	public int ORIGIN_SKILL_LEVEL
	{
		get { return nOriginSkillLv; }
		set { nOriginSkillLv = value; }
	}

	/// <summary>
	/// Passed to StatusPopup.Refresh by Shop_ShopPopup, which then sets it back to false.
	/// </summary>
	public bool SKILL_LEVELUP_EFFECT
	{
		get { return bSkillEffect; }
		set { bSkillEffect = value; }
	}

	public bool BRequestFlagSmithy
	{
		get { return bRequestFlag; }
	}

	/// <summary>
	/// Ends PlayNPCAnimation's wait for a reply without any GetItem running; bResult keeps whatever
	/// value it had.
	/// </summary>
	public void RequestFail()
	{
		bReceivedResult = true;
	}

	public eSmithyPage CurrentPage
	{
		get { return CurrentSmithyPage; }
		set { CurrentSmithyPage = value; }
	}

	public int CurrentPopItem
	{
		get { return PopItem; }
		set { PopItem = value; }
	}

	public bool isBaseSlotFill
	{
		get { return Machine.BaseEntity != null; }
	}

	public bool isMaterialSlotFill
	{
		get { return Machine.MaterialEntity != null; }
	}

	/// <summary>
	/// With preRegistItem set, SetCurrentPageInfo is expected to run LoadInitializer instead.
	/// </summary>
	void Start() 
	{
		if(false == preRegistItem) {
			LoadInitializer();
		}
		preRegistItem = false;
	}
	
	/// <summary>
	/// Empties both slots and reattaches the machine to the inventory tab now open. It also shows
	/// the inventory with the character window hidden and turns the stat comparison panels off.
	/// </summary>
	public void Show()
	{
		// These run before Machine.Clear while the machine still holds the items, so UnRegistItem
		// can tell which slot each came from and reset that slot's card.
		UnRegistItem(Machine.BaseEntity);
		UnRegistItem(Machine.MaterialEntity);

		Machine.Clear();
		Inventory inven = Inven.GetComponent<Inventory>();
		Machine.AttachInventory = inven.CurrentInventory;
		UIManager.Instance.Inventory.obj.SetActive ( true );
		inven.Activate();

		inven.ViewCharacterWindow(false);

		DisplayCompareItemStat(false, false, false);
	}

	/// <summary>
	/// Switches pages when a tab is clicked. It returns at once if the clicked tab is already the
	/// current page, so a second click keeps the registered items. A name that matches no tab still
	/// resets the page but leaves CurrentPage and Machine as they were.
	/// </summary>
	private void ShowPage(MessageArg _arg) 
	{
		if (_arg.gameObject.name.Contains( "LevelUpTab" )) {
			if(CurrentPage == eSmithyPage.eLevelUp) { return; }
		}
		else if (_arg.gameObject.name.Contains( "EnhanceTab" )) {
			if(CurrentPage == eSmithyPage.eEnhance) { return; }
		}
		else if (_arg.gameObject.name.Contains( "MixTab" )) {
			if(CurrentPage == eSmithyPage.eMix) { return; }
		}
		else if (_arg.gameObject.name.Contains( "UpgradeTab" )) {
			if(CurrentPage == eSmithyPage.eUpgrade) { return; }
		}
		else if (_arg.gameObject.name.Contains( "TranscendenceTab" )) {
			if(CurrentPage == eSmithyPage.eTranscendence) { return; }
		}

		// Must run before Machine is swapped, so the old page's items are released from the old
		// page's machine.
		CurrentPageReset();

		if (_arg.gameObject.name.Contains( "LevelUpTab" )) {
			CurrentPage = eSmithyPage.eLevelUp;
			Machine = LevelUpMachine;
		}
		else if (_arg.gameObject.name.Contains( "EnhanceTab" )) {
			if(CurrentPage == eSmithyPage.eEnhance) { return; }
			CurrentPage = eSmithyPage.eEnhance;
			Machine = EnhanceMachine;
		}
		else if (_arg.gameObject.name.Contains( "MixTab" )) {
			CurrentPage = eSmithyPage.eMix;
			Machine = MixMachine;
		}
		else if (_arg.gameObject.name.Contains( "UpgradeTab" )) {
			CurrentPage = eSmithyPage.eUpgrade;
			Machine = UpgradeMachine;
		}
		else if (_arg.gameObject.name.Contains( "TranscendenceTab" )) {
			CurrentPage = eSmithyPage.eTranscendence;
			Machine = TranscendenceMachine;
		}

		// Hides all five pages first; the switch below then shows only the current one.
		LevelUpPage.SetActive(false);
		EnhancePage.SetActive(false);
		MixPage.SetActive(false);
		UpgradePage.SetActive(false);
		TranscendencePage.SetActive(false);

		switch (CurrentPage) {
		case eSmithyPage.eLevelUp:
			currentPageInfo = LevelUpPageInfo;
			break;
		case eSmithyPage.eEnhance:
			currentPageInfo = EnhancePageInfo;
			break;
		case eSmithyPage.eMix:
			currentPageInfo = MixPageInfo;
			break;
		case eSmithyPage.eUpgrade:
			currentPageInfo = UpgradePageInfo;
			break;
		case eSmithyPage.eTranscendence:
			currentPageInfo = TranscendencePageInfo;
			break;
		}
		currentPageInfo.gameObject.SetActive(true);

		RefreshInfo();
	}

	
	/// <summary>
	/// Redraws the current page from the machine's slots, with one branch for a filled base slot
	/// and one for an empty one. While the base slot is empty, the start button shows its label and
	/// its collider is off, so it can't be pressed. It does nothing if the inventory component is
	/// missing.
	/// </summary>
	private void RefreshInfo()
	{
		Inventory inven = Inven.GetComponent<Inventory>();

		if(inven == null) {
			return;
		}

		// Inventory order is refreshed before the page's values are drawn.
		inven.ArrangeAllInven();

		//item stat
		DisplayCompareItemStat(false, false, false);

		// Level-up shows the base's level and its current stats; the predicted stats come later
		// from DisplayItemExpGauge as materials are picked.
		if (CurrentPage == eSmithyPage.eLevelUp) {
			if(Machine.BaseEntity != null) {
				currentPageInfo.lItemLevel.text = Machine.BaseEntity.ItemLevel.ToString();
				inven.ItemDisplay(CurrentPage, true, Machine.BaseEntity);
				inven.SetSmithyComment (StringTable.Get (148));

				UpdateCurrentItemStat(Machine.BaseEntity);
				DisplayCompareItemStat(true, true);
			} else {
				InitExp();	//경험치는 항상 초기화
				// Returns at once here because the base slot is empty; the gauge labels are
				// cleared directly below.
				DisplayItemExpGauge();
				currentPageInfo.lItemLevel.text = "";
				currentPageInfo.lItemExp.text = "-";
				currentPageInfo.lExpGauge.value = 0.0f;
				inven.ItemDisplay(CurrentPage, false, null);
				inven.UpdateItemCount();
				
				inven.SetSmithyComment (string.Format( StringTable.Get ( 149 ), StringTable.Get ( 106 ) ));

				DisplayCompareItemStat(true, false);

				//Select Btn
				currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( true );
				// With the collider off the button takes no clicks, and the visible label marks it
				// as waiting for an item.
				currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = false;
			}
		}
		else if (CurrentPage == eSmithyPage.eEnhance) {
			if(Machine.BaseEntity != null) {
				// The enchant cost of the base's class and level: its gold and weapon stones, which
				// the reply takes off as shown here.
				string enchantGold = "0";
				string enchantHeavenStone = "0";
				int heavenStoneType = 0;
				DataManager.Instance.GetEnchantCost(ref enchantGold, ref enchantHeavenStone, ref heavenStoneType, Machine.BaseEntity.ItemClass, Machine.BaseEntity.ItemLevel);
				currentPageInfo.lItemLevel.text = Machine.BaseEntity.ItemLevel.ToString();
				currentPageInfo.GoldPrice.text = enchantGold;
				currentPageInfo.HeavenPrice.text = enchantHeavenStone;
				// The price labels hold plain numbers, and int.Parse reads them back for the
				// balance check. Red marks a price the player can't pay.
				if (false == UIShopManager.Instance.IsEnoughGold(int.Parse(currentPageInfo.GoldPrice.text))) {
					currentPageInfo.GoldPrice.color = new Color(1.0f, 0, 0);
				}
				if (false == UIShopManager.Instance.IsEnoughWpnHeavenStone(int.Parse(currentPageInfo.HeavenPrice.text))) {
					currentPageInfo.HeavenPrice.color = new Color(1.0f, 0, 0);
				}

				inven.ItemDisplay(CurrentPage, true, Machine.BaseEntity);
				inven.UpdateItemCount();

				// The start button takes a press once the material is in too.
				currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( !Machine.IsComplete() );
				currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = Machine.IsComplete();

				UpdateCurrentItemStat(Machine.BaseEntity);
				DisplayCompareItemStat(true, true);
			} else {
				// Without a base item the page's labels are emptied by PageInfo.ClearPage.
				currentPageInfo.ClearPage();

				inven.ItemDisplay(CurrentPage, false, null);
				inven.UpdateItemCount();

				DisplayCompareItemStat(true, false);

				//Select Btn
				currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( true );
				currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = false;
			}
		}
		else if (CurrentPage == eSmithyPage.eMix) {
			if(Machine.BaseEntity != null) {
				// The mix cost comes from the base item's type, worked out from its item code, and
				// its class.
				currentPageInfo.GoldPrice.text = DataManager.Instance.GetCombineCost(DataManager.Instance.WhatType(Machine.BaseEntity.ItemCode),
				                                                                     Machine.BaseEntity.ItemClass).ToString();
				if (false == UIShopManager.Instance.IsEnoughGold(int.Parse(currentPageInfo.GoldPrice.text))) {
					currentPageInfo.GoldPrice.color = new Color(1.0f, 0, 0);
				}

				// Mix can start once a material is in; a base item alone leaves the button off.
				if(Machine.MaterialEntity != null) {
					currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( false );
					currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = true;
				} else {
					currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( true );
					currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = false;
				}
				inven.ItemDisplay(CurrentPage, true, null);
				inven.UpdateItemCount();
				inven.SetSmithyComment (string.Format( StringTable.Get ( 149 ), StringTable.Get ( 313 ) ));

			} else {
				currentPageInfo.GoldPrice.text = "";
				currentPageInfo.GoldPrice.color = new Color(1, 1, 1);

				inven.ItemDisplay(CurrentPage, false, null);
				inven.UpdateItemCount();
				inven.SetSmithyComment (string.Format( StringTable.Get ( 149 ), StringTable.Get ( 313 ) ));

				//Select Btn
				currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( true );
				currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = false;
			}
		}

		else if (CurrentPage == eSmithyPage.eUpgrade) {
			if(Machine.BaseEntity != null) {
				// Upgrade gold and stone costs come from the SmithData row for the base item's
				// type and class.
				SmithData smithData = DataManager.Instance.GetSmithData(Machine.BaseEntity.type, Machine.BaseEntity.ItemClass);
				currentPageInfo.GoldPrice.text = smithData.GradeUpCost.ToString();
				currentPageInfo.HeavenPrice.text = smithData.HeavenStoneCost.ToString();
				if (false == UIShopManager.Instance.IsEnoughGold(int.Parse(currentPageInfo.GoldPrice.text))) {
					currentPageInfo.GoldPrice.color = new Color(1.0f, 0, 0);
				}

				// If the stone icon has no UISprite the method returns here, leaving the button
				// and stat panels as they were.
				UISprite heavenSprite = currentPageInfo.HeavenPrice.transform.parent.FindChild("Image_Heavenstone").GetComponent<UISprite>();
				if(null == heavenSprite) return;
				// HeavenStoneType picks the stone icon and the balance checked: 1 weapon, 2 armor,
				// 3 accessory. Any other value changes neither icon nor colour.
				switch(smithData.HeavenStoneType) {
				case 1:
					heavenSprite.spriteName = "icn_wpnHeavenstone";
					if (false == UIShopManager.Instance.IsEnoughWpnHeavenStone(int.Parse(currentPageInfo.HeavenPrice.text))) {
						currentPageInfo.HeavenPrice.color = new Color(1.0f, 0, 0);
					}
					break;
				case 2:
					heavenSprite.spriteName = "icn_ArmHeavenstone";
					if (false == UIShopManager.Instance.IsEnoughArmHeavenStone(int.Parse(currentPageInfo.HeavenPrice.text))) {
						currentPageInfo.HeavenPrice.color = new Color(1.0f, 0, 0);
					}
					break;
				case 3:
					heavenSprite.spriteName = "icn_AccHeavenstone";
					if (false == UIShopManager.Instance.IsEnoughAccHeavenStone(int.Parse(currentPageInfo.HeavenPrice.text))) {
						currentPageInfo.HeavenPrice.color = new Color(1.0f, 0, 0);
					}
					break;
				}

				// Upgrade needs only the base item, so the button is enabled here without a
				// material.
				currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( false );
				currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = true;
				inven.ItemDisplay(CurrentPage, true, null);
				inven.UpdateItemCount();
				inven.SetSmithyComment (string.Format( StringTable.Get ( 149 ), StringTable.Get ( 331 ) ));

				//result item stat
				CItem resultItemEntity = null;
				WeaponData_TorraLor currentWpnData;
				WeaponData_TorraLor nextWpnData;
				ArmorData_TorraLor currentArmData;
				ArmorData_TorraLor nextArmData;
				AccessoryData_TorraLor currentAccData;
				AccessoryData_TorraLor nextAccData;
				// Builds a preview of the upgrade result for the after-stat panel: the data row
				// for the base's code gives UpgradeItemCode, whose row makes a level-1 CItem with
				// ISN -1. For any other type the preview stays null and UpdateAfterItemStat falls
				// back to the base item.
				switch(Machine.BaseEntity.type) {
				case ItemType.eWeapon:
					currentWpnData = DataManager.Instance.GetWeaponData_Code(Machine.BaseEntity.ItemCode);
					nextWpnData = DataManager.Instance.GetWeaponData_Code(currentWpnData.UpgradeItemCode);
					resultItemEntity = new CItem(-1L, nextWpnData.Code, nextWpnData.Class, 1, nextWpnData.EquipCharacterIdx, DataManager.Instance.WhatType(nextWpnData.Code));
					break;
				case ItemType.eArmor:
					currentArmData = DataManager.Instance.GetArmorData_Code(Machine.BaseEntity.ItemCode);
					nextArmData = DataManager.Instance.GetArmorData_Code(currentArmData.UpgradeItemCode);
					resultItemEntity = new CItem(-1L, nextArmData.Code, nextArmData.Class, 1, nextArmData.EquipCharacterIdx, DataManager.Instance.WhatType(nextArmData.Code));
					break;
				case ItemType.eAccessory:
					currentAccData = DataManager.Instance.GetAccessoryData_Code(Machine.BaseEntity.ItemCode);
					nextAccData = DataManager.Instance.GetAccessoryData_Code(currentAccData.UpgradeItemCode);
					resultItemEntity = new CItem(-1L, nextAccData.Code, nextAccData.Class, 1, nextAccData.EquipCharacterIdx, DataManager.Instance.WhatType(nextAccData.Code));
					break;
				}
				UpdateCurrentItemStat(Machine.BaseEntity);
				UpdateAfterItemStat(resultItemEntity);
				DisplayCompareItemStat(true, true, true);
			} else {
				currentPageInfo.GoldPrice.text = "";
				currentPageInfo.HeavenPrice.text = "";
				currentPageInfo.GoldPrice.color = new Color(1, 1, 1);
				currentPageInfo.HeavenPrice.color = new Color(1, 1, 1);
				
				inven.ItemDisplay(CurrentPage, false, null);
				inven.UpdateItemCount();
				inven.SetSmithyComment (string.Format( StringTable.Get ( 149 ), StringTable.Get ( 331 ) ));

				DisplayCompareItemStat(true, false);

				//Select Btn
				currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( true );
				currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = false;
			}
		}
		else if (CurrentPage == eSmithyPage.eTranscendence) {
			if(Machine.BaseEntity != null) {
				// Transcendence keeps the level and raises only the cap by OverLV. For example,
				// level 30 with a cap of 30 and OverLV 5 shows "30/30" now and "30/35" after.
				SmithData smithData = DataManager.Instance.GetSmithData(Machine.BaseEntity.type, Machine.BaseEntity.ItemClass);

				currentPageInfo.tCurrentLevel.text = (Machine.BaseEntity.ItemLevel).ToString();
				currentPageInfo.tCurrentMaxLevel.text = "/" + Machine.BaseEntity.ItemLevel_Max.ToString();
				currentPageInfo.tNextLevel.text = (Machine.BaseEntity.ItemLevel).ToString();
				currentPageInfo.tNextMaxLevel.text = "/" + (Machine.BaseEntity.ItemLevel_Max + smithData.OverLV).ToString();
				currentPageInfo.GoldPrice.text = smithData.OverLVCost.ToString();
				if (false == UIShopManager.Instance.IsEnoughGold(int.Parse(currentPageInfo.GoldPrice.text))) {
					currentPageInfo.GoldPrice.color = new Color(1.0f, 0, 0);
				}

				inven.ItemDisplay(CurrentPage, true, Machine.BaseEntity);
				inven.UpdateItemCount();
				inven.SetSmithyComment (string.Format( StringTable.Get ( 149 ), StringTable.Get ( 320 ) ));

				if(Machine.MaterialEntity != null) {
					currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( false );
					currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = true;
				} else {
					currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( true );
					currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = false;
				}
			} else {
				currentPageInfo.GoldPrice.text = "";
				currentPageInfo.GoldPrice.color = new Color(1, 1, 1);

				inven.ItemDisplay(CurrentPage, false, null);
				inven.UpdateItemCount();
				inven.SetSmithyComment (string.Format( StringTable.Get ( 149 ), StringTable.Get ( 320 ) ));

				//Select Btn
				currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( true );
				currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = false;
			}
		}
	}
	
	//강화포인트
	private void _GetEnchantRate(ref int point, int mainClass, int subClass) 
	{
		// Thin wrappers over DataManager. Enhance failure, AddToAddExp, UpdateLevelUpInfo and
		// DeleteSelectedItem use them to get per-material points and gold.
		DataManager.Instance.GetEnchantRate(ref point, mainClass, subClass);
	}

	private void _GetEnchantRateGold(ref int gold, int mainClass, int subClass) 
	{
		DataManager.Instance.GetEnchantRateGold(ref gold, mainClass, subClass);
	}

	private int _GetEnchantCostGold(int mainClass, int lev)
	{
		return DataManager.Instance.GetEnchantCostGold(mainClass, lev);
	}

	/// <summary>
	/// Returns the current SmithyState unchanged for a null item. Otherwise the machine takes the
	/// item, and the RegistType it returns tells which slot; the matching coroutine then checks it.
	/// Unity runs a started coroutine up to its first yield before StartCoroutine returns, so the
	/// state returned here can already be the warning a failed check set.
	/// </summary>
	public ESmithyState RegistItem(CItem item, bool isLevelUp = false)
	{
		if(item == null) {
			return SmithyState;
		}
		// Captured before Regist because Regist can replace the material, and the old one must be
		// unmarked in the inventory.
		CItem prevSubItem = Machine.MaterialEntity;
		RegistType registResult = Machine.Regist(item);
		if(RegistType.eBase == registResult) {
			if(null == mainRegistCoroutine) {
				mainRegistCoroutine = StartCoroutine(_RegistMainItem(item, isLevelUp));
			}
		} else { //SubItem
			// While an earlier material check is still waiting, the new item stays in the machine
			// unchecked and the state is forced to Close.
			if(null == subRegistCoroutine) {
				if(null != prevSubItem) {
					Inventory inven = Inven.GetComponent<Inventory>();
					inven.GetInventory[(int)prevSubItem.type].UnRegistMaterial(prevSubItem.ISN);
				}
				subRegistCoroutine = StartCoroutine(_RegistSubItem(item));
			} else {
				SmithyState = ESmithyState.ESmithyState_Close;
			}
		}
		return SmithyState;
	}

	/// <summary>
	/// Checks a new base item against the page's rules. On a failed check it takes the item back
	/// out, shows a box and polls SmithyState once per frame. If the box's OK set Close, the
	/// coroutine ends with the slot empty. If something else changed the state, the item is
	/// registered again. A passing item gets its slot card, a page refresh and, in level-up, the
	/// inventory's multi-select.
	/// </summary>
	private IEnumerator _RegistMainItem(CItem item, bool isLevelUp = false)
	{
		// Looked up before any wait, because the slot card is built from it at the end.
		DBInfomation_TorraLor itemInfo = DataManager.Instance.GetData(item.ItemCode);

		if(eSmithyPage.eLevelUp == CurrentPage) {
			SmithData mainSmithData = DataManager.Instance.GetSmithData(Machine.BaseEntity.type, Machine.BaseEntity.ItemClass);
			// Level-up refuses an item already at its maximum level.
			if(item.ItemLevel >= item.ItemLevel_Max) {
				RegistType registResult = Machine.UnRegist(item);
				
				MessageBox.Show(null, StringTable.Get(167), true, 
				                delegate {
					SmithyState = ESmithyState.ESmithyState_Close;				
				});
				SmithyState = ESmithyState.ESmithyState_NoMoreEnchant;
				// Waits one frame at a time until the box's delegate, or other code, moves the
				// state on.
				while(ESmithyState.ESmithyState_NoMoreEnchant == SmithyState) {
					yield return null;
				}
				mainRegistCoroutine = null;
				if(ESmithyState.ESmithyState_Close == SmithyState) {
					yield break;
				}
				// Reached only when the state left the warning value without becoming Close; the
				// item goes back into the machine.
				RegistType registResult2 = Machine.Regist(item);
				SmithyState = ESmithyState.ESmithyState_Close;
			} 
		}
		else if(eSmithyPage.eMix == CurrentPage) {
			// Mix needs the base item's class to equal the material's class when a material is
			// already in.
			if(null != Machine.MaterialEntity) {
				if(item.ItemClass != Machine.MaterialEntity.ItemClass) {
					RegistType registResult = Machine.UnRegist(item);
					
					MessageBox.Show(null, StringTable.Get(164), true, 
					                delegate {
						SmithyState = ESmithyState.ESmithyState_Close;				
					});
					SmithyState = ESmithyState.ESmithyState_WarningMixClass;
					
					while(ESmithyState.ESmithyState_WarningMixClass == SmithyState) {
						yield return null;
					}
					mainRegistCoroutine = null;
					if(ESmithyState.ESmithyState_Close == SmithyState) {
						yield break;
					}
					RegistType registResult2 = Machine.Regist(item);
					SmithyState = ESmithyState.ESmithyState_Close;
				}
			}
			SmithData mainSmithData = DataManager.Instance.GetSmithData(Machine.BaseEntity.type, Machine.BaseEntity.ItemClass);
			// The base item must have reached MaxLV from the SmithData row for its type and class.
			// For example, with MaxLV 30, an item at level 29 is refused and one at level 30 is
			// accepted.
			if(item.ItemLevel < mainSmithData.MaxLV) {
				RegistType registResult = Machine.UnRegist(item);
				
				MessageBox.Show(null, string.Format(StringTable.Get(166), StringTable.Get(313) ), true, 
				                delegate {
					SmithyState = ESmithyState.ESmithyState_Close;				
				});
				SmithyState = ESmithyState.ESmithyState_WarningLowLevel;
				
				while(SmithyState == ESmithyState.ESmithyState_WarningLowLevel) {
					yield return null;
				}
				mainRegistCoroutine = null;
				if(ESmithyState.ESmithyState_Close == SmithyState) {
					yield break;
				}
				RegistType registResult2 = Machine.Regist(item);
				SmithyState = ESmithyState.ESmithyState_Close;
			}
		}
		else if(eSmithyPage.eUpgrade == CurrentPage) {
			SmithData mainSmithData = DataManager.Instance.GetSmithData(Machine.BaseEntity.type, Machine.BaseEntity.ItemClass);
			// Upgrade applies the same MaxLV rule as mix.
			if(item.ItemLevel < mainSmithData.MaxLV) {
				RegistType registResult = Machine.UnRegist(item);
				
				MessageBox.Show(null, string.Format(StringTable.Get(166), StringTable.Get(331) ), true, 
				                delegate {
					SmithyState = ESmithyState.ESmithyState_Close;				
				});
				SmithyState = ESmithyState.ESmithyState_WarningLowLevel;
				
				while(SmithyState == ESmithyState.ESmithyState_WarningLowLevel) {
					yield return null;
				}
				mainRegistCoroutine = null;
				if(ESmithyState.ESmithyState_Close == SmithyState) {
					yield break;
				}
				RegistType registResult2 = Machine.Regist(item);
				SmithyState = ESmithyState.ESmithyState_Close;
			}
		}
		else if(eSmithyPage.eTranscendence == CurrentPage) {
			SmithData mainSmithData = DataManager.Instance.GetSmithData(Machine.BaseEntity.type, Machine.BaseEntity.ItemClass);
			// Transcendence refuses a base item whose raised cap already reached MaxOverLV.
			if (Machine.BaseEntity.ItemLevel_Max >= mainSmithData.MaxOverLV)
			{
				RegistType registResult = Machine.UnRegist(item);

				string message = StringTable.Get (181);
				// The message's "{0}" is replaced by "{{Word}}" rather than filled with a value.
				string replaceString = message.Replace("{0}", "{{Word}}");
				
				MessageBox.Show(null, replaceString, true, 
				                delegate {
					SmithyState = ESmithyState.ESmithyState_Close;				
				});
				SmithyState = ESmithyState.ESmithyState_WarningLowLevel;
				
				while(SmithyState == ESmithyState.ESmithyState_WarningLowLevel) {
					yield return null;
				}
				mainRegistCoroutine = null;
				if(ESmithyState.ESmithyState_Close == SmithyState) {
					yield break;
				}
				RegistType registResult2 = Machine.Regist(item);
				SmithyState = ESmithyState.ESmithyState_Close;
			}
		}

		// Only the enhance success path passes true. The level is raised here, after the checks,
		// so the card below already shows the new level; an item at level 4 shows as 5.
		if (isLevelUp)
			item.ItemLevel += 1;

		//Slot Image register
		ItemCard itemCard = currentPageInfo.BasicSlot.GetComponent<ItemCard>();
		if(null == itemCard) yield break;
		InGameData.CreateItemCard(itemCard, item, itemInfo);
		CurrentPopItem = (int)Machine.BaseEntity.type;

		//Refresh Info
		RefreshInfo();

		// Seeds the experience gauge from the base's level, experience and class, then lets the
		// inventory select several materials, up to the LEVEL_UP_MAX limit.
		if(CurrentPage == eSmithyPage.eLevelUp) {
			SetOriginalExp(Machine.BaseEntity.ItemLevel, Machine.BaseEntity.ItemExp, Machine.BaseEntity.ItemClass);
			Inventory inven = Inven.GetComponent<Inventory>();
			inven.StartMultiSelect();
			inven.SetMultiSelectMaxType(Inventory.eMULTI_SELECT_MAXTYPE.LEVEL_UP_MAX);
		}
		// The slot takes another item from the next frame on, as the pet's slots do.
		yield return null;
		mainRegistCoroutine = null;
	}
	
	/// <summary>
	/// Checks a new material against the base item; the waiting pattern is the same as
	/// _RegistMainItem's. The material must have the same type as the base. Transcendence also
	/// needs the same item code, and other pages need the same class and a level of at least MaxLV.
	/// It assumes a base item is already in the machine.
	/// </summary>
	private IEnumerator _RegistSubItem(CItem item)
	{
		DBInfomation_TorraLor itemInfo = DataManager.Instance.GetData(item.ItemCode);

		if(item.type != Machine.BaseEntity.type) {
			RegistType registResult = Machine.UnRegist(item);
			
			MessageBox.Show(null, StringTable.Get(165), true, 
			                delegate {
				SmithyState = ESmithyState.ESmithyState_Close;				
			});
			SmithyState = ESmithyState.ESmithyState_DifferenceType;
		
			while(ESmithyState.ESmithyState_DifferenceType == SmithyState) {
				yield return null;
			}
			subRegistCoroutine = null;
			if(ESmithyState.ESmithyState_Close == SmithyState) {
				yield break;
			}
			RegistType registResult2 = Machine.Regist(item);
			SmithyState = ESmithyState.ESmithyState_Close;
		}

		if(CurrentPage == eSmithyPage.eTranscendence) {
			if(item.ItemCode != Machine.BaseEntity.ItemCode) {
				RegistType registResult = Machine.UnRegist(item);
				
				MessageBox.Show(null, StringTable.Get(169), true, 
				                delegate {
					SmithyState = ESmithyState.ESmithyState_Close;			
				});
				SmithyState = ESmithyState.ESmithyState_Warning;
				// The top bar fades while the transcendence warning is up, and both exits below
				// undo it.
				UITopBar.Instance.IsFadeOut(true);
			
				while(ESmithyState.ESmithyState_Warning == SmithyState) {
					yield return null;
				}
				subRegistCoroutine = null;
				if(ESmithyState.ESmithyState_Close == SmithyState) {
					UITopBar.Instance.IsFadeOut(false);
					yield break;
				}
				UITopBar.Instance.IsFadeOut(false);
				RegistType registResult2 = Machine.Regist(item);
				SmithyState = ESmithyState.ESmithyState_Close;
			}
		}

		else {
			if(item.ItemClass != Machine.BaseEntity.ItemClass) {
				RegistType registResult = Machine.UnRegist(item);
				
				MessageBox.Show(null, StringTable.Get(164), true,
				                delegate {
					SmithyState = ESmithyState.ESmithyState_Close;				
				});
				SmithyState = ESmithyState.ESmithyState_WarningMixClass;
								
				while(SmithyState == ESmithyState.ESmithyState_WarningMixClass) {
					yield return null;
				}
				subRegistCoroutine = null;
				if(ESmithyState.ESmithyState_Close == SmithyState) {
					yield break;
				}
				RegistType registResult2 = Machine.Regist(item);
				SmithyState = ESmithyState.ESmithyState_Close;
			}
			
			// The SmithData row comes from the machine's material, which is the item just
			// registered.
			SmithData subSmithData = DataManager.Instance.GetSmithData(Machine.MaterialEntity.type, Machine.MaterialEntity.ItemClass);
			// Same rule as the base item's: with MaxLV 30, a material at level 29 is refused.
			if(item.ItemLevel < subSmithData.MaxLV) {
				RegistType registResult = Machine.UnRegist(item);
				
				MessageBox.Show(null, StringTable.Get(168), true, 
				                delegate {
					SmithyState = ESmithyState.ESmithyState_Close;				
				});
				SmithyState = ESmithyState.ESmithyState_WarningLowLevel;
				
				while(SmithyState == ESmithyState.ESmithyState_WarningLowLevel) {
					yield return null;
				}
				subRegistCoroutine = null;
				if(ESmithyState.ESmithyState_Close == SmithyState) {
					yield break;
				}
				RegistType registResult2 = Machine.Regist(item);
				SmithyState = ESmithyState.ESmithyState_Close;
			}
		}
		
		//Slot Image register
		ItemCard itemCard = currentPageInfo.StuffSlot.GetComponent<ItemCard>();
		if(null == itemCard) yield break;
		InGameData.CreateItemCard(itemCard, item, itemInfo);
		// CurrentPopItem now points at the material's type list.
		CurrentPopItem = (int)Machine.MaterialEntity.type;
		
		//Refresh Info
		RefreshInfo();
		yield return null;
		subRegistCoroutine = null;
	}

	// clear smith slot
	public void ClearSmithSlot()
	{
		// Base slot first, then material, each through UnRegistItem so cards and the page are
		// updated.
		UnRegistItem(Machine.BaseEntity);
		UnRegistItem(Machine.MaterialEntity);
	}

	/// <summary>
	/// Takes an item out of the machine and resets the card of the slot it left; a base item also
	/// brings the inventory view back. Level-up also cancels the multi-select that the base item
	/// started, and the page is always redrawn. A null item is ignored.
	/// </summary>
	public void UnRegistItem(CItem item)
	{
		if(item == null) {
			return;
		}
		RegistType registResult = Machine.UnRegist(item);

		if(RegistType.eBase == registResult) {
			ItemCard itemCard = currentPageInfo.BasicSlot.GetComponent<ItemCard>();
			// If the slot has no ItemCard the method returns here, skipping the multi-select
			// cancel and the redraw.
			if(null == itemCard) return;
			Inventory inventory = Inven.GetComponent<Inventory>();
			UIManager.Instance.Inventory.obj.SetActive ( true );
			inventory.Activate();
			inventory.ViewCharacterWindow(false);
			itemCard.SlotDescript.SetActive(true);
		} else {
			ItemCard itemCard = currentPageInfo.StuffSlot.GetComponent<ItemCard>();
			if(null == itemCard) return;
			itemCard.SlotDescript.SetActive(true);
		}
		if (CurrentPage == eSmithyPage.eLevelUp){
			Inventory inven = Inven.GetComponent<Inventory>();
			inven.CancelMultiSelect();
		}

		RefreshInfo();
	}
	
	//재화 체크	
	private bool CheckGoldAndHeavenStone(out int index, PageInfo inPage)
	{
		// Returns false with index 1 when gold is short and 2 when weapon stones are short, and
		// true with index -1 otherwise. On a shortfall it shows a NotEnoughBox and empties both
		// slots and the inventory registration. Level-up checks only while both slots are filled,
		// mix only while a base is in, and other pages always pass.
		string message = string.Empty;
		index = -1;

		Inventory inven = Inven.GetComponent<Inventory>();
		// 레벨업
		if (CurrentPage == eSmithyPage.eLevelUp) {
			// 재료가 올라가 있는 경우
			if (Machine.MaterialEntity != null) {

				// 강화대상이 올라가 있는 경우
				if (Machine.BaseEntity != null) {

					//레벨업 비용
					string playNowGold = "0";
					string playNowHeavenStone = "0";
					int wpnHeavenStoneType = 0;
					DataManager.Instance.GetEnchantCost(ref playNowGold, ref playNowHeavenStone, ref wpnHeavenStoneType, Machine.BaseEntity.ItemClass, Machine.BaseEntity.ItemLevel);
					// Fixed at 1, so each cost equals the table value; a gold cost of "1200" stays
					// 1200.
					int multiCount = 1;

					int goldCost = (int.Parse(playNowGold) * multiCount);
					playNowGold = goldCost.ToString();

					int wpnHeavenStoneCost = (int.Parse(playNowHeavenStone) * multiCount);
					playNowHeavenStone = wpnHeavenStoneCost.ToString();

					if (false == UIShopManager.Instance.IsEnoughGold(int.Parse(playNowGold))) {
						index = 1;
						NotEnoughBox MessegeBox = NotEnoughBox.Show(eSaleType.Gold, null, StringTable.Get(384), true, GameObject.Find(GlobalRes.strUIMain) );
						UnRegistItem ( Machine.BaseEntity );
						UnRegistItem ( Machine.MaterialEntity );
						Machine.Clear();
						inven.UnRegist();
						return false;
					}

					if (false == UIShopManager.Instance.IsEnoughWpnHeavenStone(int.Parse(playNowHeavenStone))) {
						index = 2;
						NotEnoughBox MessegeBox = NotEnoughBox.Show(eSaleType.HeavenStone, null, StringTable.Get(384), true, GameObject.Find(GlobalRes.strUIMain) );
						UnRegistItem ( Machine.BaseEntity );
						UnRegistItem ( Machine.MaterialEntity );
						Machine.Clear();
						inven.UnRegist();
						return false;
					}
				}
			}
		} else if (CurrentPage == eSmithyPage.eMix) {
			// Mix writes the recomputed cost into the page's gold label before checking it.
			if (Machine.BaseEntity != null) {
				inPage.GoldPrice.text = DataManager.Instance.GetCombineCost(
					DataManager.Instance.WhatType(Machine.BaseEntity.ItemCode),
					Machine.BaseEntity.ItemClass).ToString();
				
				if (false == UIShopManager.Instance.IsEnoughGold (int.Parse (inPage.GoldPrice.text))) {
					index = 1;
					NotEnoughBox MessegeBox = NotEnoughBox.Show(eSaleType.Gold, null, StringTable.Get(384), true, GameObject.Find(GlobalRes.strUIMain) );
					UnRegistItem ( Machine.BaseEntity );
					UnRegistItem ( Machine.MaterialEntity );
					Machine.Clear();
					inven.UnRegist();

					return false;
				}
			}
		}
		return true;
	}

	private void StartBtn(MessageArg _arg)
	{
		// Presses are ignored until the previous request's result popup has cleared bRequestFlag.
		if(false == bRequestFlag) {
			int index = -1;
			int multiEnchant = 0;

			Inventory inven = Inven.GetComponent<Inventory>();

			//비용체크
			if(!CheckGoldAndHeavenStone(out index, currentPageInfo))
			{
				// The follow-up box shows the same message with the gold name for index 1 and the
				// stone name for index 2; its OK opens the item shop.
				if(index == 1) {
					MessageBox.Show(null, string.Format(StringTable.Get(175), StringTable.Get(106)), true,
					                delegate {
						GameClient.Instance.PushStage(UIStats.e_ITEMSHOP);
					},
					                delegate {});
				} else if(index == 2) {
					MessageBox.Show(null, string.Format(StringTable.Get(175), StringTable.Get(117)), true,
					                delegate {
						GameClient.Instance.PushStage(UIStats.e_ITEMSHOP);
					},
					                delegate {});
				}
				return;
			}

			// Hands UIShopManager the GetItem overload for this page before Machine.Start, so the
			// reply is handled by the matching overload.
			if(CurrentPage == eSmithyPage.eLevelUp) {
				UIShopManager.Instance.CallBackMakeItemLevelUp = GetItem;
			} else if(CurrentPage == eSmithyPage.eEnhance) {
				UIShopManager.Instance.CallBackMakeItemEnhance = GetItem;
			} else if(CurrentPage == eSmithyPage.eMix) {
				UIShopManager.Instance.CallBackMakeItemMix = GetItem;
			} else if(CurrentPage == eSmithyPage.eUpgrade) {
				UIShopManager.Instance.CallBackMakeItemUpgrade = GetItem;
			} else if(CurrentPage == eSmithyPage.eTranscendence) {
				UIShopManager.Instance.CallBackMakeItemTranscendence = GetItem;
			}
			// Set before the request so repeated presses and CloseCheckPopup are held off until
			// the result popup clears it.
			bRequestFlag = true;
			UITopBar.Instance.IsFadeOut(true);
			Machine.Start();
		}
	}

	/// <summary>
	/// Level-up and transcendence show the status popup after their own card effects; enhance, mix
	/// and upgrade play the blacksmith NPC animation.
	/// </summary>
	public void StartAni()
	{
		Inventory inven = Inven.GetComponent<Inventory>();

		if(CurrentPage == eSmithyPage.eLevelUp || CurrentPage == eSmithyPage.eTranscendence) {
			StartCoroutine(Instance.Shop_ShopPopup());
		} else {
            StartCoroutine(Instance.PlayNPCAnimation());
		}
	}

	private void ClickBaseSlot(MessageArg _arg) 
	{
		if(Machine.BaseEntity == null) {
			return;
		}
		// Only the object named after the base item's ISN opens the popup, so clicks on other
		// children are ignored.
		if(_arg.gameObject.name != Machine.BaseEntity.ISN.ToString()) {
			return;
		}
		CurrentPopItem = (int)Machine.BaseEntity.type;

		Inventory inven = Inven.GetComponent<Inventory>();
		inven.GetInventory[(int)Machine.BaseEntity.type].OnPopup(_arg);
	}
	
	private void ClickStuffSlot(MessageArg _arg) 
	{
		if(Machine.MaterialEntity == null) {
			return;
		}
		if(_arg.gameObject.name != Machine.MaterialEntity.ISN.ToString()) {
			return;
		}
		CurrentPopItem = (int)Machine.MaterialEntity.type;

		Inventory inven = Inven.GetComponent<Inventory>();
		inven.GetInventory[(int)Machine.MaterialEntity.type].OnPopup(_arg);
	}
	
	private void MixFail()
	{
	}

	/// <summary>
	/// Handles the level-up reply. The gold balance is taken from the reply before the result is
	/// checked, so it updates even when the request failed. On success the server's level and
	/// experience are written into the base item, which leaves the slot. If it is below its cap it
	/// is kept in reRegist so that CloseCheckPopup puts it back.
	/// </summary>
	private void GetItem(HttpGameServer.ProtocolLevelup.Res _res)
	{
		this.bReceivedResult = true;
		CItem item = Machine.BaseEntity;
		Inventory inventory = Inven.GetComponent<Inventory>();
		
		DummyDataManager.Instance.GameUser.m_nGold = _res.remainGold;

		// Any code other than 1 shows a fixed message and stops here, after the gold update.
		if(_res.resultCode != 1) {
			MessageBox.Show(null, "네트워크 실패", true, 
			                delegate {});
			return;
		}
		bResult = true;
		
		// Written before UnRegistItem on the same object that the reRegist and GiveItem fields
		// keep afterwards.
		item.ItemLevel = _res.level;
		item.ItemExp = _res.exp;
		UnRegistItem(Machine.BaseEntity);
		inventory.UnRegist();
		inventory.preEquipedCharacterCode = InGameData.CharItemInfo.Character.Code;
		CurrentPopItem = (int)item.type;
		
		if(item.ItemLevel != item.ItemLevel_Max) {
			reRegist = item;
		}

		UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
		CallBackResult(System.Convert.ToBoolean(_res.resultCode), item);
		GiveItem = item;
		// Activate is wrapped in saving and restoring InventoryCurrentPage, so the inventory tab
		// the player was on stays selected.
		int inventoryTab = Inventory.Instance.InventoryCurrentPage;
		Inventory.Instance.Activate();
		Inventory.Instance.ViewCharacterWindow(false);
		Inventory.Instance.InventoryCurrentPage = inventoryTab;
		Inventory.Instance.CurrentInventory.Show(true);
		Inventory.Instance.UpdateItemCount();

		// The select mark is set only if a base item is still registered at this point.
		if(Machine.BaseEntity != null) {
			long equipItemISN = Machine.BaseEntity.ISN;
			Inventory.Instance.GetInventory[Inventory.Instance.InventoryCurrentPage].SetSelectMark(equipItemISN);
		}

		RefreshInfo();
		UITopBar.Instance.IsFadeOut(true);

		DummyDataManager.Instance.GameUser.UpdateCombatPower_ISN(item.ISN);
	}

	/// <summary>
	/// Handles the enhance reply. Weapon and armor enhance counts go up on every reply, and the
	/// page's gold and weapon-stone prices are subtracted locally. On failure the stored experience
	/// takes the server's enhance points, capped at 10000. On success the level rises by one and
	/// experience resets to 0. In both outcomes the material is removed from the inventory and its
	/// slot.
	/// </summary>
	private void GetItem(HttpGameServer.ProtocolEnhance.Res _res)
	{
		this.bReceivedResult = true;
		CItem item = Machine.BaseEntity;
		Inventory inventory = Inven.GetComponent<Inventory>();

		// 도전과제 - 강화횟수
		if (item.type == ItemType.eWeapon)
		{
			DummyDataManager.Instance.AchievementList.AccumulateAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_WEAPON_ENCHANT);
		}
		else if (item.type == ItemType.eArmor)
		{
			DummyDataManager.Instance.AchievementList.AccumulateAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_ARMOR_ENCHANT);
		}

		// The amounts come from the page's price labels, so they must still show the cost
		// RefreshInfo drew for this request.
		DummyDataManager.Instance.GameUser.m_nGold -= int.Parse(currentPageInfo.GoldPrice.text); 
		DummyDataManager.Instance.GameUser.WpnHeavenStone -= int.Parse(currentPageInfo.HeavenPrice.text); 

		// 실패
		if(_res.resultCode != 1) {
			bResult = false;

			DBInfomation_TorraLor itemInfo = DataManager.Instance.GetData(Machine.BaseEntity.ItemCode);
			string textString = string.Empty;

			//Res Get Item
			// 결국 서버에서 계산해서 주는 점수
			_GetEnchantRate(ref EnchantPoint, Machine.BaseEntity.ItemClass, Machine.MaterialEntity.ItemClass);
			// Integer division: 4580 stored experience gives 45.
			baseItemExp = DummyDataManager.Instance.GameUser.TotalInventory[Machine.BaseEntity.ISN].ItemExp / 100;

			// The server's enhance point total replaces the stored experience; the cap below keeps
			// the base item at 10000, so 10400 becomes 10000.
			DummyDataManager.Instance.GameUser.TotalInventory[Machine.BaseEntity.ISN].ItemExp = _res.enhancePoint;
			// 10000에 맞추는 부분은 클라에서 구현
			if (10000 <= Machine.BaseEntity.ItemExp)
			{
				Machine.BaseEntity.ItemExp = 10000;
			}
		} 
		// 성공
		else {
			bResult = true;
			// Below level 9 the item is re-registered with isLevelUp, and _RegistMainItem raises
			// the level: 8 becomes 9 and stays in the slot. At 9 or above it leaves the slot and
			// is raised here: 9 becomes 10.
			if(item.ItemLevel < 9) {
				RegistType registResult = Machine.UnRegist(Machine.BaseEntity);
				ESmithyState resultEquip = RegistItem(item, true);
			} else {
				UnRegistItem ( Machine.BaseEntity );
				item.ItemLevel += 1;
				inventory.UnRegist();
			}
			item.ItemExp = 0;
			CurrentPopItem = (int)item.type; //popup
			switch(item.type)
			{
			case ItemType.eWeapon :
				// These one-time achievements only fire once the new level is above 5.
				if(item.ItemLevel > 5)
					DummyDataManager.Instance.AchievementList.OneTimeAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_WEAPON_ENCHANT_OUT_MAX, 1, item.ItemLevel); // 클라이언트에서 카운트 체크, 도전과제 팝업 호출 -> 팝업과 관련되어 있어 강화성공 처리후에 호출하도록 변경
				break;
			case ItemType.eArmor :
				if(item.ItemLevel > 5)
					DummyDataManager.Instance.AchievementList.OneTimeAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_ARMOUR_ENCHANT_OUT_MAX, 1, item.ItemLevel);
				break;
			}

		}
		UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
		UITopBar.Instance.UpdateWpnHeavenStoneLabel(DummyDataManager.Instance.GameUser.WpnHeavenStone);

		// The material is removed from the inventory tab and its slot whether the enhance
		// succeeded or failed.
		inventory.GetInventory[Inventory.Instance.InventoryCurrentPage].Remove(Machine.MaterialEntity);
		UnRegistItem(Machine.MaterialEntity);

		CallBackResult(System.Convert.ToBoolean(_res.resultCode), item);

		RefreshInfo();

		if(MissionPopup2.Instance != null)
			MissionPopup2.Instance.StartMissionPopup();

		GiveItem = item;
		int inventoryTab = Inventory.Instance.InventoryCurrentPage;
		Inventory.Instance.Activate();
		Inventory.Instance.ViewCharacterWindow(false);
		Inventory.Instance.InventoryCurrentPage = inventoryTab;
		Inventory.Instance.CurrentInventory.Show(true);
		Inventory.Instance.UpdateItemCount();

		
		if(Machine.BaseEntity != null) {
			long equipItemISN = Machine.BaseEntity.ISN;
			Inventory.Instance.GetInventory[Inventory.Instance.InventoryCurrentPage].SetSelectMark(equipItemISN);
		}

		UITopBar.Instance.IsFadeOut(true);
	}

	/// <summary>
	/// Handles the mix reply. The page's gold price is subtracted locally and weapon and armor mix
	/// counts go up. Any non-zero code counts as success and creates the new item from the reply's
	/// fields. The new item is added to the user's inventory, becomes GiveItem and may count toward
	/// the class A or S achievements. The base item is then removed; the material is removed in
	/// both outcomes.
	/// </summary>
	private void GetItem(HttpGameServer.ProtocolMix.Res _res)
	{
		this.bReceivedResult = true;
		CItem item = Machine.BaseEntity;
		Inventory inventory = Inven.GetComponent<Inventory>();

		switch (item.type)
		{
		case ItemType.eWeapon :
			DummyDataManager.Instance.AchievementList.AccumulateAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_WEAPON_JOIN);
			break;
		case ItemType.eArmor :
			DummyDataManager.Instance.AchievementList.AccumulateAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_ARMOUR_JOIN);
			break;
		}

		DummyDataManager.Instance.GameUser.m_nGold -= int.Parse(currentPageInfo.GoldPrice.text); 

		// Defaults for a failed mix: the popup shows the base item as not created.
		bResult = false;
		GiveItem = item;
		//성공
		if(_res.resultCode != 0) {
			bResult = true;
			ItemType createdItemClass = DataManager.Instance.WhatType(_res.giveItemCode);
			int createItemItemClass = 0;
			switch(createdItemClass) {
			case ItemType.eWeapon:
				createItemItemClass = DataManager.Instance.GetWeaponData_Code(_res.giveItemCode).Class;

				CWeaponItem itemCreateWpn = new CWeaponItem((long)_res.giveISN, _res.giveItemCode, createItemItemClass,  _res.itemLevel, _res.itemMaxLv, _res.itemExp, _res.enhanceLv, 0, (int)_res.onlyCharIdx, RegistType.eNone, _res.OptionDataArray, false);
				DummyDataManager.Instance.GameUser.AddWeapon((long)_res.giveISN, itemCreateWpn);
				GiveItem = itemCreateWpn;

				switch((eItemClass)createItemItemClass)
				{
				case eItemClass.A :
					DummyDataManager.Instance.AchievementList.AccumulateAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_WEAPON_JOIN_SUCCESS_A);
					break;
				case eItemClass.S :
					DummyDataManager.Instance.AchievementList.AccumulateAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_WEAPON_JOIN_SUCCESS_S);
					break;
				}
				break;
			case ItemType.eArmor:
				createItemItemClass = DataManager.Instance.GetArmorData_Code(_res.giveItemCode).Class;

				CArmorItem itemCreateArm = new CArmorItem((long)_res.giveISN, _res.giveItemCode, createItemItemClass, _res.itemLevel, _res.itemMaxLv, _res.itemExp, _res.enhanceLv, 0, (int)_res.onlyCharIdx, RegistType.eNone, _res.OptionDataArray, false);
				DummyDataManager.Instance.GameUser.AddArmor((long)_res.giveISN, itemCreateArm);
				GiveItem = itemCreateArm;

				switch((eItemClass)createItemItemClass)
				{
				case eItemClass.A :
					DummyDataManager.Instance.AchievementList.AccumulateAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_ARMOUR_JOIN_SUCCESS_A);
					break;
				case eItemClass.S :
					DummyDataManager.Instance.AchievementList.AccumulateAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_ARMOUR_JOIN_SUCCESS_S);
					break;
				}
				break;
			case ItemType.eAccessory:
				createItemItemClass = DataManager.Instance.GetAccessoryData_Code(_res.giveItemCode).Class;
				
				CAccessoryItem itemCreateAcc = new CAccessoryItem((long)_res.giveISN, _res.giveItemCode, createItemItemClass, _res.itemLevel, _res.itemMaxLv, _res.itemExp, _res.enhanceLv, 0, (int)_res.onlyCharIdx, RegistType.eNone, _res.OptionDataArray, false);
				DummyDataManager.Instance.GameUser.AddAccessory((long)_res.giveISN, itemCreateAcc);
				GiveItem = itemCreateAcc;
				
				switch((eItemClass)createItemItemClass)
				{
				case eItemClass.A :
					DummyDataManager.Instance.AchievementList.AccumulateAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_ACCESSORY_JOIN_SUCCESS_A);
					break;
				case eItemClass.S :
					DummyDataManager.Instance.AchievementList.AccumulateAchievement(CHARACTER_ACHIEVEMENT.CHARACTE_ACHIEVEMENT_SPECIALTY, ACHIEVEMENT.ACHIEVEMENT_ACCESSORY_JOIN_SUCCESS_S);
					break;
				}
				break;
			}
			// The type is read back from the user's inventory by the new ISN, so it relies on one
			// of the Add calls above having stored it.
			CurrentPopItem = (int)(DummyDataManager.Instance.GameUser.TotalInventory[(long)_res.giveISN].type); //popup

			inventory.CurrentInventory.Remove(Machine.BaseEntity);
			UnRegistItem ( Machine.BaseEntity );
		}	

		UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
		UITopBar.Instance.UpdateWpnHeavenStoneLabel(DummyDataManager.Instance.GameUser.WpnHeavenStone);

		inventory.CurrentInventory.Remove(Machine.MaterialEntity);
		UnRegistItem(Machine.MaterialEntity);

		CallBackResult(System.Convert.ToBoolean(_res.resultCode), item);

		if(MissionPopup2.Instance != null)
			MissionPopup2.Instance.StartMissionPopup();

		int inventoryTab = Inventory.Instance.InventoryCurrentPage;
		Inventory.Instance.Activate();
		Inventory.Instance.ViewCharacterWindow(false);
		Inventory.Instance.InventoryCurrentPage = inventoryTab;
		Inventory.Instance.CurrentInventory.Show(true);
		Inventory.Instance.UpdateItemCount();

		RefreshInfo();

		UITopBar.Instance.IsFadeOut(true);
	}

	/// <summary>
	/// Handles the upgrade reply. All three stone balances come straight from the reply. On success
	/// it creates the upgraded item from the reply's fields and adds it to the user's inventory.
	/// The base item is then unregistered.
	/// </summary>
	private void GetItem(HttpGameServer.ProtocolGrowth.Res _res)
	{
		this.bReceivedResult = true;
		CItem item = Machine.BaseEntity;
		Inventory inventory = Inven.GetComponent<Inventory>();

		DummyDataManager.Instance.GameUser.WpnHeavenStone = _res.weaponHS;
		DummyDataManager.Instance.GameUser.ArmHeavenStone = _res.defenceHS;
		DummyDataManager.Instance.GameUser.AccHeavenStone = _res.accessoryHS;
		UITopBar.Instance.UpdateWpnHeavenStoneLabel(DummyDataManager.Instance.GameUser.WpnHeavenStone);
		UITopBar.Instance.UpdateArmHeavenStoneLabel(DummyDataManager.Instance.GameUser.ArmHeavenStone);
		UITopBar.Instance.UpdateAccHeavenStoneLabel(DummyDataManager.Instance.GameUser.AccHeavenStone);

		//Res Get Item
		switch (_res.costType)
		{
		// The reply's cost is stored as the new balance of the currency costType picks: 1 gold, 2
		// crystal, 3 friendship. Other values change no balance.
		case 1:
			DummyDataManager.Instance.GameUser.m_nGold = _res.cost;
			UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
			break;
		case 2:
			DummyDataManager.Instance.GameUser.m_nCrystal = _res.cost;
			UITopBar.Instance.UpdateCrystalLabel(DummyDataManager.Instance.GameUser.m_nCrystal);
			break;
		case 3:
			DummyDataManager.Instance.GameUser.m_nFriendShip = _res.cost;
			UITopBar.Instance.UpdateFriendShipLabel(DummyDataManager.Instance.GameUser.m_nFriendShip);
			break;
		}

		bResult = false;
		GiveItem = item;
		//성공
		if(_res.resultCode != 0) {
			bResult = true;
			ItemType createdItemClass = DataManager.Instance.WhatType(_res.giveItemCode);
			int createItemItemClass = 0;
			switch(createdItemClass) {
			case ItemType.eWeapon:
				createItemItemClass = DataManager.Instance.GetWeaponData_Code(_res.giveItemCode).Class;
				
				CWeaponItem itemCreateWpn = new CWeaponItem((long)_res.giveISN, _res.giveItemCode, createItemItemClass,  _res.itemLevel, _res.itemMaxLv, _res.itemExp, _res.enhanceLv, 0, (int)_res.onlyCharIdx, RegistType.eNone, _res.OptionDataArray, false);
				DummyDataManager.Instance.GameUser.AddWeapon((long)_res.giveISN, itemCreateWpn);
				GiveItem = itemCreateWpn;

				break;
			case ItemType.eArmor:
				createItemItemClass = DataManager.Instance.GetArmorData_Code(_res.giveItemCode).Class;
				
				CArmorItem itemCreateArm = new CArmorItem((long)_res.giveISN, _res.giveItemCode, createItemItemClass, _res.itemLevel, _res.itemMaxLv, _res.itemExp, _res.enhanceLv, 0, (int)_res.onlyCharIdx, RegistType.eNone, _res.OptionDataArray, false);
				DummyDataManager.Instance.GameUser.AddArmor((long)_res.giveISN, itemCreateArm);
				GiveItem = itemCreateArm;

				break;
			case ItemType.eAccessory:
				createItemItemClass = DataManager.Instance.GetAccessoryData_Code(_res.giveItemCode).Class;
				
				CAccessoryItem itemCreateAcc = new CAccessoryItem((long)_res.giveISN, _res.giveItemCode, createItemItemClass, _res.itemLevel, _res.itemMaxLv, _res.itemExp, _res.enhanceLv, 0, (int)_res.onlyCharIdx, RegistType.eNone, _res.OptionDataArray, false);
				DummyDataManager.Instance.GameUser.AddAccessory((long)_res.giveISN, itemCreateAcc);
				GiveItem = itemCreateAcc;
				
				break;
			}
			CurrentPopItem = (int)(DummyDataManager.Instance.GameUser.TotalInventory[(long)_res.giveISN].type); //popup
			
			// Unlike mix, the base item is only unregistered here, not removed from
			// CurrentInventory.
			UnRegistItem ( Machine.BaseEntity );
		}

		CallBackResult(System.Convert.ToBoolean(_res.resultCode), item);

		if(MissionPopup2.Instance != null)
			MissionPopup2.Instance.StartMissionPopup();

		int inventoryTab = Inventory.Instance.InventoryCurrentPage;
		Inventory.Instance.Activate();
		Inventory.Instance.ViewCharacterWindow(false);
		Inventory.Instance.InventoryCurrentPage = inventoryTab;
		Inventory.Instance.CurrentInventory.Show(true);
		Inventory.Instance.UpdateItemCount();

		RefreshInfo();

		UITopBar.Instance.IsFadeOut(true);
	}

	/// <summary>
	/// Handles the transcendence reply. The gold price is subtracted before the result code is
	/// checked. Success raises the base item's cap to the reply's giveMaxLv and consumes the
	/// material.
	/// </summary>
	private void GetItem(HttpGameServer.ProtocolTranscendence.Res _res)
	{
		this.bReceivedResult = true;
		CItem item = Machine.BaseEntity;
		Inventory inventory = Inven.GetComponent<Inventory>();

		DummyDataManager.Instance.GameUser.m_nGold -= int.Parse(currentPageInfo.GoldPrice.text); 

		// Any code other than 1 shows a fixed message and stops here, with gold already reduced.
		if(_res.resultCode != 1) {
			MessageBox.Show(null, "네트워크 실패", true, 
			                delegate {});
			return;
		}
		bResult = true;

		//Res Get Item
		UnRegistItem ( Machine.BaseEntity );
		inventory.UnRegist();

		// The local reference keeps the item after UnRegistItem empties the slot, so the new cap
		// still reaches it and GiveItem.
		item.ItemLevel_Max = _res.giveMaxLv;
		CurrentPopItem = (int)item.type; //popup
		UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);

		inventory.CurrentInventory.Remove(Machine.MaterialEntity);
		UnRegistItem(Machine.MaterialEntity);

		CallBackResult(System.Convert.ToBoolean(_res.resultCode), item);

		GiveItem = item;
		int inventoryTab = Inventory.Instance.InventoryCurrentPage;
		Inventory.Instance.Activate();
		Inventory.Instance.ViewCharacterWindow(false);
		Inventory.Instance.InventoryCurrentPage = inventoryTab;
		Inventory.Instance.CurrentInventory.Show(true);
		Inventory.Instance.UpdateItemCount();

		if(Machine.BaseEntity != null) {
			long equipItemISN = Machine.BaseEntity.ISN;
			Inventory.Instance.GetInventory[Inventory.Instance.InventoryCurrentPage].SetSelectMark(equipItemISN);
		}

		RefreshInfo();

		UITopBar.Instance.IsFadeOut(true);
	}

	/// <summary>
	/// Result popup for level-up and transcendence. After 1.5 seconds it polls each frame until the
	/// popup's gauge animation has ended. Then it builds the status popup under Panel_Effect with
	/// GiveItem, shows the lucky badge and releases the request flag and the fade.
	/// </summary>
	public IEnumerator Shop_ShopPopup()
	{
		//NGUI사용으로 인해 유니티본 팝업 새로 제작.
		yield return new WaitForSeconds(1.5f);
		
		while (true) {
			if(!blockCompleteAnimation) {
				GameObject popup = null;
				// Looked up on each pass. The level-up tab child of the effect panel is hidden
				// before the popup is added to it.
				EffectPanel = gameObject.transform.FindChild("Panel_Effect");
				EffectPanel.FindChild("LevelUpTab").gameObject.SetActive(false);

				popup = Instantiate(UIManager.Instance.ShopPopup.Load()) as GameObject;
				popup.transform.parent = EffectPanel;
				popup.transform.localPosition = Vector3.zero;
				popup.transform.localScale = Vector3.one;

				StatusPopup statusPopup = popup.GetComponentInChildren<StatusPopup>();
				// EffectEnd runs when the status popup finishes, to hide or rewind the card
				// effects.
				statusPopup.Finish += EffectEnd;

				popup.transform.FindChild("Popup").GetComponent<StatusPopup>().Refresh(GiveItem, delegate
				                                                                       {OffPopup();}, null, SKILL_LEVELUP_EFFECT);

				
				// Cleared only after Refresh has read the skill-effect flag, so the next popup
				// starts without it.
				ORIGIN_SKILL_LEVEL = -1;
				SKILL_LEVELUP_EFFECT = false;

				// LuckyType comes from Effect_LevelUp. 1, 2 and 3 show the bronze, silver and gold
				// badges; other values show none.
				switch(LuckyType)
				{
				case 1 :
					popup.transform.FindChild("Lucky_Bronze").gameObject.SetActive(true);
					break;
				case 2 :
					popup.transform.FindChild("Lucky_Silver").gameObject.SetActive(true);
					break;
				case 3 :
					popup.transform.FindChild("Lucky_Gold").gameObject.SetActive(true);
					break;
				}
				// Back to its starting value, so a popup shown without a new Effect_LevelUp call
				// shows the gold badge.
				LuckyType = 3;
				
				// From here StartBtn accepts presses again and CloseCheckPopup can close the
				// popup.
				bRequestFlag = false;
				UITopBar.Instance.IsFadeOut(false);
				break;
			}else{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Result scene for enhance, mix and upgrade. It shows the blacksmith panel at a fixed scale
	/// and far-off position and plays "Work" for at least 2 seconds. It then checks every 0.1
	/// seconds until the clip stops and a reply has arrived, and plays the success or fail clip by
	/// bResult. After that it fills the status popup with GiveItem.
	/// </summary>
	public IEnumerator PlayNPCAnimation()
	{
		UITopBar.Instance.IsFadeOut(true);
		Inventory inven = Inven.GetComponent<Inventory>();
		UIManager.Instance.BlackSmith.Show(true);
		UIManager.Panel blackSmithPanel = UIManager.Instance.BlackSmith;
		blackSmithPanel.obj.transform.localScale = new Vector3(360f, 360f, 360f);
		blackSmithPanel.obj.transform.localPosition = new Vector3(5000f, 5000f, 0f);
		ActionPrefab = UIManager.Instance.BlackSmith.obj;
		NPCAnimation = ActionPrefab.transform.FindChild("NPC").FindChild("BlackSmith").GetComponent<Animation>();
		Animation npcAnimation = Util.ObjectFunc.GetComponentInGameObject<Animation>(ActionPrefab, "Anvil");
		SmithyEffect smithyEffect = Util.ObjectFunc.GetComponentInGameObject<SmithyEffect>(ActionPrefab, "SmithyEffect");
		smithyEffect.AllStopEffect();
		NPCAnimation.Play("Work");
		yield return new WaitForSeconds(2f);

		// Both conditions are needed: the NPC animation must have stopped and GetItem or
		// RequestFail must have set bReceivedResult.
		while(NPCAnimation.isPlaying || !bReceivedResult) {
			yield return new WaitForSeconds(0.1f);
		}

		// Cleared here so the next request waits for its own reply.
		bReceivedResult = false;
		GameObject effectRoot = Util.ObjectFunc.GetGameObjectInGameObject(ActionPrefab, "EffectRoot");
		effectRoot.SetActive(true);
		// A normalizedTime of 1 puts the anvil's "Effect" state at its end.
		npcAnimation["Effect"].normalizedTime = 1f;
		npcAnimation["Effect"].speed = 1f;
		if(bResult) {
			NPCAnimation.CrossFade("Success", 0.5f);
			// With QueueMode.CompleteOthers the idle clip starts only after the success or fail
			// clip finishes.
			NPCAnimation.CrossFadeQueued("Success_Idle", 0.5f, QueueMode.CompleteOthers);
		} else {
			NPCAnimation.CrossFade("Fail", 0.5f);
			NPCAnimation.CrossFadeQueued("Fail_Idle", 0.5f, QueueMode.CompleteOthers);
		}
		yield return new WaitForSeconds(0.1f);

		GameObject statusPopupObject = null;
		// A popup left under EffectRoot by an earlier run is reused; only a new one is placed and
		// scaled.
		if(null == (statusPopupObject = Util.ObjectFunc.GetGameObjectInGameObject(effectRoot, "StatusPopup"))) {
			statusPopupObject = Instantiate(UIManager.Instance.ShopPopup.Load()) as GameObject;
			statusPopupObject.transform.parent = effectRoot.transform;
			statusPopupObject.transform.localPosition = new Vector3(-270f, 0f, 700f);
			statusPopupObject.transform.localScale = Vector3.one;

			// Scale depends on the shorter screen side over the longer, times 400. At 1920x1080
			// that is 225, below 290, so the scale is 1; at 1024x768 it is 300, so the scale is
			// 1.5.
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			if(screenWidth > screenHeight) {
				float scaledHeight = screenHeight / screenWidth * 400f;
				if(scaledHeight < 290f) {
					statusPopupObject.transform.localScale = Vector3.one;
				} else {
					statusPopupObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				}
			} else {
				float scaledWidth = screenWidth / screenHeight * 400f;
				if(scaledWidth < 290f) {
					statusPopupObject.transform.localScale = Vector3.one;
				} else {
					statusPopupObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				}
			}
		}
		// On close, upgrade and mix send an item-acquire message to the chat server before
		// OffPopup.
		statusPopupObject.transform.FindChild("Popup").GetComponent<StatusPopup>().Refresh(GiveItem, delegate {
			if(CurrentPage == eSmithyPage.eUpgrade) {
				GameClient.TcpChatGameServer.ReqItemAcquireMessage(GiveItem, Chat_Funtor.EItemFromType._Promotion);
			} else if(CurrentPage == eSmithyPage.eMix) {
				GameClient.TcpChatGameServer.ReqItemAcquireMessage(GiveItem, Chat_Funtor.EItemFromType._Combination);
			}
			OffPopup();
		}, null, false);
		statusPopupObject.transform.FindChild("Lucky_Gold").gameObject.SetActive(true);
		bRequestFlag = false;
		UITopBar.Instance.IsFadeOut(false);
	}

	/// <summary>
	/// Ends the result display: clears the fade, hides the blacksmith panel and closes the check
	/// popup. CloseCheckPopup only acts after bRequestFlag has been cleared.
	/// </summary>
	public void OffPopup()
	{
		UITopBar.Instance.IsFadeOut(false);
		UIManager.Instance.BlackSmith.Show(false);
		Destroy(ObjPopup);
		//  로드하자마자 뒤로가기가 되는 오류 수정
		CloseCheckPopup();
	
	}
	
	/// <summary>
	/// Needs a base item in the machine.
	/// </summary>
	public long GetBaseEntityISN()
	{
		return Machine.BaseEntity.ISN;
	}
}
