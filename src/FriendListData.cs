using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rows of the game friend list, built from DummyDataManager.GetBuddy and sorted by name or by
/// last login. Each row is named with the friend's USN, which the list's buttons read back.
/// </summary>
public class FriendListData
{
	protected UICustomDraggablePanel m_DraggablePanel;
	protected List<CFriendInfo> m_FriendList = new List<CFriendInfo>();

	public FriendListData(UICustomDraggablePanel draggablePanel)
	{
		m_DraggablePanel = draggablePanel;
	}

	public void Show()
	{
		m_FriendList.Clear();
		foreach (KeyValuePair<long, CFriendInfo> pair in DummyDataManager.Instance.GetBuddy)
			m_FriendList.Add(pair.Value);
		Sort();
		Draw();
	}

	private void Draw()
	{
		m_DraggablePanel.TemplatePrefab = GameObject.Find("Friendlist_Win");
		m_DraggablePanel.relativePositionOnReset = new Vector2(0, 0);
		m_DraggablePanel.ResetPosition();
		m_DraggablePanel.Init<UIScrollItemBase>(m_FriendList.Count, SetData);
	}

	private void SetData(UIListItem item, int index)
	{
		if (0 > index || index >= m_FriendList.Count)
			return;

		CFriendInfo info = m_FriendList[index];
		UIScrollItemBase row = item.Target.GetComponent<UIScrollItemBase>();
		row.Item = item;

		item.Target.name = info.usn.ToString();

		Transform nickName = item.Target.transform.FindChild("Friendlist_Win_Nickname");
		if (null != nickName)
			nickName.GetComponent<UILabel>().text = info.nickName;

		// A friend still in the 24 h cooldown shows the sent mark with the time left (as
		// GameFriendList.SendFriendShipComplate shows it: hours, or minutes under an hour) and
		// cannot be sent to.
		Transform give = item.Target.transform.FindChild("BuddyGiveFriendship");
		if (null != give)
		{
			TimeSpan left = Util.UtilTime.ConvertLocalTime(info.friendShipExpiredDate) - DateTime.UtcNow;
			bool cooling = 0 < left.Ticks;
			Transform sendUI = give.FindChild("SendUI");
			if (null != sendUI)
			{
				sendUI.gameObject.SetActive(cooling);
				sendUI.FindChild("LeftHourMsg").gameObject.SetActive(1 <= left.TotalHours);
				sendUI.FindChild("LeftMinMsg").gameObject.SetActive(1 > left.TotalHours);
				sendUI.FindChild("Description_Label").GetComponent<UILabel>().text = 0 < left.Days ? STRING_DEFINE.UI_FRIENDITEM_24_HOUR : (0 < left.Hours ? left.Hours : Math.Max(1, left.Minutes)).ToString();
			}
			BoxCollider collider = give.GetComponent<BoxCollider>();
			if (null != collider)
				collider.enabled = !cooling;
		}
	}

	public int GetListCnt()
	{
		return m_FriendList.Count;
	}

	public CFriendInfo GetFriendInfo(long usn)
	{
		return m_FriendList.Find(x => x.usn == usn);
	}

	public void AddFriend(CFriendInfo info)
	{
		if (null != GetFriendInfo(info.usn))
			return;
		m_FriendList.Add(info);
		Sort();
		Draw();
	}

	public void DeleteFriend(long usn)
	{
		if (0 < m_FriendList.RemoveAll(x => x.usn == usn))
			Draw();
	}

	public void SetFriendShipExpiredDate(long usn, long expiredDate)
	{
		CFriendInfo info = GetFriendInfo(usn);
		if (null != info)
			info.friendShipExpiredDate = expiredDate;
	}

	/// <summary>
	/// Sorts by name; 1 is descending, 0 ascending, -1 flips the current order.
	/// </summary>
	public void Sort_Name(int order)
	{
		DummyDataManager data = DummyDataManager.Instance;
		if (order < 0)
			order = (data.m_GameFriend_Sort_Type == eGAME_FRIEND_SORT_TYPE.GAME_FRIEND_SORT_NAME && data.m_GameFriend_Sort_Name != 1) ? 1 : 0;
		data.m_GameFriend_Sort_Type = eGAME_FRIEND_SORT_TYPE.GAME_FRIEND_SORT_NAME;
		data.m_GameFriend_Sort_Name = order;
	}

	/// <summary>
	/// Sorts by last login; 1 is most recent first, 0 oldest first, -1 flips the current order.
	/// </summary>
	public void Sort_Login(int order)
	{
		DummyDataManager data = DummyDataManager.Instance;
		if (order < 0)
			order = (data.m_GameFriend_Sort_Type == eGAME_FRIEND_SORT_TYPE.GAME_FRIEND_SORT_DATE && data.m_GameFriend_Sort_Login != 1) ? 1 : 0;
		data.m_GameFriend_Sort_Type = eGAME_FRIEND_SORT_TYPE.GAME_FRIEND_SORT_DATE;
		data.m_GameFriend_Sort_Login = order;
	}

	private void Sort()
	{
		DummyDataManager data = DummyDataManager.Instance;
		if (data.m_GameFriend_Sort_Type == eGAME_FRIEND_SORT_TYPE.GAME_FRIEND_SORT_DATE)
		{
			bool recentFirst = data.m_GameFriend_Sort_Login == 1;
			m_FriendList.Sort((a, b) => recentFirst ? b.loginDate.CompareTo(a.loginDate) : a.loginDate.CompareTo(b.loginDate));
		}
		else
		{
			bool descending = data.m_GameFriend_Sort_Name == 1;
			m_FriendList.Sort((a, b) => descending ? string.CompareOrdinal(b.nickName, a.nickName) : string.CompareOrdinal(a.nickName, b.nickName));
		}
	}
}
