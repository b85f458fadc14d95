using UnityEngine;
using System.Collections.Generic;
using StaticHolders;

/// <summary>
/// The item shop screen (window UIManager.ItemShop): its tabs, the ten-item chest purchase and the
/// pet roulette purchase.
/// </summary>
public class UIShop : MonoBehaviour
{
	public const int DecupleCount = 10;

	public ShopCategory m_CurrentCategory = ShopCategory.cat_Gold;

	/// <summary>
	/// Set while a ten-item chest purchase is out, so a second tap sends nothing.
	/// </summary>
	public bool preventRetryBuyDequpleItemDuplicateClick = false;

	public UIToggle GoldTab;
	public UIToggle CrystalTab;
	public GameObject DequpleTooltip;

	/// <summary>
	/// The tabs' onChange: the tab turned on is the current category; the back button keeps
	/// whether it was the gold tab.
	/// </summary>
	public void OnChangeTab()
	{
		if (!UIToggle.current.value)
		{
			return;
		}
		if (UIToggle.current == GoldTab)
		{
			m_CurrentCategory = ShopCategory.cat_Gold;
		}
		else if (UIToggle.current == CrystalTab)
		{
			m_CurrentCategory = ShopCategory.cat_Crystal;
		}
		else
		{
			m_CurrentCategory = ShopCategory.cat_Item;
		}
		GameClient.Instance.isShopGoldTab = (m_CurrentCategory == ShopCategory.cat_Gold);
	}

	/// <summary>
	/// A store entry's buy button; the entry's StoreItemDataRefer names the store item. A ten-item
	/// chest opens the gacha window once bought, a gold pack adds its gold, any other entry adds
	/// the item the server gives and shows it in the store box.
	/// </summary>
	void OnClickBuyItem(MessageArg _arg)
	{
		StoreItemData storeItem = DataManager.Instance.storeItemData_lookUp[_arg.gameObject.GetComponent<StoreItemDataRefer>().storeItemDataCode];
		if (!IsEnough(storeItem))
		{
			NotEnoughBox.Show(storeItem.SaleType, null, StringTable.Get(eTextTable.eText_Notice_Not_Enough), true);
			return;
		}

		StoreItemData.ItemType type = (StoreItemData.ItemType)storeItem.Type;
		if (type >= StoreItemData.ItemType.Decuple_Weapon)
		{
			if (preventRetryBuyDequpleItemDuplicateClick)
			{
				return;
			}
			if (CheckInventoryFull_Decuple(type))
			{
				MessageBox.Show(string.Empty, StringTable.Get(StringLookup.GetString2(178544)), true, () => { }, MessageBox.PopupDepth.RefPrefab);
				return;
			}
			preventRetryBuyDequpleItemDuplicateClick = true;
			RequestBuyItemChest_Dequple(storeItem);
			return;
		}

		Buy(storeItem, delegate(HttpGameServer.ProtocolShopBuy.Res res)
		{
			CGamer user = DummyDataManager.Instance.GameUser;
			if (type == StoreItemData.ItemType.Gold)
			{
				user.m_nGold += storeItem.ToGold;
				UITopBar.Instance.UpdateGoldLabel(user.m_nGold);
			}
			else
			{
				CRewardInfo reward = new CRewardInfo();
				reward.giveISN = res.giveISN;
				reward.giveItemCode = res.giveItemCode;
				reward.level = res.level;
				CItem item = AddItem(reward);

				UIManager.Instance.StoreBox.Show(true);
				GameClient.Instance.OneGachaPopup = UIManager.Instance.StoreBox.obj;
				UIManager.Instance.StoreBox.obj.GetComponent<GoldBoxScene>().SetItem(item);
			}
		});
	}

	/// <summary>
	/// Sends the purchase; once the server has charged it, the price is taken from the player's
	/// currency here too and bought runs with the answer. A chest's purchase is over either way.
	/// </summary>
	void Buy(StoreItemData storeItem, System.Action<HttpGameServer.ProtocolShopBuy.Res> bought)
	{
		HttpGameServer.RequestShopBuy(storeItem.Code, delegate(HttpGameServer.ProtocolShopBuy.Res res)
		{
			preventRetryBuyDequpleItemDuplicateClick = false;

			if (res == null)
			{
				return;
			}

			if (res.resultCode != 1)
			{
				MessageBox.Show(string.Empty, res.resultMessage, true, () => { }, MessageBox.PopupDepth.RefPrefab);
				return;
			}

			Pay(storeItem);
			bought(res);
		});
	}

	bool IsEnough(StoreItemData storeItem)
	{
		switch (storeItem.SaleType)
		{
			case eSaleType.Gold:
				return UIShopManager.Instance.IsEnoughGold(storeItem.Price);
			case eSaleType.Crystal:
				return UIShopManager.Instance.IsEnoughCrystal(storeItem.Price);
			case eSaleType.HeavenStone:
				return UIShopManager.Instance.IsEnoughWpnHeavenStone(storeItem.Price);
		}
		return true;
	}

