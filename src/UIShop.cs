using UnityEngine;
using System.Collections.Generic;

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

	public UIToggle CrystalTab;
	public GameObject DequpleTooltip;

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

			CGamer user = DummyDataManager.Instance.GameUser;
			user.m_nCrystal -= storeItem.Price;
			UITopBar.Instance.UpdateCrystalLabel(user.m_nCrystal);

			CItem item = new CItem(res.giveISN, res.giveItemCode, res.level, ItemType.MAX_);
			user.TotalInventory[item.ISN] = item;

			List<CItem> received = new List<CItem>();
			received.Add(item);

			UIManager.Instance.DequpleGacha_Ef.Show(true);
			UIManager.Instance.DequpleGacha_Ef.obj.GetComponent<UIDequpleGacha>().SetData(received, null, storeItem);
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

		HttpGameServer.RequestShopBuy(storeItem.Code, delegate(HttpGameServer.ProtocolShopBuy.Res res)
		{
			if (res == null)
			{
				return;
			}

			if (res.resultCode != 1)
			{
				MessageBox.Show(string.Empty, res.resultMessage, true, () => { }, MessageBox.PopupDepth.RefPrefab);
				return;
			}

			CGamer user = DummyDataManager.Instance.GameUser;
			if (saleType == eSaleType.Crystal)
			{
				user.m_nCrystal -= storeItem.Price;
				UITopBar.Instance.UpdateCrystalLabel(user.m_nCrystal);
			}
			else
			{
				user.WpnHeavenStone -= storeItem.Price;
				UITopBar.Instance.UpdateWpnHeavenStoneLabel(user.WpnHeavenStone);
			}

			PetData petData = DataManager.Instance.GetPetDataByCode(res.giveItemCode);
			CPetItem pet = new CPetItem(res.giveISN, res.giveItemCode, petData.Class, 1);
			user.AddPet(res.giveISN, pet);
		});
	}
}
