using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the helper picker: photo, name, level, the grade and icon of each equipment kind,
/// the join button, a check mark for a picked row and a cover for a row that cannot be picked.
/// </summary>
public class UIFriendPrefab : UIScrollItemBase
{
	public class ButtonView
	{
		public GameObject root;
		public UILabel label;
	}

	public class EquipView
	{
		public UISprite Grade;
		public UISprite Icon;
	}

	public UISprite Photo;
	public UISprite PhotoFrame;
	public UILabel NickName;
	public UILabel Level;
	public UIGrid EquipGrid;
	public GameObject CheckMark;
	public GameObject DisableCover;

	public ButtonView JoinBtn = new ButtonView();
	public Dictionary<ItemType, EquipView> Equips = new Dictionary<ItemType, EquipView>()
	{
		{ ItemType.eWeapon, new EquipView() },
		{ ItemType.eArmor, new EquipView() },
		{ ItemType.eAccessory, new EquipView() },
	};

	private bool m_checked;
	private bool m_enable = true;

	public bool IsChecked
	{
		get { return m_checked; }
	}

	public bool IsEnable
	{
		get { return m_enable; }
	}

	/// <summary>
	/// Flips the picked state of the row.
	/// </summary>
	public void Toggle()
	{
		m_checked = !m_checked;
		if (null != CheckMark)
			CheckMark.SetActive(m_checked);
	}

	public void Enable()
	{
		m_enable = true;
		if (null != DisableCover)
			DisableCover.SetActive(false);
	}

	public void Disable()
	{
		m_enable = false;
		if (null != DisableCover)
			DisableCover.SetActive(true);
	}
}
