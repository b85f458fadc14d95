/// <summary>
/// The PvP ranking pages a RankList can show.
/// </summary>
public class RankListMgr
{
	public enum PVP_RANK_MODE
	{
		LEAGUE = 0,
		GLOBAL,
		FRIEND,
	}
}
