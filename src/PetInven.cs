using UnityEngine;

/// <summary>
/// The pet tab of the inventory: one card per owned pet, made from the "PetInvenPrefab" object
/// beside the tab's panel and named by the pet's ISN like the other tabs; the card's "Icon"
/// sprite shows the pet.
/// </summary>
public class PetInven : AbInventory
{
	public PetInven(GameObject tab, UIPanel panel, UIGrid grid, Popup popup, TweenAlpha Fadeout) : base(ItemType.ePet, tab, DummyDataManager.Instance.GameUser.m_nMaxInvenPet, 28, panel, grid, popup, Fadeout)
	{
		m_Prefab = m_Panel.transform.parent.Find("PetInvenPrefab").gameObject;
	}

	public override void Show(bool isStart)
	{
		base.Show(isStart);
		if (isStart == true)
		{
			m_Tab.GetComponent<UIToggle>().value = true;
		}
	}

	public override void Add(CItem item)
	{
		int before = m_Slots.Count;
		base.Add(item);
		if (m_Slots.Count == before) return;

		Transform icon = m_Grid.transform.FindChild(item.ISN.ToString()).FindChild("Icon");
		PetData petData = DataManager.Instance.GetPetDataByCode(item.ItemCode);
		if (icon != null && petData != null)
		{
			icon.GetComponent<UISprite>().spriteName = petData.IconName;
		}
	}
}
