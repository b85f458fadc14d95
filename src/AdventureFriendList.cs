/*
 * Fills the friends popup for one stage from a map of friends, sorted by nickname, then shows it;
 * ClosePopup hides it again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popup of the adventure map listing the friends who reached a stage.
/// </summary>
public class AdventureFriendList : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel countLabel;

	private List<CFriendInfo> m_friends = new List<CFriendInfo>();
	private int m_chapter;
	private int m_stage;

	public void Reflash(Dictionary<long, CFriendInfo> friends, int chapter, int stage)
	{
		m_chapter = chapter;
		m_stage = stage;
		m_friends.Clear();
		// A null map leaves the list empty, so the count label reads 0.
		if (null != friends)
			m_friends.AddRange(friends.Values);
		// Ordinal comparison orders names by character code rather than by culture, so the order
		// is the same on every device.
		m_friends.Sort((a, b) => string.Compare(a.nickName, b.nickName, System.StringComparison.Ordinal));

		if (null != titleLabel)
			titleLabel.text = m_chapter + "-" + m_stage;
		if (null != countLabel)
			countLabel.text = m_friends.Count.ToString();
		gameObject.SetActive(true);
	}

	public void ClosePopup()
	{
		gameObject.SetActive(false);
	}
}
