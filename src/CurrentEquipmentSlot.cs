using UnityEngine;

/// <summary>
/// The panel of what the current character wears, next to the inventory and the ready popups.
/// Slots: 0 weapon, 1 helmet, 2 body, 3 gloves, 4 shoes (the eArmorType values), 5 accessory.
/// Each slot shows the item's icon ("ItemIcon") and level ("ItemLevel"), or its "Empty" hint.
/// </summary>
public class CurrentEquipmentSlot : MonoBehaviour
{
	public const int SlotWeapon = 0;
	public const int SlotAccessory = 5;

	public GameObject[] Slots = new GameObject[6];
	/// <summary>
	/// The item popup opened from a slot.
	/// </summary>
	public GameObject SlotPopup;
	public GameObject PotionTooltip;

	/// <summary>
	/// Shows every slot from the character's current gear.
	/// </summary>
	public void Refresh()
	{
		ShowSlot(SlotWeapon, InGameData.CharItemInfo.Weapon.Code, InGameData.CharItemInfo.Weapon.Level);
		ShowSlot((int)eArmorType.Helmet, InGameData.CharItemInfo.Helmet.Code, InGameData.CharItemInfo.Helmet.Level);
		ShowSlot((int)eArmorType.Body, InGameData.CharItemInfo.Body.Code, InGameData.CharItemInfo.Body.Level);
		ShowSlot((int)eArmorType.Gloves, InGameData.CharItemInfo.Gloves.Code, InGameData.CharItemInfo.Gloves.Level);
		ShowSlot((int)eArmorType.Shoes, InGameData.CharItemInfo.Shoes.Code, InGameData.CharItemInfo.Shoes.Level);
		ShowSlot(SlotAccessory, InGameData.CharItemInfo.Accessory.Code, InGameData.CharItemInfo.Accessory.Level);
	}

	public void CurrentSlotEquipment(CItem item)
	{
		ShowSlot(SlotIndex(item), item.ItemCode, item.ItemLevel);
	}

	public void CurrentSlotClear(CItem item)
	{
		ShowSlot(SlotIndex(item), 0, 0);
	}

	/// <summary>
	/// Marks the slots that belong to the inventory tab shown, and the tab's cards of worn items.
	/// </summary>
	public void SetMark_FindCurSlotItem()
	{
		int page = (Inventory.Instance != null) ? Inventory.Instance.InventoryCurrentPage : -1;
		if (Inventory.Instance != null)
		{
			Inventory.Instance.CurrentInventory.ShowEquipMarks();
		}

		// Inventory tabs: 1 weapon, 2 armor, 3 accessory.
		for (int i = 0; i < Slots.Length; ++i)
		{
			int slotPage = (i == SlotWeapon) ? 1 : (i == SlotAccessory ? 3 : 2);
			SetChildActive(Slots[i], "SelectMark", slotPage == page);
		}
	}

	public void ClosePopup()
	{
		if (SlotPopup != null)
		{
			SlotPopup.SetActive(false);
		}
	}

	/// <summary>
	/// Closes the item detail opened over the ready popup.
	/// </summary>
	public void _OffCurrentInvenPopup(MessageArg _arg)
	{
		ClosePopup();
		GameClient.Instance.isDetailPopup = false;
	}

	public void ClosePotionTooltip()
	{
		if (PotionTooltip != null)
		{
			PotionTooltip.SetActive(false);
		}
	}

	private int SlotIndex(CItem item)
	{
		switch (item.type)
		{
			case ItemType.eWeapon:
				return SlotWeapon;
			case ItemType.eAccessory:
				return SlotAccessory;
			case ItemType.eArmor:
				return DataManager.Instance.GetArmorData_Code(item.ItemCode).Category1;
		}
		return -1;
	}

	private void ShowSlot(int index, int code, int level)
	{
		if (index < 0 || index >= Slots.Length || Slots[index] == null)
		{
			return;
		}

		Transform slot = Slots[index].transform;
		bool hasItem = code > 0;

		Transform icon = slot.FindChild("ItemIcon");
		if (icon != null)
		{
			icon.gameObject.SetActive(hasItem);
			UISprite sprite = icon.GetComponent<UISprite>();
			if (sprite != null && hasItem)
			{
				sprite.spriteName = InGameData.GetSpriteNameFromItemCode(code);
			}
		}

		Transform levelLabel = slot.FindChild("ItemLevel");
		if (levelLabel != null)
		{
			levelLabel.gameObject.SetActive(hasItem);
			UILabel label = levelLabel.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = level.ToString();
			}
		}

		SetChildActive(Slots[index], "Empty", !hasItem);
	}

	private static void SetChildActive(GameObject obj, string childName, bool active)
	{
		if (obj == null) return;
		Transform child = obj.transform.FindChild(childName);
		if (child != null)
		{
			child.gameObject.SetActive(active);
		}
	}
}
