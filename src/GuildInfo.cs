using System.Collections.Generic;

/// <summary>
/// A guild as the guild lists and the player's own guild show it. Rank is zero-based in the
/// ranking lists; a negative Rank means unranked.
/// </summary>
public class GuildInfo
{
	public long guildSN;
	public string guildName = string.Empty;
	public string guildMasterName = string.Empty;
	public string guildNote = string.Empty;
	public int guildEmblem;
	public int guildLv;
	public int guildExp;
	public int guildPerson;
	public int MaxNum_OfMember;
	public string guildAutoConsentFlag = "0";
	public bool bAutoConsent;

	public long Rank = -1;
	public long Score;
	public int dayScore;
	public float rankRate;

	public Dictionary<long, HttpGameServer.GuildMemberEntity> Members = new Dictionary<long, HttpGameServer.GuildMemberEntity>();

	public bool IsFullMember()
	{
		return guildPerson >= MaxNum_OfMember;
	}
}
