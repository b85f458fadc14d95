/*
 * Holds the screen's one-time setup, the level-up experience gauge and the confirmation popups
 * with their effects. LoadInitializer creates the five machines and caches page and popup
 * components, and SetCurrentPageInfo lets other screens open a given page. In level-up,
 * AddToAddExp queues material experience in addExp, Update moves a share into curExp each frame,
 * and DisplayItemExpGauge turns curExp into a level and fraction. OpenCheckPopup checks currency
 * and fills the page's popup. In level-up, material cards tween into the base card, and each
 * finished tween calls LevelUp_flickering, which calls StartAni after the last card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Smithy : MonoBehaviour {
	
	/// <summary>
	/// Badge choice for Shop_ShopPopup. Effect_LevelUp sets it, and Shop_ShopPopup resets it to 3
	/// after use.
	/// </summary>
	private int LuckyType = 3;
	
	/// <summary>
	/// Runs once: it sets Instance and Inven, builds the five machines and caches the page and
	/// popup components. Show needs all of that in place. It then opens the tab for CurrentPage,
	/// falling back to level-up, and writes the transcendence price line.
	/// </summary>
	private void LoadInitializer()
	{
		if(alreadyLoad == true){
			return;
		}
		alreadyLoad = true;

		// Starts a short-lived loading indicator that lasts 0.25 seconds.
		IIndicator indicator = IndicatorManager.StartIndicatorLifeTime(0.25f, string.Empty, false, true);

		Instance = this;
		Inven					= UIManager.Instance.Inventory.obj;

		//Inventory Initialize
		InGameData.InvenState = e_InvenState.e_SMITHY;
		
		MixMachine			= new EntityMixMachine();
		LevelUpMachine		= new EntityLevelUpMachine();
		EnhanceMachine		= new EntityEnhanceMachine();
		UpgradeMachine		= new EntityUpgradeMachine();
		TranscendenceMachine= new EntityTranscendenceMachine();
		// Defaults to the level-up machine, so Show below has a machine before any tab is clicked.
		Machine				= LevelUpMachine;
		
		LevelUpPageInfo				= LevelUpPage.GetComponent<PageInfo>();
		EnhancePageInfo				= EnhancePage.GetComponent<PageInfo>();
		MixPageInfo					= MixPage.GetComponent<PageInfo>();
		TranscendencePageInfo		= TranscendencePage.GetComponent<PageInfo>();
		UpgradePageInfo				= UpgradePage.GetComponent<PageInfo>();
		
		LevelUpPopupInfo			= LevelUpPopup.GetComponent<PopupInfo>();
		EnhancePopupInfo			= EnhancePopup.GetComponent<PopupInfo>();
		MixPopupInfo				= MixPopup.GetComponent<PopupInfo>();
		TranscendencePopupInfo		= TranscendencePopup.GetComponent<PopupInfo>();
		UpgradePopupInfo			= UpgradePopup.GetComponent<PopupInfo>();

		Show();
		
		// Sending "OnCallBack" to the tab opens its page as if it had been clicked; the default
		// case covers any other page value.
		switch(CurrentPage)
		{
		case eSmithyPage.eLevelUp:
			LevelUpTab.SendMessage("OnCallBack", null, SendMessageOptions.DontRequireReceiver );
			break;
		case eSmithyPage.eEnhance:
			EnhanceTab.SendMessage("OnCallBack", null, SendMessageOptions.DontRequireReceiver );
			break;
		case eSmithyPage.eMix:
			MixTab.SendMessage("OnCallBack", null, SendMessageOptions.DontRequireReceiver );
			break;
		case eSmithyPage.eUpgrade:
			UpgradeTab.SendMessage("OnCallBack", null, SendMessageOptions.DontRequireReceiver );
			break;
		case eSmithyPage.eTranscendence:
			TranscendenceTab.SendMessage("OnCallBack", null, SendMessageOptions.DontRequireReceiver );
			break;
		default:
			LevelUpTab.SendMessage("OnCallBack", null, SendMessageOptions.DontRequireReceiver );
			break;
		}


		UILabel label = TranscendencePage.transform.FindChild("PriceLabel").GetComponent<UILabel>();
		if(null == label) return;
		// The line's number comes from the weapon, class-1 SmithData row, whatever item is later
		// placed.
		SmithData smithData = DataManager.Instance.GetSmithData(ItemType.eWeapon, 1);
		label.text = string.Format(StringTable.Get(184), smithData.OverLV);
	}
	
	/// <summary>
	/// Predicts whether the queued experience reaches the base item's cap. curExp plus addExp is
	/// converted to a level and compared with ItemLevel_Max. A base item must be registered.
	/// </summary>
	public bool isMaxLevel(CItem inItem)
	{
		int expSum = curExp + addExp;
		int convertedLevel = 0;
		float convertedGauge = 0.0f;
		InGameData.ConvertExpToLevel( expSum, inItem, out convertedLevel, out convertedGauge );

		if( Machine.BaseEntity.ItemLevel_Max <= convertedLevel ) {
			return true;
		}
		return false;
	}

	private void Update ()
	{
		// Runs only while queued experience remains, so the gauge stops once addExp reaches 0.
		if(addExp == 0) return;
		
		CalculateItemExp();
		DisplayItemExpGauge();
	}

	private void InitExp()
	{
		addExp = 0;
		originalExp = 0;
		curExp = 0;
	}

	/// <summary>
	/// Total experience is the amount needed to reach the level plus the experience inside it. If
	/// reaching level 5 takes 400 and the item has 30, both curExp and originalExp become 430, so
	/// nothing is queued yet.
	/// </summary>
	private void SetOriginalExp(int inLevel, int inExp, int inClass)
	{
		int originalItemExp = 0;
		originalItemExp = InGameData.ConvertLevelToExp( inLevel, inClass );
		curExp = originalExp = originalItemExp + inExp;

		DisplayItemExpGauge();
	}
	
	/// <summary>
	/// Draws the page gauge from curExp, and only on the level-up page with a base item. The
	/// percentage is truncated: a fraction of 0.876 shows "87%". Two overrides follow: at or past
	/// the cap the gauge shows the cap, the max text and a full bar, and below the original total
	/// it shows the base item's own level and gauge.
	/// </summary>
	private void DisplayItemExpGauge()
	{
		if(CurrentPage != eSmithyPage.eLevelUp){
			return;
		}
		
		if(Machine.BaseEntity == null){
			return;
		}

		int outLevel = 0;
		float outGauge = 0.0f;
		InGameData.ConvertExpToLevel( curExp, Machine.BaseEntity, out outLevel, out outGauge );
		currentPageInfo.lItemLevel.text = outLevel.ToString();
		currentPageInfo.lItemExp.text = ((int)(outGauge*100.0f)).ToString() + "%";
		currentPageInfo.lExpGauge.value = outGauge;
 
		Inventory inventory = Inven.GetComponent<Inventory>();
		// With materials picked, the after-stat panel shows the predicted level; otherwise only
		// the current stats show.
		if(inventory.currentMultiSelectCount > 0) {
			DisplayCompareItemStat(true, true, true);
			UpdateAfterItemStat(Machine.BaseEntity, outLevel);
		} else {
			DisplayCompareItemStat(true, true);
		}
		
		if( Machine.BaseEntity.ItemLevel_Max <= outLevel )
		{
			currentPageInfo.lItemLevel.text = Machine.BaseEntity.ItemLevel_Max.ToString();
			currentPageInfo.lItemExp.text = StringTable.Get(parameter.ITEM_MAX_STRENGTHEN);
			currentPageInfo.lExpGauge.value = 1.0f;

			UpdateAfterItemStat(Machine.BaseEntity, Machine.BaseEntity.ItemLevel_Max);
		}

		// This happens when removed materials pull curExp below the starting total, so the display
		// never drops beneath the item's real level.
		if(curExp < originalExp)
		{
			currentPageInfo.lItemLevel.text = Machine.BaseEntity.ItemLevel.ToString();
			InGameData.ConvertExpToLevel( originalExp, Machine.BaseEntity, out outLevel, out outGauge );
			currentPageInfo.lItemExp.text = ((int)(outGauge*100.0f)).ToString() + "%";
			currentPageInfo.lExpGauge.value = outGauge;
			UpdateAfterItemStat(Machine.BaseEntity, Machine.BaseEntity.ItemLevel);
		}
	}

	/// <summary>
	/// Ends the gauge animation at once by folding addExp into curExp. That sum becomes the new
	/// originalExp, and the popup labels are written, so a popup must be open.
	/// </summary>
	public void Skip_DisplayEXPGauge()
	{
		int outLevel = 0;
		float outGauge = 0.0f;
		int totalExp = addExp+curExp;
		InGameData.ConvertExpToLevel( totalExp, Machine.BaseEntity, out outLevel, out outGauge );
		curExp = totalExp;
		originalExp = totalExp;
		addExp = 0;

		currentPopupInfo.ItemLevel.text = outLevel.ToString();
		currentPopupInfo.ExpGaugeLabel.text = ((int)(outGauge*100.0f)).ToString() + "%";
		currentPopupInfo.ExpGauge.value = outGauge;
	}

	/// <summary>
	/// The popup gauge starts from the base item's experience before any material.
	/// </summary>
	private void InitItemExpGaugeInPopup()
	{
		int outLevel = 0;
		float outGauge = 0.0f;
		InGameData.ConvertExpToLevel( originalExp, Machine.BaseEntity, out outLevel, out outGauge );
		currentPopupInfo.ItemLevel.text = outLevel.ToString();
		currentPopupInfo.ExpGaugeLabel.text = ((int)(outGauge*100.0f)).ToString() + "%";
		currentPopupInfo.ExpGauge.value = outGauge;
	}

	/// <summary>
	/// Animates the popup gauge from the backup copies, one CalculateItemExp step per frame, until
	/// displayBackupAddExp is no longer positive. It also writes the level into the main card's
	/// ItemLevel label and clamps at the cap. blockCompleteAnimation holds Shop_ShopPopup back
	/// until it ends.
	/// </summary>
	IEnumerator DisplayItemExpGaugeInPopup()
	{
		if(CurrentPage != eSmithyPage.eLevelUp) {
			yield break;
		}
		if(displayBackupBaseEntity == null) {
			yield break;
		}
		blockCompleteAnimation = true;

		// A do-while, so at least one step runs even when nothing is queued.
		do {
			yield return null;

			CalculateItemExp(true);

			int outLevel = 0;
			float outGauge = 0.0f;
			InGameData.ConvertExpToLevel( displayBackupCurExp, displayBackupBaseEntity, out outLevel, out outGauge );
			// The main slot's first child is the card that OpenLevelUpPopup placed there.
			Transform itemCard = currentPopupInfo.MainSlot.transform.GetChild(0);
			if(itemCard != null) {
				itemCard.FindChild("ItemLevel").GetComponent<UILabel>().text = outLevel.ToString();
			}
			currentPopupInfo.ItemLevel.text = outLevel.ToString();
			currentPopupInfo.ExpGaugeLabel.text = ((int)(outGauge*100.0f)).ToString() + "%";
			currentPopupInfo.ExpGauge.value = outGauge;

			if(displayBackupBaseEntity.ItemLevel_Max <= outLevel) {
 				if(itemCard != null) {
					itemCard.FindChild("ItemLevel").GetComponent<UILabel>().text = displayBackupBaseEntity.ItemLevel_Max.ToString();
				}
				currentPopupInfo.ItemLevel.text = displayBackupBaseEntity.ItemLevel_Max.ToString();
				currentPopupInfo.ExpGaugeLabel.text = StringTable.Get(parameter.ITEM_MAX_STRENGTHEN);
				currentPopupInfo.ExpGauge.value = 1.0f;
			}
		} while(0 < displayBackupAddExp);

		blockCompleteAnimation = false;
	}
	
	/// <summary>
	/// A material's worth is the enchant rate for the base item's class and the material's class,
	/// plus the bonus truncated to int: a rate of 10 and a bonus of 2.7 give 12. Removing a
	/// material also shortens the popup's running animation.
	/// </summary>
	public void AddToAddExp(bool isAdd, int inClass, float bonusExpRate)
	{
		int getEnchantPoint = 0;
		_GetEnchantRate(ref getEnchantPoint, Machine.BaseEntity.ItemClass, inClass);
		getEnchantPoint += (int)bonusExpRate;
		if(isAdd) {
			addExp += getEnchantPoint;
		} else {
			addExp -= getEnchantPoint;
			displayBackupAddExp -= getEnchantPoint;
		}
	}
	
	/// <summary>
	/// Moves part of the queued experience into the shown value each call. Above 20 remaining the
	/// step is the remainder divided by 20. From 3 to 20 it reuses lastDelta, or 1 if that is 0. At
	/// 2 or less the whole remainder moves. For example, 100 steps by 5 to 95, then 4, and so on;
	/// at 21 the step is 1, down to 2, which moves at once.
	/// </summary>
	private void CalculateItemExp(bool isInPopup = false)
	{
		if(false == isInPopup) {
			int tempDelta = 0;
			int math = System.Math.Abs(addExp);
			// Integer division truncates toward zero, so the step shrinks as the remainder shrinks
			// and also works for negative amounts.
			if(20 < math) {
				tempDelta = addExp / 20;
				lastDelta = tempDelta;
			} else if(2 < math && 20 >= math) {
				if(lastDelta == 0) {
					lastDelta = 1;
				}
				tempDelta = lastDelta;
			} else {
				// The last 2 points or fewer are moved in one step, so the loop always reaches 0.
				tempDelta = addExp;
			}
			curExp += tempDelta;
			addExp -= tempDelta;
		} else {
			// The popup mode runs the same rule on the backup copies and shares lastDelta with the
			// page mode.
			int tempDelta = 0;
			int math = System.Math.Abs(displayBackupAddExp);
			if(20 < math) {
				tempDelta = displayBackupAddExp / 20;
				lastDelta = tempDelta;
			} else if(2 < math && 20 >= math) {
				if(lastDelta == 0) {
					lastDelta = 1;
				}
				tempDelta = lastDelta;
			} else {
				tempDelta = displayBackupAddExp;
			}
			displayBackupCurExp += tempDelta;
			displayBackupAddExp -= tempDelta;
		}
	}

	/// <summary>
	/// Recomputes the level-up gold price after the material selection changes. The price is the
	/// sum of the enchant gold cost for each picked material's class and level. The start button is
	/// enabled while at least one material is picked.
	/// </summary>
	public void UpdateLevelUpInfo()
	{
		Inventory inven = Inven.GetComponent<Inventory>();
		if(null == inven) return;
		long[] isnArray = inven.GetInventory[inven.InventoryCurrentPage].GetSelectedItemISN();
		int selectedMaterialGold = 0;
		
		for(int i = 0; i < isnArray.Length; i++) {
			int level = DummyDataManager.Instance.GameUser.TotalInventory[isnArray[i]].ItemLevel;
			int subClass = DummyDataManager.Instance.GameUser.TotalInventory[isnArray[i]].ItemClass;
			int getEnchantGold = 0;
			int getEnchantPoint = 0;

			_GetEnchantRateGold(ref getEnchantGold, Machine.BaseEntity.ItemClass, subClass);
			// Cost follows the material rather than the base item: two materials costing 300 and
			// 500 give 800.
			selectedMaterialGold += _GetEnchantCostGold(subClass, level);
		}
		
		currentPageInfo.GoldPrice.text = selectedMaterialGold.ToString();

		if(0 < inven.GetInventory[inven.InventoryCurrentPage].GetSelectedItemCount()) {
			currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( false );
			currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = true;
		} else {
			currentPageInfo.ActiveButton.transform.FindChild ( "Label" ).gameObject.SetActive ( true );
			currentPageInfo.ActiveButton.GetComponent<BoxCollider> ().enabled = false;
		}
	}

	/// <summary>
	/// Confirms that the player can pay and then opens the current page's popup. A short gold
	/// balance offers a jump to the gold tab of the shop, and a short stone balance, checked
	/// against the base item's type, shows a box. Either shortfall stops here.
	/// </summary>
	public void OpenCheckPopup() 
	{
		if(null != currentPageInfo.GoldPrice) {
			// The label must hold a number, so the base slot must be filled; int.Parse throws on
			// the empty text RefreshInfo writes otherwise.
			if(false == UIShopManager.Instance.IsEnoughGold(int.Parse(currentPageInfo.GoldPrice.text))) {
				string message = string.Format(StringTable.Get(175), StringTable.Get(106));
				bool useBackButton = true;
				System.Action callBackAction = delegate {
					// When the message popup is the current stage, the stage under it is restored
					// from the stack before the shop is pushed.
					if(GameClient.Instance.CurrentStage == UIStats.e_MESSAGE_POPUP) {
						if(GameClient.Instance.UIStage.Count > 0) {
							GameClient.Instance.CurrentStage = (UIStats)(int)GameClient.Instance.UIStage.Peek();
						}
					}
					GameClient.Instance.PushStage(UIStats.e_ITEMSHOP);
					GameObject obj = UIManager.Instance.ItemShop.obj;
					if(null != obj) {
						obj.GetComponent<UIShop>().m_CurrentCategory = ShopCategory.cat_Gold;
					}			
				};
				System.Action cancelBackAction = delegate {};
				MessageBox MessegeBox = MessageBox.Show(null, 
				                                        message, useBackButton, callBackAction, cancelBackAction);
				return;
			}
		}
		if(null != currentPageInfo.HeavenPrice) {
			// The stone kind checked follows the base item's type, so this needs a base item.
			switch(Machine.BaseEntity.type) {
			case ItemType.eWeapon:
				if(false == UIShopManager.Instance.IsEnoughWpnHeavenStone(int.Parse(currentPageInfo.HeavenPrice.text))) {
					string message = string.Format(StringTable.Get(182), StringTable.Get(117));
					bool useBackButton = true;
					MessageBox MessegeBox = MessageBox.Show(null, message, 
					                                        useBackButton, delegate {} );
					return;
				}
				break;
			case ItemType.eArmor:
				if(false == UIShopManager.Instance.IsEnoughArmHeavenStone(int.Parse(currentPageInfo.HeavenPrice.text))) {
					string message = string.Format(StringTable.Get(182), StringTable.Get(117));
					bool useBackButton = true;
					MessageBox MessegeBox = MessageBox.Show(null, message, 
					                                        useBackButton, delegate {} );
					return;
				}
				break;
			case ItemType.eAccessory:
				if(false == UIShopManager.Instance.IsEnoughAccHeavenStone(int.Parse(currentPageInfo.HeavenPrice.text))) {
					string message = string.Format(StringTable.Get(182), StringTable.Get(117));
					bool useBackButton = true;
					MessageBox MessegeBox = MessageBox.Show(null, message, 
					                                        useBackButton, delegate {} );
					return;
				}
				break;
			}
		}
		// Stops every coroutine on this component, including pending registration checks and
		// result animations, before the popup opens.
		StopAllCoroutines();

		// All popups share this parent, so it is shown once here and each opener shows its own
		// popup.
		LevelUpPopup.transform.parent.gameObject.SetActive(true);
		
		switch(CurrentPage) {
		case eSmithyPage.eLevelUp:
			//레벨업시 장비등급 체크.
			CheckMaterialGrade();
			break;
		case eSmithyPage.eEnhance:
			OpenEnhancePopup();
			break;
		case eSmithyPage.eMix:
			OpenMixPopup();
			break;
		case eSmithyPage.eUpgrade:
			OpenUpgradePopup();
			break;
			
		case eSmithyPage.eTranscendence:
			OpenTranscendencePopup();
			break;
		}
	}
	
	public void CloseCheckPopup() {
		// While a request is pending the popup stays open, and nothing happens before a popup has
		// been opened.
		if(false == bRequestFlag) {
			if(null == currentPopupInfo) {
				return;
			}
			// Resetting empties the slots first, so the level-up result kept in reRegist can go
			// back into a clean base slot.
			CurrentPageReset();
			currentPopupInfo.ClearPopup();
			currentPopupInfo.gameObject.SetActive(false);
			LevelUpPopup.transform.parent.gameObject.SetActive(false);
			
			if(reRegist != null) {
				ESmithyState resultEquip = RegistItem(reRegist);
				reRegist = null;
			}
		}
	}
	
	//레벨업시 장비등급 체크
	private void CheckMaterialGrade() {
		// Counts the picked materials whose class is above the base item's. If any are found, a
		// confirmation box opens the popup on OK and hides the popup root on cancel; otherwise the
		// popup opens directly.
		Inventory inventory = Inven.GetComponent<Inventory>();
		if(null == inventory) return;
		long[] isnArray = inventory.GetInventory[inventory.InventoryCurrentPage].GetSelectedItemISN();
		int infiniteCount = 0;		

		for(int i = 0; i < isnArray.Length; i++) {
			if(DummyDataManager.Instance.GameUser.TotalInventory[isnArray[i]].ItemClass
			   > Machine.BaseEntity.ItemClass) {
				infiniteCount ++;
			}
		}

		if(0 < infiniteCount) {
			MessageBox.Show(null,
			                StringTable.Get(185),
			                true, 
			                delegate {
								OpenLevelUpPopup();
							}, 
			                delegate {
								LevelUpPopup.transform.parent.gameObject.SetActive(false);
							} );
		} else {
			OpenLevelUpPopup();
		}
	}
	
	/// <summary>
	/// Builds the level-up popup: the base card in the main slot and one faded card per picked
	/// material in the grid. Each grid card gets a delayed tween toward the main card, and the
	/// backup gauge values are set up. Without a base item or any picked material it closes
	/// instead.
	/// </summary>
	private void OpenLevelUpPopup() {
		currentPopupInfo = LevelUpPopupInfo;

		Inventory inventory = Inven.GetComponent<Inventory>();
		if(null == inventory) return;
		if(Machine.BaseEntity == null || inventory.GetInventory[inventory.InventoryCurrentPage].GetSelectedItemCount() < 1) {
			CloseCheckPopup();
			return;
		}
		// 장비 슬롯
		GameObject itemCardObj = Instantiate(currentPopupInfo.SlotPrefab) as GameObject;
		
		itemCardObj.transform.parent = currentPopupInfo.MainSlot.transform;
		itemCardObj.transform.localScale = Vector3.one;
		itemCardObj.transform.localPosition = Vector3.zero;

		ItemCard itemCard = itemCardObj.GetComponent<ItemCard>();
		// Only weapons record the skill level for their current item level.
		if ( Machine.BaseEntity.type== ItemType.eWeapon )
		{
			ORIGIN_SKILL_LEVEL = DataManager.Instance.GetSkillLevel ( Machine.BaseEntity.ItemLevel );
		}
		DBInfomation_TorraLor itemInfo = DataManager.Instance.GetData(Machine.BaseEntity.ItemCode);
		InGameData.CreateItemCard(itemCard, Machine.BaseEntity, itemInfo);
		
		// World position of the main card, taken before the grid is laid out, so it can be
		// converted into grid space below.
		Vector3 local = itemCardObj.transform.position;
		// 재료아이템 슬롯
		long[] isnArray = inventory.GetInventory[inventory.InventoryCurrentPage].GetSelectedItemISN();
		for(int i = 0; i < isnArray.Length; i++) {
			GameObject obj = Instantiate(currentPopupInfo.SlotPrefab) as GameObject;
			
			obj.transform.parent = currentPopupInfo.SlotGrid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			ItemCard select = obj.GetComponent<ItemCard>();

			CItem equipItem = DummyDataManager.Instance.GameUser.TotalInventory[isnArray[i]];
			DBInfomation_TorraLor selectInfo = DataManager.Instance.GetData(equipItem.ItemCode);
			InGameData.CreateItemCard(select, equipItem, selectInfo);
			
			obj.AddComponent<UIDragScrollView>();
			obj.GetComponent<UIDragScrollView>().scrollView = currentPopupInfo.SlotGrid.transform.parent.gameObject.GetComponent<UIScrollView>();
			obj.transform.FindChild("Panel_Fade").gameObject.SetActive(true);
		}
		// Cells are fixed at 190 by 200 and laid out at once, so the cards' local positions are
		// final before the tweens read them.
		currentPopupInfo.SlotGrid.cellWidth = 190.0f;
		currentPopupInfo.SlotGrid.cellHeight = 200.0f;
		currentPopupInfo.SlotGrid.repositionNow = true;
		currentPopupInfo.SlotGrid.Reposition();

		// The main card's position, expressed relative to the first grid card, is the target of
		// every card's tween.
		Vector3 temp = currentPopupInfo.SlotGrid.transform.GetChild(0).gameObject.transform.InverseTransformPoint(local);

		for(int i = 0; i < currentPopupInfo.SlotGrid.transform.childCount; i++) {
			GameObject ChildObj =  currentPopupInfo.SlotGrid.transform.GetChild(i).gameObject;
			TweenPosition position = ChildObj.AddComponent<TweenPosition>();
			position.from = ChildObj.transform.localPosition;
			position.to = temp;

			position.duration = 0.25f;
			// Cards leave one after another: the third card (i = 2) starts at 2.0 seconds and
			// arrives at 2.25.
			position.delay = 0.25f * i +1.5f;
			// The tweens stay off until Effect_LevelUp enables and plays them.
			position.enabled = false;
			position.ignoreTimeScale = false;

			// Each finished tween makes the main card flicker and hides its own card.
			position.AddOnFinished(Instance.LevelUp_flickering);
			ItemCard card = ChildObj.GetComponent<ItemCard>();
			position.AddOnFinished(card.HideItemCard);
		}
		currentPopupInfo.SlotGrid.repositionNow = true;
		currentPopupInfo.GoldCost.text = currentPageInfo.GoldPrice.text;

		displayBackupBaseEntity = Machine.BaseEntity;
		// The total experience the materials add, whether or not the page gauge has shown it yet.
		// With originalExp 400, curExp 460 and addExp 40 it is 100.
		displayBackupAddExp = curExp - originalExp + addExp;
		displayBackupCurExp = displayBackupOriginalExp = originalExp; 
		InitItemExpGaugeInPopup();

		Transform strip = currentPopupInfo.transform.FindChild("Strip");
		if(null == strip) return;
		strip.gameObject.SetActive(false);
		// The strip shows when any picked material's class is above the base item's, the same test
		// CheckMaterialGrade uses.
		for(int i = 0 ; i < isnArray.Length ; i++)
		{
			if( DummyDataManager.Instance.GameUser.TotalInventory[isnArray[i]].ItemClass
			   > Machine.BaseEntity.ItemClass)
				strip.gameObject.SetActive(true);
		}

		currentPopupInfo.gameObject.SetActive(true);	
		
	}
	
	public void Effect_Transcendence()
	{
		//초월 성공 이펙트 부분
		Transform TranscendEffect = TranscendencePopup.transform.FindChild("ItemEffect");
		// Shows the transcendence effect and all of its children, then hides the popup's main card
		// and first material card.
		TranscendEffect.gameObject.SetActive(true);
		
		for(int i =0 ; i < TranscendEffect.transform.childCount ; i++)
			TranscendEffect.GetChild(i).gameObject.SetActive (true);

		//팝업 창 Active False
		TranscendencePopupInfo.MainSlot.transform.GetChild(0).gameObject.SetActive (false);
		TranscendencePopupInfo.SlotGrid.transform.GetChild (0).gameObject.SetActive (false);
		
	}

	/// <summary>
	/// Hides the transcendence effect and rewinds every scale, alpha and position tween on its
	/// grandchildren. The tweens are re-enabled so they play again the next time the effect is
	/// shown.
	/// </summary>
	public void Transcendence_ResetEffect()
	{
		//초월 성공 이펙트 부분
		Transform TranscendEffect = TranscendencePopup.transform.FindChild("ItemEffect");
		TranscendEffect.gameObject.SetActive(false); 
		
		//Reset TweenComponent 
		for(int i =0 ; i < TranscendEffect.transform.childCount ; i++)
		{
			Transform effectObejct1 = TranscendEffect.GetChild(i);

			for(int j = 0 ; j < effectObejct1.childCount ; j++)
			{
				//TweenScale
				TweenScale tweenScale = effectObejct1.GetChild(j).gameObject.GetComponent<TweenScale>();
				if(tweenScale != null)
				{
					tweenScale.ResetToBeginning();
					tweenScale.enabled = true;
				}
				//TweenAlpha
				TweenAlpha tweenAlpha = effectObejct1.GetChild(j).GetComponent<TweenAlpha>();
				if(tweenAlpha != null)
				{
					tweenAlpha.ResetToBeginning();
					tweenAlpha.enabled = true;
				}
				//TweenPosition
				TweenPosition tweenPosition = effectObejct1.GetChild(j).GetComponent<TweenPosition>();
				if(tweenPosition != null)
				{
					tweenPosition.ResetToBeginning();
					tweenPosition.enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Called when the transcendence effect finishes, and moves on to the result popup through
	/// StartAni.
	/// </summary>
	public void Transcendence_finished() 
	{	
		Instance.StartAni();
	}

	public void Effect_LevelUp(int luckyType)
	{
		GameObject grid1 = currentPopupInfo.SlotGrid.gameObject;
		// LevelUp_flickering compares its counter with this card count to know when the last card
		// has arrived.
		nLevelUp_Count = grid1.transform.childCount;
		LuckyType = luckyType;

		for(int i = 0; i < nLevelUp_Count; i++ ) {
			GameObject grid2 = grid1.transform.GetChild(i).gameObject;
			
			TweenPosition animation2 = grid2.GetComponent<TweenPosition>();
			animation2.enabled = true;
			animation2.Play( true );
			
			// Values 0, 1 and 2 turn on a different effect child on each card; other values add
			// none.
			switch( luckyType )
			{
			case 0 :
				grid2.transform.FindChild("magicbots_3_01").gameObject.SetActive(true);
				break;
			case 1 :
				grid2.transform.FindChild("magicbots_3_1").gameObject.SetActive(true);
				break;
			case 2 :
				grid2.transform.FindChild("magicbots_3_2").gameObject.SetActive(true);
				break;
			}
		}
	}
	
	/// <summary>
	/// Called through StatusPopup.Finish. Level-up hides the main card's effect, and transcendence
	/// rewinds its tweens for the next use.
	/// </summary>
	public void EffectEnd() 
	{
		switch(CurrentPage)
		{
		case eSmithyPage.eLevelUp:
			currentPopupInfo.MainSlot.transform.parent.FindChild("ItemEffect").gameObject.SetActive(false);
			break;
			
		case eSmithyPage.eTranscendence:
			Transcendence_ResetEffect(); //tween 초기화
			break;
		}

	}
	
	/// <summary>
	/// Runs once per finished card tween. The first call starts the popup gauge animation, and
	/// every call replays the main card's alpha and scale tweens and checks its badge. When the
	/// counter reaches the card count, StartAni runs and the counter resets for the next popup.
	/// </summary>
	public void LevelUp_flickering() 
	{
		if ( 0 == nLevelUp_Index )
		{
			StartCoroutine(DisplayItemExpGaugeInPopup());
		}
		GameObject MainCard = currentPopupInfo.MainSlot.transform.parent.FindChild("ItemEffect").gameObject;
		
		if( !MainCard.activeSelf )
			MainCard.SetActive(true);
		
		GameObject badge = MainCard.transform.FindChild("goldbadge").gameObject;
		badge.SendMessage("BadgeCheckAll");
		
		for(int i = 0; i < MainCard.transform.childCount; i++) {
			TweenAlpha alpha = MainCard.transform.GetChild(i).GetComponent<TweenAlpha>();
			
			if(alpha != null) {
				alpha.ResetToBeginning();
				alpha.enabled = true;
				alpha.Play(true);
			}
		
			TweenScale scale = MainCard.transform.GetChild(i).GetComponent<TweenScale>();
			
			if(scale != null) {
				scale.ResetToBeginning();
				scale.enabled = true;
				scale.Play(true);
			}
		}
		
		// Counts arrived cards; with 3 cards, the third call starts the result popup.
		nLevelUp_Index++;
		
		if(nLevelUp_Index >= nLevelUp_Count) {
			Instance.StartAni();
			nLevelUp_Index = 0;
		}
	}


	/// <summary>
	/// Enhance copies the page's stone price into the popup before the shared layout.
	/// </summary>
	private void OpenEnhancePopup() {
		currentPopupInfo = EnhancePopupInfo;
		currentPopupInfo.HeavenCost.text = currentPageInfo.HeavenPrice.text;
		OpenBaseAndMaterialPopup();
	}
	
	
	private void OpenMixPopup() {
		currentPopupInfo = MixPopupInfo;
		OpenBaseAndMaterialPopup();
	}

	/// <summary>
	/// Fills the current popup with the base's and the material's cards and the page's gold price,
	/// then shows it; with a slot empty it closes instead.
	/// </summary>
	private void OpenBaseAndMaterialPopup() {
		Inventory inven = Inven.GetComponent<Inventory>();
		if(null == inven) return;
		if(Machine.BaseEntity == null || Machine.MaterialEntity == null) {
			CloseCheckPopup();
			return;
		}
		
		GameObject popup = null;
		
		// 메인슬롯
		popup = Instantiate(currentPopupInfo.SlotPrefab) as GameObject;
		
		popup.transform.parent = currentPopupInfo.MainSlot.transform;
		popup.transform.localScale = Vector3.one;
		popup.transform.localPosition = Vector3.zero;
		ItemCard mainCard = popup.GetComponent<ItemCard>();
		DBInfomation_TorraLor itemInfo = DataManager.Instance.GetData(Machine.BaseEntity.ItemCode);
		InGameData.CreateItemCard(mainCard, Machine.BaseEntity, itemInfo);
		
		// 재료슬롯
		popup = Instantiate(currentPopupInfo.SlotPrefab) as GameObject;
		
		popup.transform.parent = currentPopupInfo.SlotGrid.transform;
		popup.transform.localScale = Vector3.one;
		popup.transform.localPosition = Vector3.zero;
		ItemCard materialCard = popup.GetComponent<ItemCard>();
		itemInfo = DataManager.Instance.GetData(Machine.MaterialEntity.ItemCode);
		InGameData.CreateItemCard(materialCard, Machine.MaterialEntity, itemInfo);
		
		currentPopupInfo.SlotGrid.repositionNow = true;
		currentPopupInfo.GoldCost.text = currentPageInfo.GoldPrice.text;
		currentPopupInfo.gameObject.SetActive(true);		
	}
	
	
	/// <summary>
	/// Fills the upgrade popup with the base card and a preview of the upgraded item, built the
	/// same way as in RefreshInfo. It copies the page's prices and stone icon so both show the same
	/// stone kind. Without a base item it closes instead.
	/// </summary>
	private void OpenUpgradePopup() {
		currentPopupInfo = UpgradePopupInfo;

		Inventory inven = Inven.GetComponent<Inventory>();
		if(null == inven) return;
		if(Machine.BaseEntity == null) {
			CloseCheckPopup();
			return;
		}
		
		GameObject popup = null;
		
		// 메인슬롯
		popup = Instantiate(currentPopupInfo.SlotPrefab) as GameObject;

		popup.transform.parent = currentPopupInfo.MainSlot.transform;
		popup.transform.localScale = Vector3.one;
		popup.transform.localPosition = Vector3.zero;
		ItemCard mainCard = popup.GetComponent<ItemCard>();
		DBInfomation_TorraLor itemInfo = DataManager.Instance.GetData(Machine.BaseEntity.ItemCode);
		InGameData.CreateItemCard(mainCard, Machine.BaseEntity, itemInfo);
		
		// 결과슬롯
		popup = Instantiate(currentPopupInfo.SlotPrefab) as GameObject;
		
		popup.transform.parent = currentPopupInfo.SlotGrid.transform;
		popup.transform.localScale = Vector3.one;
		popup.transform.localPosition = Vector3.zero;
		ItemCard resultCard = popup.GetComponent<ItemCard>();
		
		CItem tempItem = null;
		switch(Machine.BaseEntity.type)
		{
		case ItemType.eWeapon:
			WeaponData_TorraLor curWpnData = DataManager.Instance.GetWeaponData_Code(Machine.BaseEntity.ItemCode);
			WeaponData_TorraLor nextWpnData = DataManager.Instance.GetWeaponData_Code(curWpnData.UpgradeItemCode);
			tempItem = new CItem(-1L, nextWpnData.Code, nextWpnData.Class, 1, nextWpnData.EquipCharacterIdx, DataManager.Instance.WhatType(nextWpnData.Code));
			break;
		case ItemType.eArmor:
			ArmorData_TorraLor curArmData = DataManager.Instance.GetArmorData_Code(Machine.BaseEntity.ItemCode);
			ArmorData_TorraLor nextArmData = DataManager.Instance.GetArmorData_Code(curArmData.UpgradeItemCode);
			tempItem = new CItem(-1L, nextArmData.Code, nextArmData.Class, 1, nextArmData.EquipCharacterIdx, DataManager.Instance.WhatType(nextArmData.Code));
			break;
		case ItemType.eAccessory:
			AccessoryData_TorraLor curAccData = DataManager.Instance.GetAccessoryData_Code(Machine.BaseEntity.ItemCode);
			AccessoryData_TorraLor nextAccData = DataManager.Instance.GetAccessoryData_Code(curAccData.UpgradeItemCode);
			tempItem = new CItem(-1L, nextAccData.Code, nextAccData.Class, 1, nextAccData.EquipCharacterIdx, DataManager.Instance.WhatType(nextAccData.Code));
			break;
		}

		itemInfo = DataManager.Instance.GetData(tempItem.ItemCode);
		InGameData.CreateItemCard(resultCard, tempItem, itemInfo);
		
		currentPopupInfo.SlotGrid.repositionNow = true;
		currentPopupInfo.GoldCost.text = currentPageInfo.GoldPrice.text;
		currentPopupInfo.HeavenCost.text = currentPageInfo.HeavenPrice.text;
		
		UISprite heavenName = currentPopupInfo.HeavenCost.transform.parent.FindChild("Image_Heavenstone").GetComponent<UISprite>();
		if(null == heavenName) return;
		UISprite heavenSprite = currentPageInfo.HeavenPrice.transform.parent.FindChild("Image_Heavenstone").GetComponent<UISprite>();
		if(null == heavenSprite) return;
		heavenName.spriteName = heavenSprite.spriteName;

		currentPopupInfo.gameObject.SetActive(true);		
	}
	
	
	/// <summary>
	/// Fills the transcendence popup with the base and material cards, the current and raised level
	/// caps and the gold price. Without both items it closes instead.
	/// </summary>
	private void OpenTranscendencePopup() {
		currentPopupInfo = TranscendencePopupInfo;

		Inventory inven = Inven.GetComponent<Inventory>();
		if(null == inven) return;
		if(Machine.BaseEntity == null || Machine.MaterialEntity == null) {
			CloseCheckPopup();
			return;
		}
		
		GameObject popup = null;
		
		popup = Instantiate(currentPopupInfo.SlotPrefab) as GameObject;

		popup.transform.parent = currentPopupInfo.MainSlot.transform;
		popup.transform.localScale = Vector3.one;
		popup.transform.localPosition = Vector3.zero;
		ItemCard mainCard = popup.GetComponent<ItemCard>();
		DBInfomation_TorraLor itemInfo = DataManager.Instance.GetData(Machine.BaseEntity.ItemCode);
		InGameData.CreateItemCard(mainCard, Machine.BaseEntity, itemInfo);
		
		
		popup = Instantiate(currentPopupInfo.SlotPrefab) as GameObject;
		
		popup.transform.parent = currentPopupInfo.SlotGrid.transform;
		popup.transform.localScale = Vector3.one;
		popup.transform.localPosition = Vector3.zero;
		ItemCard materialCard = popup.GetComponent<ItemCard>();
		itemInfo = DataManager.Instance.GetData(Machine.MaterialEntity.ItemCode);
		InGameData.CreateItemCard(materialCard, Machine.MaterialEntity, itemInfo);
		
		currentPopupInfo.SlotGrid.repositionNow = true;
		
		// The raised cap is the current cap plus OverLV from the base item's SmithData row,
		// matching the page.
		SmithData smithData = DataManager.Instance.GetSmithData(Machine.BaseEntity.type, Machine.BaseEntity.ItemClass);
		
		currentPopupInfo.ItemLevel.text = Machine.BaseEntity.ItemLevel.ToString();
		currentPopupInfo.ItemMaxLevel.text = "/" + Machine.BaseEntity.ItemLevel_Max.ToString();
		currentPopupInfo.NextItemLevel.text = Machine.BaseEntity.ItemLevel.ToString();
		currentPopupInfo.NextItemMaxLevel.text = "/" + (Machine.BaseEntity.ItemLevel_Max + smithData.OverLV).ToString();
		currentPopupInfo.GoldCost.text = currentPageInfo.GoldPrice.text;
		
		currentPopupInfo.gameObject.SetActive(true);		
		
	}
	
	/// <summary>
	/// Removes one material card from the open level-up popup. The card's parent object is named
	/// after the item's ISN. The material's experience and gold cost are taken off, and it is
	/// unselected in the inventory. The last remaining material can't be removed.
	/// </summary>
	private void DeleteSelectedItem(MessageArg _arg) 
	{
		Inventory inven = Inven.GetComponent<Inventory>();
		if(null == inven) return;
		//마지막 한개는 삭제 불가
		if(inven.currentMultiSelectCount < 2) {
			// A count below 2 means only one material is left, so removal is refused with a box.
			MessageBox.Show(null, StringTable.Get(197), true, 
			                delegate {});
			return;
		}
		inven.currentMultiSelectCount --;

		long ISN = long.Parse (_arg.gameObject.transform.parent.name);
		float bonusExpRate = DataManager.Instance.GetEnchantExpBonus(DummyDataManager.Instance.GameUser.TotalInventory[ISN].ItemClass,
		                                                             DummyDataManager.Instance.GameUser.TotalInventory[ISN].ItemLevel);
		// Passing false also takes the points off displayBackupAddExp, so the popup's animation
		// target shrinks.
		Smithy.Instance.AddToAddExp(false,
		                            DummyDataManager.Instance.GameUser.TotalInventory[ISN].ItemClass,
		                            bonusExpRate);
		inven.CurrentInventory.UnSelectItemISN(ISN);
		// DestroyImmediate removes the card now rather than at the end of the frame, so the grid's
		// next layout no longer counts it.
		DestroyImmediate(_arg.gameObject.transform.parent.gameObject);

		int getEnchantGold = 0;
		_GetEnchantRateGold(ref getEnchantGold, Machine.BaseEntity.ItemClass,    		                    
		               DummyDataManager.Instance.GameUser.TotalInventory[ISN].ItemClass);
		
		// Subtracts this material's cost from the popup's total: 3000 with a material costing 800
		// leaves 2200.
		int SelectedMaterialGold = int.Parse(currentPopupInfo.GoldCost.text);
		SelectedMaterialGold -= _GetEnchantCostGold(DummyDataManager.Instance.GameUser.TotalInventory[ISN].ItemClass,
		                                            DummyDataManager.Instance.GameUser.TotalInventory[ISN].ItemLevel);
		
		currentPopupInfo.GoldCost.text = SelectedMaterialGold.ToString();
		
		currentPopupInfo.SlotGrid.repositionNow = true;
	}
	
	/// <summary>
	/// Returns the current page to its empty state. It stops coroutines, closes an open item popup
	/// and releases the inventory registration. It also empties both slots, then clears the machine
	/// and reattaches it to the open inventory tab. ShowPage calls it before switching machines.
	/// </summary>
	public void CurrentPageReset() 
	{
		StopAllCoroutines();

		Inventory inven	= Inven.GetComponent<Inventory>();
		// -1 means no item popup is open, so only positive indexes are closed.
		if(CurrentPopItem > 0) {
			inven.GetInventory[CurrentPopItem].OffPopup();
		}
		inven.UnRegist();
		UnRegistItem ( Machine.BaseEntity );
		UnRegistItem ( Machine.MaterialEntity );
		// UnRegistItem runs before Clear so the slot cards still see which items were in place.
		Machine.Clear();
		Machine.AttachInventory = inven.CurrentInventory;


		CurrentPopItem = -1;
		
		if(null != currentPageInfo) {
			currentPageInfo.ClearPage();
		}
	}
	
	public void CreateGetItemPopup() 
	{
		Inventory inven = Inven.GetComponent<Inventory>();
		inven.UpdateInventory();
		
		// Cleared so the next request waits for its own reply.
		bReceivedResult = false;
		
		GameObject _Root = gameObject;
		GameObject popup = null;
		
		// A get-item popup already under this object is reused; otherwise one is made from the
		// enchant popup prefab.
		if(null == (popup = Util.ObjectFunc.GetGameObjectInGameObject(_Root, "GetItemPopup"))) {
			popup = Instantiate( UIManager.Instance.EnchantPopup.Load() ) as GameObject;
			popup.transform.parent = _Root.transform;
			popup.transform.localPosition = Vector3.zero;
			popup.transform.localScale = Vector3.one;			
		}
		// The popup receives the page, result item, outcome and failed-enhance experience, and
		// calls OffPopup when it closes.
		popup.GetComponent<SetPopup>().Show ( CurrentPage, GiveItem, bResult, baseItemExp, delegate {OffPopup();}, null );            
	}
	
	/// <summary>
	/// Entry point for other screens. It runs the one-time setup, opens the requested page's tab
	/// and selects the inventory page for StatusPopUpCurItemType. With preRegistItem set, it
	/// registers the inventory's current item.
	/// </summary>
	public void SetCurrentPageInfo(eSmithyPage inPage)
	{
		// LoadInitializer returns at once if Start already ran it.
		LoadInitializer();

		switch(inPage) {
		case eSmithyPage.eLevelUp:
			LevelUpTab.SendMessage("OnCallBack", null, SendMessageOptions.DontRequireReceiver );
			break;
		case eSmithyPage.eEnhance:
			EnhanceTab.SendMessage("OnCallBack", null, SendMessageOptions.DontRequireReceiver );
			break;
		case eSmithyPage.eMix:
			MixTab.SendMessage("OnCallBack", null, SendMessageOptions.DontRequireReceiver );
			break;
		case eSmithyPage.eUpgrade:
			UpgradeTab.SendMessage("OnCallBack", null, SendMessageOptions.DontRequireReceiver );
			break;
		case eSmithyPage.eTranscendence:
			TranscendenceTab.SendMessage("OnCallBack", null, SendMessageOptions.DontRequireReceiver );
			break;
		}

		Inven.GetComponent<Inventory>().SetPageForUserItem(StatusPopUpCurItemType);
		if(preRegistItem) 
		{
			Inven.GetComponent<Inventory>().CurrentInventory.Regist();
		}
		GlobalVar.isMoveToInven = false;
	}


	/// <summary>
	/// The titles of both panels follow titleActive, and each grid follows its own flag. With the
	/// defaults, only the titles can show.
	/// </summary>
	private void DisplayCompareItemStat(bool titleActive, bool curActive = false, bool afterActive = false)
	{
		CompareCurrentStats.Title.gameObject.SetActive(titleActive);
		CompareAfterStats.Title.gameObject.SetActive(titleActive);
		
		CompareCurrentStats.grid.gameObject.SetActive(curActive);
		CompareAfterStats.grid.gameObject.SetActive(afterActive);
		
		if(titleActive == true)
		{
			CompareCurrentStats.grid.gameObject.SetActive(curActive);
			CompareAfterStats.grid.gameObject.SetActive(afterActive);
		}
	}

	/// <summary>
	/// A null item falls back to the base item. The level is passed through unchanged, with -1 as
	/// its default.
	/// </summary>
	private void UpdateCurrentItemStat(CItem inItem, int inItemLevel = -1)
	{
		if(inItem == null){ inItem = Machine.BaseEntity; }
		CompareCurrentStats.UpdateItemStat(inItem, inItemLevel);
	}

	/// <summary>
	/// After filling the after panel, each row whose number differs from the current panel's row
	/// turns green. Rows are counted from the after grid, and the loop stops at the first row
	/// without both labels.
	/// </summary>
	private void UpdateAfterItemStat(CItem inItem, int inItemLevel = -1)
	{
		if(inItem == null){ inItem = Machine.BaseEntity; }
		CompareAfterStats.UpdateItemStat(inItem, inItemLevel);

		for (int nIndex=0; nIndex<CompareAfterStats.transform.FindChild("Grid").childCount; ++nIndex)
		{
			UILabel lOldLabel = CompareCurrentStats.grid.transform.GetChild(nIndex).FindChild(INDEX_SMITHY_STATUS_NUMBER.ToString()).GetComponent<UILabel>();
			UILabel lNewLabel = CompareAfterStats.grid.transform.GetChild(nIndex).FindChild(INDEX_SMITHY_STATUS_NUMBER.ToString()).GetComponent<UILabel>();
			
			if (null == lOldLabel || null == lNewLabel)
			{
				return;
			}
			
			if(lOldLabel.text != lNewLabel.text) {
				lNewLabel.color = GlobalVar.StatusGreen;
			}
		}
	}

	/// <summary>
	/// Needs a base item in the machine.
	/// </summary>
	public int GetRegistedMainItemCode()
	{
		return Machine.BaseEntity.ItemCode;
	}

	/// <summary>
	/// Shows the smithy advice popup and sets its type when the component is found.
	/// </summary>
	void OpenSmithyAdvice()
	{
		UIManager.Instance.SmithyAdvicePopup.Show(true);
		// 강화 타이틀 셋팅
		UISmithyAdvicePopup sah_Show = UIManager.Instance.SmithyAdvicePopup.obj.GetComponent<UISmithyAdvicePopup>();
		if ( null != sah_Show )
		{
			sah_Show.SetPopup(UISmithyAdvicePopup.smithyPopupType.e_Smithy_advice);
		}
	}
}
