using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of the inventory tabs (weapon, armor, accessory, pet). It owns the tab's grid of item
/// slots, the item popup and the sort state; the tabs fill in how their items look and behave.
/// </summary>
public abstract class AbInventory
{
	protected ItemType m_Type;
	protected GameObject m_Tab;
	protected UIPanel m_Panel;
	protected UIGrid m_Grid;
	protected GameObject m_Prefab;
	protected Popup m_Popup;
	protected Transform m_PopupParent;
	protected Vector3 m_PopupPos;
	protected TweenAlpha m_FadeOutBox;
	protected ArrayList m_Slots = new ArrayList();
	protected int m_MaxCount;
	protected int m_PageSlotCount;

	/// <summary>
	/// The item the popup or the last action is about.
	/// </summary>
	protected CItem userItem;

	protected bool iOrderType = false;
	protected Inventory.eArrangeType iArrangeType = Inventory.eArrangeType.e_DefaultSorting;

	/// <summary>
	/// Name of the scene object the sort radio buttons are copied from.
	/// </summary>
	protected string ArrangeRadio = "ArrangeRadioPrefab";

	public AbInventory(ItemType type, GameObject tab, int maxCount, int pageSlotCount, UIPanel panel, UIGrid grid, Popup popup, TweenAlpha fadeOut)
	{
		m_Type = type;
		m_Tab = tab;
		m_MaxCount = maxCount;
		m_PageSlotCount = pageSlotCount;
		m_Panel = panel;
		m_Grid = grid;
		m_Popup = popup;
		m_FadeOutBox = fadeOut;

		m_PopupParent = m_Popup.Root.parent;
		m_PopupPos = m_Popup.Root.localPosition;
	}

	public bool IsFull
	{
		get { return m_Slots.Count >= m_MaxCount; }
	}

	public int Count
	{
		get { return m_Slots.Count; }
	}

	public int Capacity
	{
		get { return m_MaxCount; }
	}

	public CItem CurrentUseItem
	{
		get { return userItem; }
		set { userItem = value; }
	}

	//********** Tab **********
	public virtual void Show(bool isStart)
	{
		m_Panel.gameObject.SetActive(isStart);
		CheckAllItemState();
	}

