using System;
using System.Collections.Generic;

/// <summary>
/// Rows of a ranking's global list and their request.
/// </summary>
public class FenretoRankingGlobalScores
{
	public class Score
	{
		public string userId;
		public string nickName;
		public string imageUrl;
		public long rank;
		public long score;
		public string extraInfo;
	}

	public class Req
	{
		public string gameCode;
		public string rankMode;
		public long rankFrom;
		public long rankTo;
		public int season;
	}

	public class Res
	{
		public int resultCode;
		public List<Score> list;
	}

	/// <summary>
	/// Asks for the rows of a ranking mode within the range of ranks; ret gets them, or null when
	/// the request fails.
	/// </summary>
	public static void Request(string gameCode, string rankMode, RankRange range, int season, Action<List<Score>> ret)
	{
		Req req = new Req();
		req.gameCode = gameCode;
		req.rankMode = rankMode;
		req.rankFrom = range.start;
		req.rankTo = range.end;
		req.season = season;
		GameServerPost.Send<Req, Res>("Ranking_GlobalScores", req, (res) =>
		{
			if (ret != null)
				ret(res == null || res.list == null ? null : res.list);
		});
	}
}
