using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rows of the PvP ranking list. They come from the ranking pages kept in
/// GameClient.NetworkCacheSystem for the current league: the first page of the global list for
/// LEAGUE and GLOBAL, the friend list for FRIEND. Each row is a UIRankPopupItem.
/// </summary>
public class RankListData
{
	public const int PageSize = 50;

	protected UICustomDraggablePanel m_DraggablePanel;
	protected RankListMgr.PVP_RANK_MODE m_Mode;
	protected List<UIRankRow> m_Rows = new List<UIRankRow>();

	protected class UIRankRow
	{
		public string userId;
		public long gameUsn;
		public string nickName;
		public string imageUrl;
		public long rank;
		public long score;
	}

	public RankListData(UICustomDraggablePanel draggablePanel)
	{
		m_DraggablePanel = draggablePanel;
	}

	public void Show(RankListMgr.PVP_RANK_MODE mode)
	{
		m_Mode = mode;
		m_Rows.Clear();

		string league = FenretoRanking.GetCurrentRankMode();
		if (mode == RankListMgr.PVP_RANK_MODE.FRIEND)
		{
			NetworkCacheSystem.RankingFriendCache cache = GameClient.NetworkCacheSystem.GetPVPRankingFriendCache(league);
			if (cache != null && cache.data != null)
			{
				foreach (FenretoRankingFriendScores.Score score in cache.data)
					m_Rows.Add(NewRow(score.userId, score.nickName, score.imageUrl, score.rank, score.score, score.extraInfo));
			}
		}
		else
		{
			NetworkCacheSystem.RankingGlobalCache cache = GameClient.NetworkCacheSystem.GetPVPRankingGlobalCache(league, new RankRange(1, PageSize));
			if (cache != null && cache.data != null)
			{
				foreach (FenretoRankingGlobalScores.Score score in cache.data)
					m_Rows.Add(NewRow(score.userId, score.nickName, score.imageUrl, score.rank, score.score, score.extraInfo));
			}
		}

		m_DraggablePanel.relativePositionOnReset = new Vector2(0, 0);
		m_DraggablePanel.ResetPosition();
		m_DraggablePanel.Init<UIRankPopupItem>(m_Rows.Count, SetData);
	}

	/// <summary>
	/// The row's game USN is the one its extra info names (-1 without one).
	/// </summary>
	private static UIRankRow NewRow(string userId, string nickName, string imageUrl, long rank, long score, string extraInfo)
	{
		UIRankRow row = new UIRankRow();
		FenretoRanking.ExtraInfo info = string.IsNullOrEmpty(extraInfo) ? null : JsonParse.Deserialize<FenretoRanking.ExtraInfo>(extraInfo);
		row.gameUsn = (info != null && info.user != null) ? info.user.usn : -1;
		row.userId = userId;
		row.nickName = nickName;
		row.imageUrl = imageUrl;
		row.rank = rank;
		row.score = score;
		return row;
	}

	private void SetData(UIListItem item, int index)
	{
		if (0 > index || index >= m_Rows.Count)
			return;

		UIRankRow row = m_Rows[index];
		UIRankPopupItem view = item.Target.GetComponent<UIRankPopupItem>();
		view.allRank = (m_Mode != RankListMgr.PVP_RANK_MODE.FRIEND);
		view.userId = row.userId;
		view.gameUsn = row.gameUsn;
		view.nickName = row.nickName;
		view.imageUrl = row.imageUrl;
		view.rank = row.rank;
		view.score = row.score;
		view.rankModeStr = FenretoRanking.GetCurrentRankMode();
		view.myrank = (row.userId == DummyDataManager.Instance.DefalutUserInfo.PlayerID);
	}
}
