/// <summary>
/// Rows of a ranking's global list.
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
}
