using UnityEngine;

/// <summary>
/// The pet tab of the inventory: one card per owned pet, made from the "PetInvenPrefab" object
/// beside the tab's panel and named by the pet's ISN like the other tabs; the card's "Icon"
/// sprite shows the pet. In the pet window its popup equips or sells a pet on the management page
/// and registers one for the combine on the mix page.
/// </summary>
public class PetInven : AbInventory
{
	public PetInven(GameObject tab, UIPanel panel, UIGrid grid, Popup popup, TweenAlpha Fadeout) : base(ItemType.ePet, tab, DummyDataManager.Instance.GameUser.m_nMaxInvenPet, 28, panel, grid, popup, Fadeout)
	{
		m_Prefab = m_Panel.transform.parent.Find("PetInvenPrefab").gameObject;

		Transform buttons = m_Popup.Root.FindChild("Buttons");
		m_Popup.AddBtn(EBtnType.eBtn_Equip, buttons.FindChild("BtnEquipment").gameObject);
		m_Popup.AddBtn(EBtnType.eBtn_Sell, buttons.FindChild("BtnSell").gameObject);
		m_Popup.AddBtn(EBtnType.eBtn_Regist, buttons.FindChild("BtnRegist").gameObject);
		m_Popup.AddBtn(EBtnType.eBtn_UnRegist, buttons.FindChild("BtnUnregist").gameObject);
		m_Popup.AddBtn(EBtnType.eBtn_Close, buttons.FindChild("BtnClose").gameObject);
	}

	/// <summary>
	/// The tab is rebuilt from the user's pets each time it is shown.
	/// </summary>
	public override void Show(bool isStart)
	{
		if (isStart == true)
		{
			Clear();
			foreach (CPetItem pet in DummyDataManager.Instance.GameUser.GetPetInven.Values)
			{
				Add(pet);
			}
		}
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

	/// <summary>
	/// On the pet window's mix page the popup registers the pet (or takes it back); elsewhere it
	/// equips or sells it.
	/// </summary>
	public override void OnPopup(MessageArg _arg)
	{
		base.OnPopup(_arg);
		if (UIManager.Instance.Pet.obj != null && UIManager.Instance.Pet.obj.GetComponent<Pet>().CurrentPage == ePetPage.eMix)
		{
			m_Popup.ActiveButton((userItem.Regist == RegistType.eNone ? EBtnType.eBtn_Regist : EBtnType.eBtn_UnRegist) | EBtnType.eBtn_Close);
		}
		else
		{
			m_Popup.ActiveButton(EBtnType.eBtn_Equip | EBtnType.eBtn_Sell | EBtnType.eBtn_Close);
		}
	}

	/// <summary>
	/// The pet goes along with the hero in use: the pet he had before is left, the game's item
	/// info takes the new one and the pet window shows it.
	/// </summary>
	public override void Equipment(CItem item)
	{
		foreach (CPetItem pet in DummyDataManager.Instance.GameUser.GetPetInven.Values)
		{
			if (pet != item && pet.EquipCharacterCode == item.EquipCharacterCode)
			{
				pet.EquipCharacterCode = 0;
			}
		}
		base.Equipment(item);
		InGameData.CharItemInfo.Pet.InputData(item);
		OffPopup();
		if (UIManager.Instance.Pet.obj != null)
		{
			UIManager.Instance.Pet.obj.GetComponent<Pet>().RefreshInfo();
		}
	}

	/// <summary>
	/// Registers the pet in the pet window's combine; the combine's result rebuilds the tab.
	/// </summary>
	public override void Regist()
	{
		Pet pet = UIManager.Instance.Pet.obj.GetComponent<Pet>();
		pet.RegistItem(userItem);
		pet.CallBackResult = delegate { Show(true); };
		m_Popup.SetActive(false);
	}

	public override void UnRegist()
	{
		UIManager.Instance.Pet.obj.GetComponent<Pet>().UnRegistItem(userItem);
		m_Popup.SetActive(false);
	}
}
