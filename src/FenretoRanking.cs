using System;
using System.Collections.Generic;

/// <summary>
/// Client of the ranking service: the game code and ranking modes, the extra info stored with a
/// score (the player's equipment as a WeaponSet) and the score request.
/// </summary>
public class FenretoRanking
{
	public const string GameCode_Init = "game";

	public const string RankModeLOR = "LOR";
	public const string RankModeLOA = "LOA";
	public const string RankModeLAA = "LAA";
	public const string RankModeLOS = "LOS";
	public const string RankModePCI = "PCI";
	public const string RankModeBossRaid = "BOSSRAID";
	public const string RankModeGuild = "GUILD";
	public const string RankGuildDailyReward = "GUILD_DAILY";

	public enum RankType
	{
		MyUsn = 0,
	}

	/// <summary>
	/// The player's own ranking keys.
	/// </summary>
	public static Dictionary<RankType, string> TestMyInfo
	{
		get
		{
			Dictionary<RankType, string> info = new Dictionary<RankType, string>();
			info[RankType.MyUsn] = DummyDataManager.Instance.GameUser.m_GameUsn.ToString();
			return info;
		}
	}

	/// <summary>
	/// The PvP ranking of the game mode being played: 1vs1 ranks in LOR, the others in LOS.
	/// </summary>
	public static string GetCurrentRankMode()
	{
		if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
			return RankModeLOR;
		return RankModeLOS;
	}

	/// <summary>
	/// The JSON stored with a score.
	/// </summary>
	public class ExtraInfo
	{
		public WeaponSet user;
		public int winningStreak;

		/// <summary>
		/// A player's character and equipment: code (I), level (L) and options of each slot.
		/// </summary>
		public class WeaponSet
		{
			public long usn;
			public string n;
			public int bp;
			public int cI;
			public int cL;
			public int wI;
			public int wL;
			public ItemOptionData[] WeaponOptionDataArray;
			public int mI;
			public int mL;
			public ItemOptionData[] BodyOptionDataArray;
			public int hI;
			public int hL;
			public ItemOptionData[] HelmetOptionDataArray;
			public int aI;
			public int aL;
			public ItemOptionData[] GlovesOptionDataArray;
			public int bI;
			public int bL;
			public ItemOptionData[] ShoesOptionDataArray;
			public int nI;
			public int nL;
			public ItemOptionData[] AccessoryOptionDataArray;
			public int pI;
		}

		/// <summary>
		/// Brings a stored WeaponSet to the form the readers expect: every option list present.
		/// </summary>
		public static void ParseItemInfo(WeaponSet set)
		{
			if (set.WeaponOptionDataArray == null) set.WeaponOptionDataArray = new ItemOptionData[0];
			if (set.BodyOptionDataArray == null) set.BodyOptionDataArray = new ItemOptionData[0];
			if (set.HelmetOptionDataArray == null) set.HelmetOptionDataArray = new ItemOptionData[0];
			if (set.GlovesOptionDataArray == null) set.GlovesOptionDataArray = new ItemOptionData[0];
			if (set.ShoesOptionDataArray == null) set.ShoesOptionDataArray = new ItemOptionData[0];
			if (set.AccessoryOptionDataArray == null) set.AccessoryOptionDataArray = new ItemOptionData[0];
		}
	}

	public class ProtocolMyScore
	{
		public class Req
		{
			public string gameCode;
			public string rankMode;
			public string userId;
			public int season;
		}

		public class Res
		{
			public int resultCode;
			public long rank;
			public long score;
			public string extraInfo;
		}
	}

	/// <summary>
	/// Asks for the stored score of one user in a ranking mode; the answer carries the extra info
	/// as JSON text.
	/// </summary>
	public static void RequestMyScore(string gameCode, string rankMode, string userId, int season, Action<ProtocolMyScore.Res> ret)
	{
		ProtocolMyScore.Req req = new ProtocolMyScore.Req();
		req.gameCode = gameCode;
		req.rankMode = rankMode;
		req.userId = userId;
		req.season = season;
		GameServerPost.Send<ProtocolMyScore.Req, ProtocolMyScore.Res>("Ranking_MyScore", req, ret);
	}
}