	/// <summary>
	/// Takes the price the server charged from the player's currency and shows it on the top bar.
	/// </summary>
	void Pay(StoreItemData storeItem)
	{
		CGamer user = DummyDataManager.Instance.GameUser;
		switch (storeItem.SaleType)
		{
			case eSaleType.Gold:
				user.m_nGold -= storeItem.Price;
				UITopBar.Instance.UpdateGoldLabel(user.m_nGold);
				break;
			case eSaleType.Crystal:
				user.m_nCrystal -= storeItem.Price;
				UITopBar.Instance.UpdateCrystalLabel(user.m_nCrystal);
				break;
			case eSaleType.HeavenStone:
				user.WpnHeavenStone -= storeItem.Price;
				UITopBar.Instance.UpdateWpnHeavenStoneLabel(user.WpnHeavenStone);
				break;
		}
	}

	/// <summary>
	/// The item given, built by its type as a stage's rewards are (InGamePause.PushItemData) and
	/// put in its inventory.
	/// </summary>
	CItem AddItem(CRewardInfo reward)
	{
		CItem item = null;
		switch (DataManager.Instance.WhatType(reward.giveItemCode))
		{
			case ItemType.eWeapon:
				item = new CWeaponItem(reward.giveISN, reward.giveItemCode, DataManager.Instance.GetWeaponData_Code(reward.giveItemCode).Class,
					reward.level, reward.maxLv, reward.exp, reward.enhanceLv, 0, reward.onlyCharIdx, RegistType.eNone, reward.OptionDataArray, true);
				break;
			case ItemType.eArmor:
				item = new CArmorItem(reward.giveISN, reward.giveItemCode, DataManager.Instance.GetArmorData_Code(reward.giveItemCode).Class,
					reward.level, reward.maxLv, reward.exp, reward.enhanceLv, 0, reward.onlyCharIdx, RegistType.eNone, reward.OptionDataArray, true);
				break;
			case ItemType.eAccessory:
				item = new CAccessoryItem(reward.giveISN, reward.giveItemCode, DataManager.Instance.GetAccessoryData_Code(reward.giveItemCode).Class,
					reward.level, reward.maxLv, reward.exp, reward.enhanceLv, 0, reward.onlyCharIdx, RegistType.eNone, reward.OptionDataArray, true);
				break;
		}
		DummyDataManager.Instance.GameUser.AddItem(item);
		return item;
	}

	public void MoveToCrystalTab()
	{
		if (CrystalTab != null)
		{
			CrystalTab.value = true;
		}
	}

	public void CloseDequpleTooltip()
	{
		if (DequpleTooltip != null)
		{
			DequpleTooltip.SetActive(false);
		}
		GameClient.Instance.CurrentStage = UIStats.e_ITEMSHOP;
	}

	/// <summary>
	/// True when the inventory the chest fills has no room for ten more items.
	/// </summary>
	public bool CheckInventoryFull_Decuple(StoreItemData.ItemType type)
	{
		CGamer user = DummyDataManager.Instance.GameUser;
		switch (type)
		{
			case StoreItemData.ItemType.Decuple_Weapon:
				return user.GetWeaponInven.Count + DecupleCount > user.m_nMaxInvenWeapon;
			case StoreItemData.ItemType.Decuple_Armor:
				return user.GetArmorInven.Count + DecupleCount > user.m_nMaxInvenArmor;
			case StoreItemData.ItemType.Decuple_Accessory:
				return user.GetAccessoryInven.Count + DecupleCount > user.m_nMaxInvenAccessory;
		}
		return false;
	}

	/// <summary>
	/// Buys the chest; the items received are shown on the gacha result screen.
	/// </summary>
	public void RequestBuyItemChest_Dequple(StoreItemData storeItem)
	{
		Buy(storeItem, delegate(HttpGameServer.ProtocolShopBuy.Res res)
		{
			List<CItem> received = new List<CItem>();
			foreach (CRewardInfo reward in res.giveItemList)
			{
				received.Add(AddItem(reward));
			}
			CItem bonus = AddItem(res.bonusItem);

			// A rebuy comes from the open gacha window: it is made again for the new cards.
			UIManager.Instance.DequpleGacha_Ef.Show(false);
			UIManager.Instance.DequpleGacha_Ef.Show(true);
			UIManager.Instance.DequpleGacha_Ef.obj.GetComponent<UIDequpleGacha>().SetData(received, bonus, storeItem);
		});
	}

	/// <summary>
	/// The pet nest's purchase: selectItem is the name of the tab bought from ("Tab_Ruby..." pays
	/// crystals, "Tab_Heaven..." heaven stones). The shop's pet item of that currency is bought;
	/// the pet received joins the pet inventory.
	/// </summary>
	public void first_RouletteItemSet(string selectItem)
	{
		eSaleType saleType = selectItem.Contains("Tab_Ruby") ? eSaleType.Crystal : eSaleType.HeavenStone;

		StoreItemData storeItem = null;
		foreach (StoreItemData data in DataManager.Instance.storeItemData)
		{
			if ((StoreItemData.ItemType)data.Type == StoreItemData.ItemType.Pet && data.SaleType == saleType)
			{
				storeItem = data;
				break;
			}
		}
		if (storeItem == null)
		{
			return;
		}

		Buy(storeItem, delegate(HttpGameServer.ProtocolShopBuy.Res res)
		{
			PetData petData = DataManager.Instance.GetPetDataByCode(res.giveItemCode);
			CPetItem pet = new CPetItem(res.giveISN, res.giveItemCode, petData.Class, 1);
			DummyDataManager.Instance.GameUser.AddPet(res.giveISN, pet);
		});
	}
}
