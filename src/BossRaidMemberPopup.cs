using System;
using UnityEngine;

/// <summary>
/// The boss raid popup where the player changes the helpers of the four member slots. Changes
/// are kept apart until OnOK writes them to the BossRaidManager and hands the helper list back;
/// OnCancel drops them.
/// </summary>
public class BossRaidMemberPopup : MonoBehaviour
{
	private HelperInfo[] m_helpers;
	private Action<HelperInfo[]> m_callback;
	private int[] m_slots = new int[BossRaidManager.MemberSlotCount];

	public void Initialize()
	{
		m_helpers = null;
		m_callback = null;
		gameObject.SetActive(false);
	}

	public void Show(HelperInfo[] helpers, Action<HelperInfo[]> callback)
	{
		m_helpers = helpers;
		m_callback = callback;

		BossRaidManager manager = GameClient.BossRaidManager;
		for (int i = 0; i < m_slots.Length; i++)
			m_slots[i] = manager.GetHelperIndex(i);

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Puts helper helperIndex into a slot (-1 empties it); a helper already in another slot
	/// leaves that slot.
	/// </summary>
	public void SelectHelper(int slot, int helperIndex)
	{
		if (helperIndex >= 0)
		{
			for (int i = 0; i < m_slots.Length; i++)
			{
				if (m_slots[i] == helperIndex)
					m_slots[i] = -1;
			}
		}
		m_slots[slot] = helperIndex;
	}

	public void OnOK()
	{
		BossRaidManager manager = GameClient.BossRaidManager;
		for (int i = 0; i < m_slots.Length; i++)
			manager.SetMemberSlot(i, m_slots[i]);

		Hide();

		if (m_callback != null)
			m_callback(m_helpers);
	}

	public void OnCancel()
	{
		Hide();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		UIBackButton.Instance.BackReturnStage();
	}
}
