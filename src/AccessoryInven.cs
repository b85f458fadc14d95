/*
 * Runs the accessory tab of an inventory screen on top of the AbInventory base. For each
 * accessory, Add clones a slot frame and names the clone after the item's ISN, and _MakeInfo fills
 * it from the accessory data table. Every later grid lookup, selection mark and parse goes back to
 * that name. OnPopup, SetEquipISN and GetAutoEquipISN pick the shared userItem, which isSell,
 * SellItem, Regist, Equipment and ClearSlot then act on. After equip, unequip and smithy changes,
 * CheckAllItemState redraws the lock overlays. The private comparers rank items by class, combat
 * power, level, code and ISN.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Util;

public class AccessoryInven : AbInventory
{
	private int count;

	/// <summary>
	/// The base receives the accessory item type, the user's accessory capacity and the fixed value
	/// 28. The panel is switched on while the popup buttons are wired, then hidden again, so that
	/// afterwards only Show controls whether it is visible.
	/// </summary>
	public AccessoryInven(GameObject tab, UIPanel panel, UIGrid grid, Popup popup, TweenAlpha Fadeout)
	:base(ItemType.eAccessory, tab, DummyDataManager.Instance.GameUser.m_nMaxInvenAccessory, 28, panel, grid, popup, Fadeout)
	{
		m_Panel.gameObject.SetActive(true);
		
		// Add clones this AccessoryFrame template, a sibling of the panel under the panel's
		// parent, once for each item.
		m_Prefab = (GameObject)m_Panel.transform.parent.Find("AccessoryFrame").gameObject;
		// OnPopup, SetInfo and ClearSlot branch on this global state when they choose popup
		// buttons, so the state read at that moment decides which buttons appear.
		InGameData.InvenState = e_InvenState.e_ACCESSORY_INVEN;
		
		// Each button GameObject under AccessoryPopup is registered under its EBtnType key, and
		// ActiveButton later shows or hides these registered buttons as a set.
		Transform item = m_Popup.Root.transform.FindChild("AccessoryPopup");
		m_Popup.AddBtn(EBtnType.eBtn_Equip,			item.FindChild("EquipButton").         gameObject);
		m_Popup.AddBtn(EBtnType.eBtn_Clear,			item.FindChild("ClearButton").         gameObject);
		m_Popup.AddBtn(EBtnType.eBtn_Sell,			item.FindChild("SellButton").          gameObject);
		m_Popup.AddBtn(EBtnType.eBtn_Regist,			item.FindChild("RegistButton").        gameObject);
		m_Popup.AddBtn(EBtnType.eBtn_UnRegist,		item.FindChild("UnRegistButton").      gameObject);
		m_Popup.AddBtn(EBtnType.eBtn_Confirm,			item.FindChild("ConfirmButton").       gameObject);
		m_Popup.AddBtn(EBtnType.eBtn_Close,			item.FindChild("CloseButton").         gameObject);
		m_Panel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The panel's active state follows isStart. When isStart is true the tab toggle is also turned
	/// on. The lock overlays are refreshed even when the panel is being hidden.
	/// </summary>
	public override void Show(bool isStart)
	{
		m_Panel.gameObject.SetActive(isStart);
		
		if(isStart)
		{
			m_Tab.GetComponent<UIToggle>().value = true;
		}
		
		CheckAllItemState();
	}
	
	public override void Hide()
	{
		m_Panel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Items beyond capacity are dropped without notice. widgetsAreStatic is switched off so the
	/// new widgets can be placed, and both exit paths put back the saved value.
	/// </summary>
	public override void Add(CItem item)
	{		
		if(IsFull)
		{
			return;
		}
		
		bool bStatic = m_Panel.widgetsAreStatic;
		m_Panel.widgetsAreStatic = false;
		
		GameObject component = GameObject.Instantiate(m_Prefab) as GameObject;
		// Naming the clone with the ISN string is the key that SetSelectMark, UnRegistMaterial,
		// FindComponent and GetSelectedItemISN rely on to find or parse the item again.
		component.transform.name = item.ISN.ToString();
		component.transform.parent = m_Grid.transform;
		component.transform.localPosition = Vector3.zero;
		component.transform.localScale = Vector3.one;

		// On failure _MakeInfo has already destroyed the clone, so the only cleanup left here is
		// restoring the panel flag, and no slot is recorded.
		if(!_MakeInfo(item, component))
		{
			m_Panel.widgetsAreStatic = bStatic;
			return;
		}

		// The slot's equip flag is true when any character wears the item, not only the current
		// character.
		int index = m_Slots.Add(new InvenSlot(0 < item.EquipCharacterCode, component, item.ISN));

		m_Panel.widgetsAreStatic = bStatic;
	}

	public override void Clear()
	{
		AllRemove();
	}
	
	/// <summary>
	/// Looks up static data by ItemCode. An unknown code destroys the clone and returns false, so
	/// Add records no slot.
	/// </summary>
	private bool _MakeInfo(CItem item, GameObject component)
	{
		AccessoryData_TorraLor data = DataManager.Instance.GetAccessoryData_Code(item.ItemCode);
		
		if( data == null )
		{
			GameObject.Destroy(component);
			return false;
		}
		
		// SlotEquip shows the item's NewFlag. TabNewIconSet reads this same child later to decide
		// the tab badge.
		GameObject slot = component.transform.FindChild("SlotEquip").gameObject;
		if( slot != null )
		{
			slot.SetActive(item.NewFlag);
		}
		
		UILabel level		= component.transform.FindChild("SlotLevelBG/SlotLevelLabel").GetComponent<UILabel>();
		UILabel name			= component.transform.FindChild("SlotNameLabel").GetComponent<UILabel>();
		UISprite icon 		= component.transform.FindChild("SlotIconSprite").GetComponent<UISprite>();
		UISprite background	= component.transform.FindChild("SlotLevelBG").GetComponent<UISprite>();
		UISprite grade		= component.transform.FindChild("SlotGradeSprite").GetComponent<UISprite>();
		UISprite category 	= component.transform.FindChild("CategorySprite").GetComponent<UISprite>();
		UILabel grade_label	= component.transform.FindChild("Grade").GetComponent<UILabel>();
		
		UIGrid GradeGrid = component.transform.FindChild("StatusSprite").FindChild("GradeGrid").GetComponent<UIGrid>();
		UILabel Exp_Label = component.transform.FindChild("StatusSprite").FindChild("ExpBGSprite").FindChild("ExpLabel").GetComponent<UILabel>();
		
		level.text = item.ItemLevel.ToString();
		if(background != null)
		{
			// Integer division puts the level into bands of ten. For example, level 27 gives 2 and
			// uses BG-Level20, level 9 gives 0, and every level from 40 up shares the Level40
			// style through the default case.
			int checkLevel = (int)item.ItemLevel / 10;

			switch(checkLevel)
			{
			case 0:
				level.color = GlobalVar.BackgoundLevel01Color;
				background.spriteName = "BG-Level01";
				break;
			case 1:
				level.color = GlobalVar.BackgoundLevel10Color;
				background.spriteName = "BG-Level10";
				break;
			case 2:
				level.color = GlobalVar.BackgoundLevel20Color;
				background.spriteName = "BG-Level20";
				break;
			case 3:
				level.color = GlobalVar.BackgoundLevel30Color;
				background.spriteName = "BG-Level30";
				break;
			case 4:
				level.color = GlobalVar.BackgoundLevel40Color;
				background.spriteName = "BG-Level40";
				break;
			default:
				level.color = GlobalVar.BackgoundLevel40Color;
				background.spriteName = "BG-Level40";
				break;
			}
		}
		name.text			= data.Name.ToString();
		icon.spriteName	= data.IconName;
		icon.MakePixelPerfect();
		// The grade sprite name is the enum name of the data class. A class outside S to E leaves
		// the name and grade colours and the grade text as the prefab had them.
		grade.spriteName	= ((eItemClass)data.Class).ToString();
		switch( (eItemClass)data.Class )
		{
		case eItemClass.S:
			name.color = GlobalVar.SGradeColor;
			grade_label.color = GlobalVar.SGradeColor;
			grade_label.text = StringTable.Get("Kr_Inven_ItemGrade6");
			break;
		case eItemClass.A:
			name.color = GlobalVar.AGradeColor;
			grade_label.color = GlobalVar.AGradeColor;
			grade_label.text = StringTable.Get("Kr_Inven_ItemGrade5");
			break;
		case eItemClass.B:
			name.color = GlobalVar.BGradeColor;
			grade_label.color = GlobalVar.BGradeColor;
			grade_label.text = StringTable.Get("Kr_Inven_ItemGrade4");
			break;
		case eItemClass.C:
			name.color = GlobalVar.CGradeColor;
			grade_label.color = GlobalVar.CGradeColor;
			grade_label.text = StringTable.Get("Kr_Inven_ItemGrade3");
			break;
		case eItemClass.D:
			name.color = GlobalVar.DGradeColor;
			grade_label.color = GlobalVar.DGradeColor;
			grade_label.text = StringTable.Get("Kr_Inven_ItemGrade2");
			break;
		case eItemClass.E:
			name.color = GlobalVar.EGradeColor;
			grade_label.color = GlobalVar.EGradeColor;
			grade_label.text = StringTable.Get("Kr_Inven_ItemGrade1");
			break;
		}
		// The category sprite and the experience bar are always hidden for accessories.
		category.gameObject.SetActive(false);
		Exp_Label.transform.parent.gameObject.SetActive(false);
		
		GradeGrid.repositionNow = true;
		
		// The worn marker appears only when the wearer is the character currently selected in
		// InGameData.
		component.transform.FindChild("SlotEquippedChar").gameObject.SetActive(InGameData.CharItemInfo.Character.Code == item.EquipCharacterCode);
		
		// The dimming below runs only for worn items. Items worn by another character are dimmed
		// here and are locked later by CheckAllItemState.
		if(0 < item.EquipCharacterCode)
		{
			if(InGameData.CharItemInfo.Character.Code == item.EquipCharacterCode)
			{
				component.transform.FindChild("SlotGradeSprite").GetComponent<UISprite>().alpha = 1.0f;
				component.transform.FindChild("Grade").GetComponent<UILabel>().alpha = 1.0f;
				component.transform.FindChild("StatusSprite").GetComponent<UISprite>().alpha = 1.0f;
				
				foreach(UISprite sprite in component.transform.FindChild("StatusSprite").FindChild("GradeGrid").GetComponentsInChildren<UISprite>())
				{
					sprite.alpha = 1.0f;
				}
				
				component.transform.FindChild("SlotIconSprite").GetComponent<UISprite>().alpha = 1.0f;
			}
			else
			{
				// Each element gets its own dimmed alpha: 0.2 for grade, 0.3 for the status frame
				// and grade pips, 0.4 for the icon. ClearSlot sets all of these back to 1.0.
				component.transform.FindChild("SlotGradeSprite").GetComponent<UISprite>().alpha = 0.2f;
				component.transform.FindChild("Grade").GetComponent<UILabel>().alpha = 0.2f;
				component.transform.FindChild("StatusSprite").GetComponent<UISprite>().alpha = 0.3f;
				
				foreach(UISprite sprite in component.transform.FindChild("StatusSprite").FindChild("GradeGrid").GetComponentsInChildren<UISprite>())
				{
					sprite.alpha = 0.3f;
				}
				
				component.transform.FindChild("SlotIconSprite").GetComponent<UISprite>().alpha = 0.4f;
			}
		}
		
		// RegistIcon marks a smithy base registration and EnchantIcon marks a material
		// registration. AllUnRegist and UnRegistMaterial switch these icons off again.
		component.transform.FindChild("RegistIcon").gameObject.SetActive(item.Regist == RegistType.eBase);
		component.transform.FindChild("EnchantIcon").gameObject.SetActive(item.Regist == RegistType.eMaterial);
		
		return true;
	}
	
	/// <summary>
	/// Acts on userItem, which OnPopup sets beforehand. An item worn by the current character
	/// cannot be sold: the exception popup opens, the item popup closes and false is returned.
	/// Items worn by other characters or by no one return true.
	/// </summary>
	public override bool isSell()
	{
		if(userItem.EquipCharacterCode == InGameData.CharItemInfo.Character.Code)
		{
			ExceptionPopup expPopup = m_Popup.Root.transform.parent.FindChild("ExceptionPopup").GetComponent<ExceptionPopup>();
			expPopup.Show(InvenException.EXP_EQUIPMENT, UITopManager.Instance.FadeOut);
			m_Popup.SetActive(false);
			
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Adds the data table's SellPrice to the local gold count, refreshes the top bar label, then
	/// removes the slot through the base Remove.
	/// </summary>
	public override void SellItem()
	{
		DummyDataManager.Instance.GameUser.m_nGold += DataManager.Instance.GetAccessoryData_Code(userItem.ItemCode).SellPrice;	
		
		UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
		Remove(userItem);
	}

	/// <summary>
	/// Same as the parameterless SellItem, but prices and removes the item passed in instead of
	/// userItem.
	/// </summary>
	public override void SellItem(CItem inItem)
	{
		DummyDataManager.Instance.GameUser.m_nGold += DataManager.Instance.GetAccessoryData_Code(inItem.ItemCode).SellPrice;	
		
		UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
		Remove(inItem);
	}

	/// <summary>
	/// Scans the whole accessory inventory and skips items worn by another character. The first
	/// eligible item seeds curAc and is compared with itself, which changes nothing. Each later
	/// item replaces curAc when its combat power is higher, or when the powers are equal and its
	/// ItemClass is higher. Example: current 120 against next 150 means next wins. Returns null
	/// when every item is worn by someone else.
	/// </summary>
	private CAccessoryItem GetAutoEquipItem()
	{
		CAccessoryItem curAc = null;
		
		foreach(KeyValuePair<long, CAccessoryItem> iter in DummyDataManager.Instance.GameUser.GetAccessoryInven)
		{		
			CAccessoryItem nextAc = DummyDataManager.Instance.GameUser.GetAccessoryInven[iter.Key];
			
			if(0 < nextAc.EquipCharacterCode) // 이미 착용한 장비라면
			{
				if(nextAc.EquipCharacterCode != InGameData.CharItemInfo.Character.Code)
				{
					continue;
				}
			}
			
			if(curAc == null) curAc = nextAc;	
			
			DataManager.Instance.CompareCombatPower_Accessory(
				curAc.ItemCode, curAc.ItemLevel, curAc.OptionDataArray,
				nextAc.ItemCode, nextAc.ItemLevel, nextAc.OptionDataArray,
				delegate(float iCheckCur, float iCheckNext)
				{
					// curAc is changed only inside this callback. A higher current score keeps it
					// and a lower one replaces it. The class comparison is reached only on an
					// exact tie.
					if(iCheckCur > iCheckNext) return;
					if(iCheckCur < iCheckNext)
					{
						curAc = nextAc;
						return;
					}
					if(curAc.ItemClass < nextAc.ItemClass)
					{
						curAc = nextAc;
						return;
					}
				}	
			);
		}
		
		return curAc;
	}

	/// <summary>
	/// Returns -1 when the inventory is empty or no item is eligible. Otherwise it stores the
	/// winner in userItem so that a following Equipment call equips it.
	/// </summary>
	public override long GetAutoEquipISN( int iType )
	{
		if( DummyDataManager.Instance.GameUser.GetAccessoryInven.Count < 1 ) return -1;
		
		CAccessoryItem item = GetAutoEquipItem();
		
		if( item == null ) return -1;
		
		userItem = item;
		
		return item.ISN;
	}
	
	/// <summary>
	/// Points userItem at the eligible item with this ISN, meaning unworn or worn by the current
	/// character. If nothing matches, userItem keeps its previous value.
	/// </summary>
	public override void SetEquipISN( long isn )
	{
		foreach(KeyValuePair<long, CAccessoryItem> iter in DummyDataManager.Instance.GameUser.GetAccessoryInven )
		{
			CAccessoryItem item = DummyDataManager.Instance.GameUser.GetAccessoryInven[iter.Key];
		
			if( 0 < item.EquipCharacterCode )
			{
				if( item.EquipCharacterCode != InGameData.CharItemInfo.Character.Code ) continue;
			}
			
			if( item.ISN == isn )
			{
				userItem = item;
				break;
			}
		}
	}

	/// <summary>
	/// Stores the new order and sort type in the base fields, then re-sorts and refreshes the lock
	/// overlays, so the base ArrangeByType sees the new values.
	/// </summary>
	public override void ChangeArrange(bool inOrderType, Inventory.eArrangeType inArrangeType)
	{
		iOrderType = inOrderType;
		iArrangeType = inArrangeType;

		Arrange();
		SetSuggest();
		
		Inventory invenInventory = UIManager.Instance.Inventory.obj.GetComponent<Inventory>();
	}

	/// <summary>
	/// Builds two sort buttons from InvenSortPrefab, stacked by the prefab's height: the class sort
	/// at offset 0 and the name sort one height above it. Only the active sort shows its marker.
	/// The class arrow turns 180 degrees when orderType is false, while the name marker is never
	/// rotated.
	/// </summary>
	public override void MakeArrangeCondition(Inventory.eArrangeType arrangeType, bool orderType, GameObject parent)
	{
		GameObject baseObj		= ObjectFunc.GetGameObjectInGameObject("InvenSortPrefab");
		float prefabHeight 		= baseObj.transform.FindChild("SortAF").GetComponent<UISprite>().height;

		GameObject button		= GameObject.Instantiate(baseObj) as GameObject;
		button.transform.parent		= parent.transform;		
		button.transform.localPosition	= Vector3.zero + new Vector3(0, (prefabHeight * 0), 0);
		button.transform.localRotation	= Quaternion.identity;
		button.transform.localScale	= Vector3.one;
		
		button.transform.FindChild("ArrangeTypeLabel").GetComponent<UILabel>().text = StringTable.Get("Kr_Inven_TypeOfSorted1");
		button.transform.FindChild("Arrange_Class_Sprite").gameObject.SetActive(false);
		button.transform.FindChild("Exchange_Up_Sprite").gameObject.SetActive(false);
		
		GameObject button2		= GameObject.Instantiate(baseObj) as GameObject;
		button2.transform.parent		= parent.transform;
		button2.transform.localPosition	= Vector3.zero + new Vector3(0, (prefabHeight * 1), 0);
		button2.transform.localRotation	= Quaternion.identity;
		button2.transform.localScale	= Vector3.one;
		
		button2.transform.FindChild("ArrangeTypeLabel").GetComponent<UILabel>().text = StringTable.Get("Kr_Inven_TypeOfSorted3");
		button2.transform.FindChild("Arrange_Class_Sprite").gameObject.SetActive(false);
		button2.transform.FindChild("Exchange_Up_Sprite").gameObject.SetActive(false);
		
		Quaternion upQuaternion = Quaternion.identity;
		if(!orderType)
		{
			upQuaternion 	= Quaternion.Euler(0f, 0f, 180f);
		}
		
		if(arrangeType == Inventory.eArrangeType.e_Class)
		{
			button.transform.FindChild("Arrange_Class_Sprite").gameObject.SetActive(true);
			button.transform.FindChild("Arrange_Class_Sprite").transform.localRotation = upQuaternion;
		}
		else
		{
			button2.transform.FindChild("Exchange_Up_Sprite").gameObject.SetActive(true);
		}

		// Each button's name holds its eArrangeType value as an integer string, for example the
		// class button is named after (int)e_Class.
		button.name		= ((int)Inventory.eArrangeType.e_Class).ToString();
		button2.name	= ((int)Inventory.eArrangeType.e_Name).ToString();
	}

	/// <summary>
	/// Shows a loading indicator, sorts the slots with the base ArrangeByType, asks the grid to lay
	/// itself out again, then stops the indicator. All of this runs in one call.
	/// </summary>
	protected override void Arrange()
	{
		IIndicator indigator = IndicatorManager.StartIndicator(string.Empty, false, true);

		ArrangeByType( iArrangeType );
		m_Grid.repositionNow = true;

		indigator.Stop();
	}

	/// <summary>
	/// Moves the popup under the given parent at pos before filling it. OffPopup moves it back to
	/// m_PopupParent and m_PopupPos.
	/// </summary>
	public override void OnPopup(MessageArg _arg, Transform parent, Vector3 pos)
	{
		m_Popup.Root.parent = parent;
		m_Popup.Root.localPosition = pos;

		OnPopup(_arg);
	}

	/// <summary>
	/// Finds userItem by matching the clicked slot's name against each ISN string. With no match,
	/// the previous userItem stays. The button set then depends on whether any character wears the
	/// item, the inventory state and the smithy page.
	/// </summary>
	public override void OnPopup(MessageArg _arg)
	{
		foreach( KeyValuePair<long, CAccessoryItem> iter in DummyDataManager.Instance.GameUser.GetAccessoryInven )
		{
			long isn = iter.Value.ISN;
			
			if( isn.ToString() != _arg.gameObject.name ) continue;
			
			userItem = iter.Value;
		}
		
		m_Popup.Root.gameObject.SetActive(true);
		
		if( 0 >= userItem.EquipCharacterCode )
		{
			if( InGameData.InvenState == e_InvenState.e_SMITHY )
			{
				if(Smithy.Instance.CurrentPage ==eSmithyPage.eUpgrade)
				{
					// On the upgrade page with a base already loaded, the base item itself and
					// every other item get different button sets. Both paths refresh the status
					// panel and return early, skipping the shared refresh at the end.
					if(Smithy.Instance.isBaseSlotFill)
					{
						if(_arg.gameObject.name == Smithy.Instance.GetBaseEntityISN().ToString())
						{
							m_Popup.ActiveButton( 160 );
							m_Popup.Root.gameObject.GetComponentInGameObject<StatusPopup>("AccessoryStatus").Refresh(userItem, true);
							return;
						}
						else
						{
							m_Popup.ActiveButton( 128 );
							m_Popup.Root.gameObject.GetComponentInGameObject<StatusPopup>("AccessoryStatus").Refresh(userItem, true);
							return;
						}
					}
				}
		
				if(userItem.Regist == RegistType.eBase || userItem.Regist == RegistType.eMaterial)
				{
					m_Popup.ActiveButton( 160 );
				}
				else
				{
					m_Popup.ActiveButton( 152 );
				}
				
			}
			else
			{
				m_Popup.ActiveButton( 137 );
			}
		}
		else
		{
			// Every worn item, including one worn by another character, takes this branch. Only
			// the level-up, enhance and transcendence pages look at the registration state.
			if( InGameData.InvenState == e_InvenState.e_SMITHY )
			{
				if( Smithy.Instance.CurrentPage == eSmithyPage.eLevelUp
				   || Smithy.Instance.CurrentPage == eSmithyPage.eEnhance
				   || Smithy.Instance.CurrentPage == eSmithyPage.eTranscendence )
				{
					if(userItem.Regist == RegistType.eBase || userItem.Regist == RegistType.eMaterial)
					{
						m_Popup.ActiveButton( 160 );
					}
					else
					{
						m_Popup.ActiveButton( 144 );
					}
				}
				else
				{
					m_Popup.ActiveButton( 132 );
				}
			}
			else
			{
				m_Popup.ActiveButton( 132 );
			}
		}
		
		m_Popup.Root.gameObject.GetComponentInGameObject<StatusPopup>("AccessoryStatus").Refresh(userItem, true);
	}

	/// <summary>
	/// Registers userItem with the smithy and routes the smithy result callback to EnchantResult.
	/// Items already marked success or fail return right after registration, without closing popups
	/// or refreshing locks.
	/// </summary>
	public override void Regist()
	{	
		ESmithyState state = Smithy.Instance.RegistItem(userItem);
		Smithy.Instance.CallBackResult = EnchantResult;
		
		if( userItem.Regist == RegistType.eSuccess || userItem.Regist == RegistType.eFail ) return;

		// If the smithy is still open after registering, only the item popup is hidden. If it
		// reports Close, OffPopup also sends the popup back to its saved parent.
		if( state != ESmithyState.ESmithyState_Close )
		{
			m_Popup.SetActive(false);	
		}
		else
		{
			OffPopup();
			OffPopup();
		}
		
		CheckAllItemState();
	}

	/// <summary>
	/// Closes the popup, unregisters userItem from the smithy, then refreshes the lock overlays.
	/// </summary>
	public override void UnRegist()
	{
		OffPopup();
		Smithy.Instance.UnRegistItem(userItem);
		
		CheckAllItemState();
	}
	
	/// <summary>
	/// Hides the registration and enchant icons on every grid child. Item registration state and
	/// the smithy are left unchanged.
	/// </summary>
	public override void AllUnRegist()
	{
		for(int i = 0 ; i < m_Grid.transform.childCount ; i++)
		{
			if(	m_Grid.transform.GetChild(i).FindChild("RegistIcon").gameObject.activeSelf || m_Grid.transform.GetChild(i).FindChild("EnchantIcon").gameObject.activeSelf)
			{
				m_Grid.transform.GetChild(i).FindChild("RegistIcon").gameObject.SetActive(false);
				m_Grid.transform.GetChild(i).FindChild("EnchantIcon").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Finds the slot by its ISN name. If no child has that name, FindChild returns null and the
	/// chained access throws.
	/// </summary>
	public override void UnRegistMaterial(long isn)
	{
		m_Grid.transform.FindChild(isn.ToString()).FindChild("EnchantIcon").gameObject.SetActive(false);
	}

	public override bool isEquipment()
	{
		return true;
	}

	public void SetSuggest()
	{
		CheckAllItemState();
	}
	
	/// <summary>
	/// The model argument is only checked for null. The current character's old accessory is
	/// cleared first, because ClearSlot writes -1 into the character's accessory ISN. Done after
	/// Equipment, it would erase the new ISN.
	/// </summary>
	public override void Equipment(GameObject model)
	{
		if(null == model) return;
		
		CCharacter character = DummyDataManager.Instance.GetMyCurrentCharater();
		if( character.m_nAccessoryISN != -1 )
		{
			ClearSlot(DummyDataManager.Instance.GameUser.GetAccessoryInven[character.m_nAccessoryISN], 0);
		}
		
		// Clears the new flag, equips userItem, then re-sorts and refreshes the lock overlays.
		userItem.NewFlag = false;
		Equipment(userItem);

		Arrange();
		SetSuggest();
	}

	/// <summary>
	/// Puts the popup back under its saved parent and position, then hides it.
	/// </summary>
	public override void OffPopup()
	{
		m_Popup.Root.parent = m_PopupParent;
		m_Popup.Root.localPosition = m_PopupPos;
		
		m_Popup.SetActive(false);
	}

	/// <summary>
	/// Fills the detail popup from the data table. The +level row appears only above level 0, and
	/// that level is read again from the user's inventory by ISN.
	/// </summary>
	protected override void SetInfo(CItem item)
	{
		AccessoryData_TorraLor data = DataManager.Instance.GetAccessoryData_Code(item.ItemCode);

		string _EquipBestCheck 	= string.Empty;
		string _EquipEnchantedCheck		= string.Empty;
		
		if(item.Regist == RegistType.eSuccess || item.Regist == RegistType.eFail )
		{
			if( InGameData.InvenState != e_InvenState.e_SMITHY )
			{
				if(item.Regist == RegistType.eSuccess)
					_EquipEnchantedCheck	= StringTable.Get("Kr_PopUp_EquipmentInfo7");
				else
					_EquipEnchantedCheck	= StringTable.Get("Kr_PopUp_EquipmentInfo12");
			}
		}
		
		m_Popup.GetComponent<UISprite>("Equip_Icon").spriteName 	= data.IconName;
		m_Popup.GetComponent<UISprite>("Equip_Grade").spriteName			= ((eItemClass)data.Class).ToString();
		m_Popup.GetComponent<UISprite>("Equip_CategoryIcon").spriteName	= "Class_icons_8";
		
		int currentItemLevel = DummyDataManager.Instance.GameUser.GetAccessoryInven[item.ISN].ItemLevel;
		
		if( 0 < currentItemLevel )
		{
			m_Popup.GetComponent<UILabel>("Equip_Category").text	= "+" + currentItemLevel.ToString();

			m_Popup.GetComponent<UILabel>("Equip_Category").transform.parent.gameObject.SetActive(true);
			m_Popup.GetComponent<UIGrid>("EquipInfomationGrid_Level").gameObject.SetActive(false);
		}
		else
		{
			m_Popup.GetComponent<UILabel>("Equip_Category").transform.parent.gameObject.SetActive(false);
			m_Popup.GetComponent<UIGrid>("EquipInfomationGrid_Level").repositionNow = true;
		}
		
		m_Popup.GetComponent<UILabel>("Equip_Name").text		= data.Info;
		m_Popup.GetComponent<UILabel>("Equip_ClassLevel").text	= ((eItemClass)data.Class).ToString();
		
		// Each stat row is shown only when its value is above zero. For example, an HP of 0 hides
		// the HP row while its text is still written.
		AccessoryStats outgame = DataManager.Instance.LoadAccessoryStats(item.ItemCode, item.ItemLevel, item.OptionDataArray);
		
		m_Popup.GetComponent<UILabel>("Equip_Damage_Text").transform.parent.gameObject.SetActive((0 < outgame.OutGame_AttackDamage));
		m_Popup.GetComponent<UILabel>("Equip_Damage_Text").text					= outgame.OutGame_String_AttackDamage;
		
		m_Popup.GetComponent<UILabel>("Equip_Attack_Speed_Text").transform.parent.gameObject.SetActive(0f < outgame.OutGame_AttackSpeed_Plus);
		m_Popup.GetComponent<UILabel>("Equip_Attack_Speed_Text").text			= outgame.OutGame_String_AttackSpeed_Plus;

		m_Popup.GetComponent<UILabel>("Equip_Critical_Rate_Text").transform.parent.gameObject.SetActive((0f < outgame.OutGame_CriticalRate));
		m_Popup.GetComponent<UILabel>("Equip_Critical_Rate_Text").text			= outgame.OutGame_String_CriticalRate;
		
		m_Popup.GetComponent<UILabel>("Equip_Defense_Text").transform.parent.gameObject.SetActive((0 < outgame.OutGame_Defense));
		m_Popup.GetComponent<UILabel>("Equip_Defense_Text").text				= outgame.OutGame_String_Defense;

		m_Popup.GetComponent<UILabel>("Equip_HP_Text").transform.parent.gameObject.SetActive((0 < outgame.OutGame_HP));
		m_Popup.GetComponent<UILabel>("Equip_HP_Text").text						= outgame.OutGame_String_HP;
		
		m_Popup.GetComponent<UILabel>("Equip_HP_Regen_Text").transform.parent.gameObject.SetActive((0 < outgame.OutGame_HpRegen));
		m_Popup.GetComponent<UILabel>("Equip_HP_Regen_Text").text				= outgame.OutGame_String_HpRegen;
		
		m_Popup.GetComponent<UILabel>("Equip_HP_Steal_Text").transform.parent.gameObject.SetActive((0 < outgame.OutGame_HpSteal));
		m_Popup.GetComponent<UILabel>("Equip_HP_Steal_Text").text				= outgame.OutGame_String_HpSteal;
		
		// 그리드와 내용물을 사용하는 모든 UI 연쇄적으로 Reposition;
		m_Popup.Root.transform.FindChild("AccessoryStatus").GetComponent<UIGrid>().repositionNow = true;
		
		// Chooses buttons the same way OnPopup does, except that there is no upgrade-page special
		// case and any worn item gets the same set.
		if( 0 >= item.EquipCharacterCode )
		{
			if(InGameData.InvenState == e_InvenState.e_SMITHY)
			{
				
				if(item.Regist == RegistType.eBase || item.Regist == RegistType.eMaterial)
				{
					m_Popup.ActiveButton( 160 );
				}
				else
				{
					m_Popup.ActiveButton( 152 );
				}
			}
			else
			{
				m_Popup.ActiveButton( 137 );
			}
		}
		else
		{
			m_Popup.ActiveButton( 132 );
		}
	}

	/// <summary>
	/// Marks the item as not new, writes it into the equipped accessory data of InGameData and
	/// stores its ISN on the current character. If the equipment slot view is open, it is updated
	/// and closed, and then the tab badge is recomputed.
	/// </summary>
	public override void Equipment(CItem item)
	{
		InvenSlot slot = null;
		IEnumerator iter = m_Slots.GetEnumerator();
		while(iter.MoveNext())
		{
			slot = (InvenSlot)iter.Current;
			if(slot.isn == item.ISN)
			{
				break;
			}
		}
		
		item.NewFlag = false;
		InGameData.CharItemInfo.Accessory.InputData(item);
		CCharacter character = DummyDataManager.Instance.GetMyCurrentCharater();
		character.m_nAccessoryISN = item.ISN;

		if (Inventory.Instance.currentEquipmentSlot != null)
		{
			Inventory.Instance.currentEquipmentSlot.CurrentSlotEquipment(item);
			Inventory.Instance.currentEquipmentSlot.ClosePopup();
		}
		
		OffPopup();
		TabNewIconSet();
	}
	
	/// <summary>
	/// Turns the tab badge on and stops at the first slot whose SlotEquip child is active. If none
	/// is active, the last pass leaves the badge off. With no slots, the badge is left as it was.
	/// </summary>
	private void TabNewIconSet()
	{
		InvenSlot slot = null;
		IEnumerator iter = m_Slots.GetEnumerator();
		while(iter.MoveNext())
		{
			slot = (InvenSlot)iter.Current;
			
			if(slot.component.transform.FindChild("SlotEquip").gameObject.activeSelf)
			{
				m_Tab.transform.FindChild("SlotEquip").gameObject.SetActive(true);
				return;
			}
			else
			{
				m_Tab.transform.FindChild("SlotEquip").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The model argument is ignored. The other overload does all the work for the given item.
	/// </summary>
	public override void ClearSlot(GameObject model, CItem item, int popupType = 0)
	{
		ClearSlot(item, popupType);
	}

	/// <summary>
	/// The model argument is ignored. This clears userItem.
	/// </summary>
	public override void ClearSlot(GameObject model, int popupType = 0)
	{
		ClearSlot(userItem, popupType);
	}

	/// <summary>
	/// When no slot matches, the loop ends holding the last slot, so the ISN is checked again
	/// before the dimming is undone.
	/// </summary>
	public override void ClearSlot(CItem item, int popupType = 0)
	{
		InvenSlot slot = null;
		IEnumerator iter = m_Slots.GetEnumerator();
		while(iter.MoveNext())
		{
			slot = (InvenSlot)iter.Current;
			if(slot.isn == item.ISN)
			{
				break;
			}
		}

		if(slot != null)
		{
			if(slot.isn == item.ISN)
			{
				slot.component.transform.FindChild("SlotEquippedChar").gameObject.SetActive(false);
				slot.isEquip		= false;
					
				slot.component.transform.FindChild("SlotGradeSprite").GetComponent<UISprite>().alpha = 1.0f;
				slot.component.transform.FindChild("Grade").GetComponent<UILabel>().alpha = 1.0f;
				slot.component.transform.FindChild("StatusSprite").GetComponent<UISprite>().alpha = 1.0f;
				
				foreach(UISprite sprite in slot.component.transform.FindChild("StatusSprite").FindChild("GradeGrid").GetComponentsInChildren<UISprite>())
				{
					sprite.alpha = 1.0f;
				}
				
				slot.component.transform.FindChild("SlotIconSprite").GetComponent<UISprite>().alpha = 1.0f;
			}
		}
		
		{
			// Looks up the wearer by the item's EquipCharacterCode, so this must run before that
			// code is reset to 0. The wearer's accessory ISN becomes -1.
			CCharacter character 			= DummyDataManager.Instance.GameUser.GetCharacterInven[item.EquipCharacterCode];
			character.m_nAccessoryISN		= -1;
			item.EquipCharacterCode		= 0;
			
			// Only clearing the current character's accessory resets the equipped accessory code
			// in InGameData and the open equipment slot view.
			if( InGameData.CharItemInfo.Character.Code == character.ItemCode )
			{
				InGameData.CharItemInfo.Accessory.Code = 0;
				
				if (Inventory.Instance.currentEquipmentSlot != null)
				{
					Inventory.Instance.currentEquipmentSlot.CurrentSlotClear(item);
				}
			}
			
			// Inside the smithy, any nonzero registration state selects a different button set
			// than an unregistered item.
			if( InGameData.InvenState == e_InvenState.e_SMITHY )
			{
				if(item.Regist != 0)
					m_Popup.ActiveButton( 168 );
				else
					m_Popup.ActiveButton( 152 );
			}
			else
			{
				m_Popup.ActiveButton( 137 );
			}
			
			OffPopup();
			
			if (Inventory.Instance.currentEquipmentSlot != null)
			{
				Inventory.Instance.currentEquipmentSlot.ClosePopup();
			}
			
			CheckAllItemState();
		}
	}
	
	/// <summary>
	/// Refreshes the owner locks first, then applies the smithy level-cap blocking on top of them.
	/// </summary>
	protected override void CheckAllItemState()
	{
		// 슬롯 아이템 체크하기;
		updateAllreadyOwnerItem();
		BlockSmithCondition();
	}
	
	/// <summary>
	/// Acts only when the smithy UI object exists, the smithy is on the level-up page and no base
	/// item is loaded yet.
	/// </summary>
	protected override void BlockSmithCondition()
	{
		// 대장장이 기능 사용중;
		if( UIManager.Instance.Smithy.obj != null )
		{
			if( Smithy.Instance.CurrentPage == eSmithyPage.eLevelUp )		// 레벨 강화 페이지에서 사용됨;
			{
				if(!Smithy.Instance.isBaseSlotFill)
				{	
					//최대 레벨인 장비 선택 불가 처리 하라고 함
					BlockLevelMaxItem();
				}
			}
		}
	}
	
	/// <summary>
	/// Visits every owned accessory that has a grid slot. Items with no slot are skipped. Unworn
	/// items and items worn by the current character are activated, and items worn by other
	/// characters get the lock overlay.
	/// </summary>
	protected override void updateAllreadyOwnerItem()
	{
		// 인벤토리에 있는 아이템들 Update;
		foreach( KeyValuePair<long, CAccessoryItem> iter in DummyDataManager.Instance.GameUser.GetAccessoryInven )
		{
			UnityEngine.Transform obj = FindComponent( iter.Value.ISN.ToString() );

			if( null == obj )
			{
				continue;
			}
			
			// 귀속하지 않은 장비는 ISN에 일치하는 아이템인 경우에만 체크한다;
			if( iter.Value.EquipCharacterCode <= 0 )
			{
				ActivateMatchOrNoOwnerItem(iter.Value, obj.gameObject);
				continue;
			}
			
			// 착용한 캐릭과 같은 장비고 일치하는 아이템인 경우만 활성화 한다;
			if( iter.Value.EquipCharacterCode == InGameData.CharItemInfo.Character.Code )
			{
				ActivateMatchOrNoOwnerItem(iter.Value, obj.gameObject);
			}
			else
			{
				deActivateNotmatchItem(iter.Value, obj.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Shows the lock frame and the wearer's name slot. LockChar_NoWorry appears only while the
	/// smithy UI object is absent.
	/// </summary>
	protected override void deActivateNotmatchItem(CItem item, GameObject preFabObj)
	{
		// 일단 걍 잠금;
		preFabObj.transform.FindChild("SlotLock").gameObject.SetActive(true);
		preFabObj.transform.FindChild("SlotLockCharName").gameObject.SetActive(true);
		preFabObj.transform.FindChild("LockChar_NoWorry").gameObject.SetActive(UIManager.Instance.Smithy.obj == null);
		preFabObj.transform.FindChild("LockChar_OtherCharEquipped").gameObject.SetActive(true);
		
		// Three fixed wearer codes select three string table entries. Any other code leaves
		// whatever text the label already had.
		switch(item.EquipCharacterCode)
		{
			case 1000100: preFabObj.transform.FindChild("LockChar_OtherCharEquipped").GetComponent<UILabel>().text = StringTable.Get("Kr_PopUp_equipment1");
				break;
			case 1000200: preFabObj.transform.FindChild("LockChar_OtherCharEquipped").GetComponent<UILabel>().text = StringTable.Get("Kr_PopUp_EquipmentInfo5");
				break;
			case 1000300: preFabObj.transform.FindChild("LockChar_OtherCharEquipped").GetComponent<UILabel>().text = StringTable.Get("Kr_PopUp_EquipmentInfo6");
				break;
		}
		
		preFabObj.transform.FindChild("LockEnchanting1").gameObject.SetActive(false);
		preFabObj.transform.FindChild("LockEnchanting2").gameObject.SetActive(false);
		
		// Called from updateAllreadyOwnerItem, the code is always above zero, so LockEnchanting2
		// is the overlay shown in that case.
		if(item.EquipCharacterCode <= 0)
		{
			preFabObj.transform.FindChild("LockChar_OtherCharEquipped").GetComponent<UILabel>().text = StringTable.Get("Kr_PopUp_EquipmentInfo11");
			preFabObj.transform.FindChild("LockEnchanting1").gameObject.SetActive(true);
		}
		else
		{
			preFabObj.transform.FindChild("LockEnchanting2").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Maps indexes 1 to 3 to three fixed character codes and returns true only when the current
	/// character's code equals the mapped value. Any other index keeps -1.
	/// </summary>
	protected override bool IsAvailableEquip(int onlyCharEquipIdx)
	{
		bool bAvailable = false;
		int checkValue = -1;

		switch( onlyCharEquipIdx )
		{
		case 1:
			checkValue = 1000100;
			break;
		case 2:
			checkValue = 1000200;
			break;
		case 3:
			checkValue = 1000300;
			break;
		}
		
		if( InGameData.CharItemInfo.Character.Code == checkValue )
		{
			bAvailable = true;
		}
		
		return bAvailable;
	}

	/// <summary>
	/// The path string reaches the SelectMark child of the slot with this ISN in a single lookup. A
	/// missing slot or child simply returns.
	/// </summary>
	public override void SetSelectMark(long inISN)
	{
		string key = inISN.ToString() + "/SelectMark";
		
		UnityEngine.Transform item = m_Grid.transform.FindChild(key);
		if(item == null) return;
		
		item.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Counts grid children whose SelectMark child is active. Every child must have a SelectMark
	/// child.
	/// </summary>
	public override int GetSelectedItemCount()
	{
		int count = 0;
		
		for(int i = 0; i < m_Grid.transform.childCount; i++)
		{
			if(m_Grid.transform.GetChild(i).FindChild("SelectMark").gameObject.activeSelf)
			{
				count++;
			}
		}	
		
		return count;
	}	
	
	/// <summary>
	/// The array is sized from GetSelectedItemCount and then filled in grid child order. Each slot
	/// name is parsed back to the ISN that Add wrote into it.
	/// </summary>
	public override long[] GetSelectedItemISN()
	{
		long[] result = {};
		int selectedIndex = 0;
		
		result = new long[GetSelectedItemCount()];
		
		for(int i = 0; i < m_Grid.transform.childCount; i++)
		{
			if(m_Grid.transform.GetChild(i).FindChild("SelectMark").gameObject.activeSelf)
			{
				result[selectedIndex++] = long.Parse(m_Grid.transform.GetChild(i).gameObject.name);
			}
		}
		
		return result;
	}

	/// <summary>
	/// Unlike SetSelectMark, this does not check for null, so an unknown ISN makes the chained
	/// access throw.
	/// </summary>
	public override void UnSelectItemISN(long inISN)
	{
		m_Grid.transform.FindChild(inISN.ToString()).FindChild("SelectMark").gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the selection mark on every grid child.
	/// </summary>
	public override void ClearSelectedItem()
	{
		for(int i = 0; i < m_Grid.transform.childCount; i++)
		{
			m_Grid.transform.GetChild(i).FindChild("SelectMark").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Resets the scroll view to relative position (0,0), which is the start of its content.
	/// </summary>
	public override void ItemPanelArrange()
	{	
		UIScrollView panel	= m_Panel.GetComponent<UIScrollView>();
		if(null != panel)
		{
			if(null != panel.transform)
			{
				panel.relativePositionOnReset = new Vector2(0,0);
				panel.ResetPosition();
			}
		}
	}

	/// <summary>
	/// The starting sign is -1 when iOrderType is false and 1 when it is true. Name sorting forces
	/// -1. A higher class keeps the sign and a lower class flips it. Example: with iOrderType true,
	/// class 3 against class 1 returns 1, and swapping them returns -1. Equal classes fall through
	/// to combat power.
	/// </summary>
	private int CompareWithClass(CAccessoryItem infoA, CAccessoryItem infoB)
	{
		int result = 0;
		
		if(!iOrderType)
		{
			result = -1;
		}
		else
		{
			result = 1;
		}

		if(iArrangeType == Inventory.eArrangeType.e_Name)
		{
			result = -1;
		}

		if(infoA.ItemClass > infoB.ItemClass)
		{
			result *= 1;
		}
		else if(infoA.ItemClass < infoB.ItemClass)
		{
			result *= -1;
		}
		else
		{
			return CompareWithCombatPower(infoA, infoB);
		}
		
		return result;
	}

	/// <summary>
	/// Uses the same starting sign as CompareWithClass. Combat power is truncated to int before
	/// comparing, so 10.2 and 10.9 both become 10 and compare as equal, returning 0.
	/// </summary>
	private int CompareWithCombatPower(CAccessoryItem infoA, CAccessoryItem infoB)
	{
		int result = 0;
		
		if(!iOrderType)
		{
			result = -1;
		}
		else
		{
			result = 1;
		}
		
		if(iArrangeType == Inventory.eArrangeType.e_Name)
		{
			result = -1;
		}

		int CheckA = (int)InGameData.GetCombatPower_Accessory(infoA.ItemCode, infoA.ItemLevel, infoA.OptionDataArray);
		int CheckB = (int)InGameData.GetCombatPower_Accessory(infoB.ItemCode, infoB.ItemLevel, infoB.OptionDataArray);

		if(CheckA > CheckB)
		{
			result *= 1;
		}
		else if(CheckA < CheckB)
		{
			result *= -1;
		}
		else
		{
			result = 0;
		}

		return result;
	}

	/// <summary>
	/// The default order chains class, level, item code and ISN. At each step a larger value in A
	/// gives -1, which under the usual Comparison convention puts the larger value first. Example:
	/// same class, level 12 against level 5 gives -1.
	/// </summary>
	private int DefalutSorting(CAccessoryItem infoA, CAccessoryItem infoB)
	{
		int result = -1;
		
		if(infoA.ItemClass > infoB.ItemClass)
		{
			result *= 1;
		}
		else if(infoA.ItemClass < infoB.ItemClass)
		{
			result *= -1;
		}
		else
		{
			return DefaultSortingWithLevel(infoA, infoB);
		}
		
		return result;
	}

	/// <summary>
	/// Only equal levels move on to the item code comparison.
	/// </summary>
	private int DefaultSortingWithLevel(CAccessoryItem infoA, CAccessoryItem infoB)
	{
		int result = -1;
		
		if(infoA.ItemLevel > infoB.ItemLevel)
		{
			result *= 1;
		}
		else if(infoA.ItemLevel < infoB.ItemLevel)
		{
			result *= -1;
		}
		else
		{
			return DefaultSortingWithItemCode(infoA, infoB);
		}

		return result;
	}
	
	/// <summary>
	/// Only equal item codes move on to the ISN comparison.
	/// </summary>
	private int DefaultSortingWithItemCode(CAccessoryItem infoA, CAccessoryItem infoB)
	{
		int result = -1;
		
		if(infoA.ItemCode > infoB.ItemCode)
		{
			result *= 1;
		}
		else if(infoA.ItemCode < infoB.ItemCode)
		{
			result *= -1;
		}
		else
		{
			return DefaultSortingWithObtain(infoA, infoB);
		}
		
		return result;
	}
	
	/// <summary>
	/// The last tie-break. A larger ISN gives -1, and 0 comes back only when both ISNs are equal.
	/// </summary>
	private int DefaultSortingWithObtain(CAccessoryItem infoA, CAccessoryItem infoB)
	{
		int result = -1;
		
		if(infoA.ISN > infoB.ISN)
		{
			result *= 1;
		}
		else if(infoA.ISN < infoB.ISN)
		{
			result *= -1;
		}
		else
		{
			result = 0;
		}

		return result;
	}
}
