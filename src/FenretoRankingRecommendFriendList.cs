using System;
using System.Collections.Generic;

/// <summary>
/// Asks the ranking service for players near the player's rank to offer as helpers.
/// </summary>
public class FenretoRankingRecommendFriendList
{
	public class Friend
	{
		public string userId;
		public long rank;
		public long score;
		public FenretoRanking.ExtraInfo extraInfo;
	}

	public class Req
	{
		public string gameCode;
		public string rankMode;
		public string userId;
		public int count;
		public int rangeCount;
		public int season;
	}

	public class Res
	{
		public int resultCode;
		public List<Friend> list;
	}

	/// <summary>
	/// ret gets up to count players picked within rangeCount ranks of userId, or null when the
	/// request fails.
	/// </summary>
	public static void Request(string gameCode, string rankMode, string userId, int count, int rangeCount, int season, Action<List<Friend>> ret)
	{
		Req req = new Req();
		req.gameCode = gameCode;
		req.rankMode = rankMode;
		req.userId = userId;
		req.count = count;
		req.rangeCount = rangeCount;
		req.season = season;
		GameServerPost.Send<Req, Res>("Ranking_RecommendFriendList", req, (res) =>
		{
			if (ret == null)
				return;
			if (res == null || res.resultCode < 0 || res.list == null)
				ret(null);
			else
				ret(res.list);
		});
	}
}
