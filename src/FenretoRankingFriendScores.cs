/// <summary>
/// Rows of a ranking's friend list.
/// </summary>
public class FenretoRankingFriendScores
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