	public virtual void Hide()
	{
		m_Panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Makes the item's grid object from the tab's prefab, named by the item's ISN.
	/// </summary>
	public virtual void Add(CItem item)
	{
		if (IsFull) return;

		GameObject newObj = Instantiate(m_Prefab) as GameObject;
		newObj.transform.name = item.ISN.ToString();
		newObj.transform.parent = m_Grid.transform;
		newObj.transform.localPosition = Vector3.zero;
		newObj.transform.localScale = Vector3.one;

		m_Slots.Add(new InvenSlot(0 < item.EquipCharacterCode, newObj, item.ISN));
	}

	public virtual void Clear()
	{
		AllRemove();
	}

	//********** Sell **********
	/// <summary>
	/// An item worn by a character can't be sold.
	/// </summary>
	public virtual bool isSell()
	{
		return userItem.EquipCharacterCode <= 0;
	}

	public virtual void SellItem()
	{
		Remove(userItem);
	}

	public virtual void SellItem(CItem inItem)
	{
		Remove(inItem);
	}

	//********** Equip **********
	/// <summary>
	/// The ISN of the item to wear on auto-equip, -1 for none.
	/// </summary>
	public virtual long GetAutoEquipISN(int iType)
	{
		return -1;
	}

	public virtual void SetEquipISN(long isn)
	{
		CItem item;
		if (DummyDataManager.Instance.GameUser.TotalInventory.TryGetValue(isn, out item))
		{
			userItem = item;
		}
	}

	public virtual bool isEquipment()
	{
		return true;
	}

	public virtual void Equipment(GameObject model)
	{
		userItem.NewFlag = false;
		Equipment(userItem);
	}

	/// <summary>
	/// Marks the item's slot as worn.
	/// </summary>
	public virtual void Equipment(CItem item)
	{
		InvenSlot slot = FindSlot(item.ISN);
		if (slot != null)
		{
			slot.isEquip = true;
		}
	}

	public virtual void ClearSlot(GameObject model, CItem item, int popupType = 0)
	{
		ClearSlot(item, popupType);
	}

	public virtual void ClearSlot(GameObject model, int popupType = 0)
	{
		ClearSlot(userItem, popupType);
	}

	/// <summary>
	/// Marks the item's slot as no longer worn.
	/// </summary>
	public virtual void ClearSlot(CItem item, int popupType = 0)
	{
		InvenSlot slot = FindSlot(item.ISN);
		if (slot != null)
		{
			slot.isEquip = false;
		}
	}

	//********** Sort **********
	public virtual void ChangeArrange(bool inOrderType, Inventory.eArrangeType inArrangeType)
	{
		iOrderType = inOrderType;
		iArrangeType = inArrangeType;

		Arrange();
	}

	public virtual void MakeArrangeCondition(Inventory.eArrangeType arrangeType, bool orderType, GameObject parent)
	{
	}

	protected virtual void Arrange()
	{
		ArrangeByType(iArrangeType);
		m_Grid.repositionNow = true;
	}

	/// <summary>
	/// Sorts the slots and puts the grid's children in the same order, so the grid lays them out
	/// sorted. Class and combat power follow iOrderType (false: highest first) and fall back on
	/// each other; any other type sorts by class, level, item code and ISN, highest first.
	/// </summary>
	protected void ArrangeByType(Inventory.eArrangeType arrangeType)
	{
		Dictionary<long, CItem> items = DummyDataManager.Instance.GameUser.TotalInventory;
		List<InvenSlot> sorted = new List<InvenSlot>();
		foreach (InvenSlot slot in m_Slots)
		{
			sorted.Add(slot);
		}

		int direction = iOrderType ? 1 : -1;
		System.Comparison<InvenSlot> compare = delegate(InvenSlot a, InvenSlot b)
		{
			CItem itemA;
			CItem itemB;
			bool hasA = items.TryGetValue(a.isn, out itemA);
			bool hasB = items.TryGetValue(b.isn, out itemB);
			if (!hasA || !hasB)
			{
				return hasA == hasB ? 0 : (hasA ? -1 : 1);
			}

			int result = 0;
			if (arrangeType == Inventory.eArrangeType.e_Class)
			{
				result = direction * CompareClass(itemA, itemB);
				if (result == 0) result = direction * CompareCombatPower(itemA, itemB);
			}
			else if (arrangeType == Inventory.eArrangeType.e_CombatPower)
			{
				result = direction * CompareCombatPower(itemA, itemB);
				if (result == 0) result = direction * CompareClass(itemA, itemB);
			}
			else
			{
				result = -CompareClass(itemA, itemB);
				if (result == 0) result = -itemA.ItemLevel.CompareTo(itemB.ItemLevel);
				if (result == 0) result = -itemA.ItemCode.CompareTo(itemB.ItemCode);
			}

			if (result == 0) result = -itemA.ISN.CompareTo(itemB.ISN);
			return result;
		};
		sorted.Sort(compare);

		m_Slots.Clear();
		foreach (InvenSlot slot in sorted)
		{
			m_Slots.Add(slot);

			if (slot.component != null)
			{
				slot.component.transform.SetParent(null, false);
				slot.component.transform.SetParent(m_Grid.transform, false);
			}
		}
	}

	private static int CompareClass(CItem a, CItem b)
	{
		return a.ItemClass.CompareTo(b.ItemClass);
	}

	private static int CompareCombatPower(CItem a, CItem b)
	{
		return ((int)a.GetCombatPower()).CompareTo((int)b.GetCombatPower());
	}

	public virtual void ItemPanelArrange()
	{
		UIScrollView scrollView = m_Panel.GetComponent<UIScrollView>();
		if (null != scrollView)
		{
			scrollView.relativePositionOnReset = new Vector2(0, 0);
			scrollView.ResetPosition();
		}
	}

	//********** Popup **********
	public virtual void OnPopup(MessageArg _arg, Transform parent, Vector3 pos)
	{
		m_Popup.Root.parent = parent;
		m_Popup.Root.localPosition = pos;
		OnPopup(_arg);
	}

	/// <summary>
	/// The clicked grid object is named by its item's ISN.
	/// </summary>
	public virtual void OnPopup(MessageArg _arg)
	{
		CItem item;
		if (DummyDataManager.Instance.GameUser.TotalInventory.TryGetValue(long.Parse(_arg.gameObject.name), out item))
		{
			userItem = item;
		}

		m_Popup.SetActive(true);
		SetInfo(userItem);
	}

	public virtual void OffPopup()
	{
		m_Popup.Root.parent = m_PopupParent;
		m_Popup.Root.localPosition = m_PopupPos;
		m_Popup.SetActive(false);
	}

	protected virtual void SetInfo(CItem item)
	{
	}

	//********** Smithy **********
	public virtual void Regist()
	{
		Smithy.Instance.RegistItem(userItem);
		Smithy.Instance.CallBackResult = EnchantResult;
		m_Popup.SetActive(false);
	}

	public virtual void UnRegist()
	{
		Smithy.Instance.UnRegistItem(userItem);
		m_Popup.SetActive(false);
	}

	public virtual void AllUnRegist()
	{
		Dictionary<long, CItem> items = DummyDataManager.Instance.GameUser.TotalInventory;
		foreach (InvenSlot slot in m_Slots)
		{
			CItem item;
			if (items.TryGetValue(slot.isn, out item))
			{
				item.Regist = RegistType.eNone;
			}
		}
	}

	public virtual void UnRegistMaterial(long isn)
	{
		CItem item;
		if (DummyDataManager.Instance.GameUser.TotalInventory.TryGetValue(isn, out item))
		{
			item.Regist = RegistType.eNone;
		}
	}

	/// <summary>
	/// The smithy's answer for the registered item: on success its slot is rebuilt from the
	/// item's new values.
	/// </summary>
	public void EnchantResult(bool success, CItem item)
	{
		if (!success || item == null)
		{
			return;
		}

		RemoveSlot(item.ISN);
		if (DummyDataManager.Instance.GameUser.TotalInventory.ContainsKey(item.ISN))
		{
			Add(item);
		}

		Arrange();
		CheckAllItemState();
	}

	//********** Item state **********
	protected virtual void CheckAllItemState()
	{
		updateAllreadyOwnerItem();
		BlockSmithCondition();
	}

	/// <summary>
	/// On the smithy's level-up page, with no base item chosen, max-level items can't be picked.
	/// </summary>
	protected virtual void BlockSmithCondition()
	{
		if (UIManager.Instance.Smithy.obj != null)
		{
			if (Smithy.Instance.CurrentPage == eSmithyPage.eLevelUp && Smithy.Instance.isBaseSlotFill == false)
			{
				BlockLevelMaxItem();
			}
		}
	}

	protected void BlockLevelMaxItem()
	{
		Dictionary<long, CItem> items = DummyDataManager.Instance.GameUser.TotalInventory;
		foreach (InvenSlot slot in m_Slots)
		{
			CItem item;
			if (items.TryGetValue(slot.isn, out item) && item.ItemLevel >= item.ItemLevel_Max)
			{
				SetChildActive(slot.component, "BlockSprite", true);
				SetChildActive(slot.component, "SmithyBlock", true);
			}
		}
	}

	protected virtual void updateAllreadyOwnerItem()
	{
		Dictionary<long, CItem> items = DummyDataManager.Instance.GameUser.TotalInventory;
		foreach (InvenSlot slot in m_Slots)
		{
			CItem item;
			if (!items.TryGetValue(slot.isn, out item))
			{
				continue;
			}

			if (IsAvailableEquip(item.onlyCharIdx))
				ActivateMatchOrNoOwnerItem(item, slot.component);
			else
				deActivateNotmatchItem(item, slot.component);
		}
	}

	/// <summary>
	/// Takes the block marks off an item the current character can use.
	/// </summary>
	protected void ActivateMatchOrNoOwnerItem(CItem item, GameObject preFabObj)
	{
		SetChildActive(preFabObj, "NonEquipable", false);
		SetChildActive(preFabObj, "BlockSprite", false);
		SetChildActive(preFabObj, "SmithyBlock", false);
		SetChildActive(preFabObj, "BlockLabel", false);
	}

	protected virtual void deActivateNotmatchItem(CItem item, GameObject preFabObj)
	{
		SetChildActive(preFabObj, "NonEquipable", true);
		SetChildActive(preFabObj, "BlockSprite", true);
	}

	/// <summary>
	/// Items of character index 1 to 3 fit only that character; other indexes fit none.
	/// </summary>
	protected virtual bool IsAvailableEquip(int onlyCharEquipIdx)
	{
		int characterCode = -1;
		switch (onlyCharEquipIdx)
		{
			case 1: characterCode = 1000100; break;
			case 2: characterCode = 1000200; break;
			case 3: characterCode = 1000300; break;
		}

		return InGameData.CharItemInfo.Character.Code == characterCode;
	}

	public void SetSuggest()
	{
		CheckAllItemState();
	}

	/// <summary>
	/// Marks the items of armor part armorType that the current character can wear and that are
	/// stronger than what it wears now.
	/// </summary>
	protected void SetSuggest(float currentCombatPower, int armorType)
	{
		Dictionary<long, CItem> items = DummyDataManager.Instance.GameUser.TotalInventory;
		foreach (InvenSlot slot in m_Slots)
		{
			CItem item;
			if (!items.TryGetValue(slot.isn, out item))
			{
				continue;
			}

			ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(item.ItemCode);
			if (armorData == null || armorData.Category1 != armorType)
			{
				continue;
			}

			bool better = IsAvailableEquip(item.onlyCharIdx) && item.GetCombatPower() > currentCombatPower;
			SetChildActive(slot.component, "Suggest", better);
		}
	}

	//********** Multi select **********
	public virtual void SetSelectMark(long inISN)
	{
		Transform mark = m_Grid.transform.FindChild(inISN.ToString() + "/SelectMark");
		if (mark != null)
		{
			mark.gameObject.SetActive(true);
		}
	}

	public virtual int GetSelectedItemCount()
	{
		int count = 0;
		for (int i = 0; i < m_Grid.transform.childCount; ++i)
		{
			Transform mark = m_Grid.transform.GetChild(i).FindChild("SelectMark");
			if (mark != null && mark.gameObject.activeSelf)
				++count;
		}
		return count;
	}

	public virtual long[] GetSelectedItemISN()
	{
		List<long> selected = new List<long>();
		for (int i = 0; i < m_Grid.transform.childCount; ++i)
		{
			Transform child = m_Grid.transform.GetChild(i);
			Transform mark = child.FindChild("SelectMark");
			if (mark != null && mark.gameObject.activeSelf)
				selected.Add(long.Parse(child.gameObject.name));
		}
		return selected.ToArray();
	}

	public virtual void UnSelectItemISN(long inISN)
	{
		SetChildActive(FindComponent(inISN.ToString()).gameObject, "SelectMark", false);
	}

	public virtual void ClearSelectedItem()
	{
		for (int i = 0; i < m_Grid.transform.childCount; ++i)
		{
			SetChildActive(m_Grid.transform.GetChild(i).gameObject, "SelectMark", false);
		}
	}

	/// <summary>
	/// Shows each card's worn mark again, once an item is put on or taken off.
	/// </summary>
	public void ShowEquipMarks()
	{
		foreach (InvenSlot slot in m_Slots)
		{
			slot.ShowEquipMark();
		}
	}

	//********** Slots **********
	protected Transform FindComponent(string name)
	{
		return m_Grid.transform.FindChild(name);
	}

	protected InvenSlot FindSlot(long isn)
	{
		foreach (InvenSlot slot in m_Slots)
		{
			if (slot.isn == isn)
				return slot;
		}
		return null;
	}

	/// <summary>
	/// Takes the item out of the tab and out of the user's inventory.
	/// </summary>
	public void Remove(CItem item)
	{
		RemoveSlot(item.ISN);

		CGamer user = DummyDataManager.Instance.GameUser;
		user.TotalInventory.Remove(item.ISN);
		switch (m_Type)
		{
			case ItemType.eWeapon: user.GetWeaponInven.Remove(item.ISN); break;
			case ItemType.eArmor: user.GetArmorInven.Remove(item.ISN); break;
			case ItemType.eAccessory: user.GetAccessoryInven.Remove(item.ISN); break;
			case ItemType.ePet: user.GetPetInven.Remove(item.ISN); break;
		}
	}

	private void RemoveSlot(long isn)
	{
		InvenSlot slot = FindSlot(isn);
		if (slot == null)
		{
			return;
		}

		m_Slots.Remove(slot);
		if (slot.component != null)
		{
			slot.component.transform.parent = null;
			Destroy(slot.component);
		}
	}

	protected void AllRemove()
	{
		foreach (InvenSlot slot in m_Slots)
		{
			if (slot.component != null)
			{
				slot.component.transform.parent = null;
				Destroy(slot.component);
			}
		}
		m_Slots.Clear();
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

	protected static void Destroy(Object obj)
	{
		Object.Destroy(obj);
	}

	protected static Object Instantiate(Object original)
	{
		return Object.Instantiate(original);
	}
}
