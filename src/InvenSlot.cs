using UnityEngine;

/// <summary>
/// One entry of an inventory tab: the grid object shown for an item, the item's ISN and whether
/// a character wears it. The entry shows its object (a copy of the tab's card, which the window
/// keeps hidden).
/// </summary>
public class InvenSlot
{
	public bool isEquip;
	public GameObject component;
	public long isn;

	public InvenSlot(bool _isEquip, GameObject _component, long _isn)
	{
		isEquip = _isEquip;
		component = _component;
		isn = _isn;
		component.SetActive(true);
		ShowEquipMark();
	}

	/// <summary>
	/// Shows the card's mark of a worn item of its kind (EquipMarkWeapon, EquipMarkArmor or
	/// EquipMarkAccessory) while a character wears the item: the multi-sale reads it.
	/// </summary>
	public void ShowEquipMark()
	{
		CItem item = DummyDataManager.Instance.GameUser.TotalInventory[isn];
		Transform mark = component.transform.FindChild("EquipMark" + item.type.ToString().Substring(1));
		if (mark != null)
		{
			mark.gameObject.SetActive(0 < item.EquipCharacterCode);
		}
	}

	/// <summary>
	/// Exchanges the contents of two entries, so their places in the tab's list are swapped.
	/// </summary>
	public void Swap(InvenSlot other)
	{
		bool tempEquip = isEquip;
		GameObject tempComponent = component;
		long tempIsn = isn;

		isEquip = other.isEquip;
		component = other.component;
		isn = other.isn;

		other.isEquip = tempEquip;
		other.component = tempComponent;
		other.isn = tempIsn;
	}
}
