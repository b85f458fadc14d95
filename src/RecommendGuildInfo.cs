/// <summary>
/// A guild the server recommends to a player without a guild.
/// </summary>
public class RecommendGuildInfo
{
	public long guildSN;
	public string guildName = string.Empty;
	public string guildMasterName = string.Empty;
	public int guildEmblem;
	public int guildLv;
	public int guildPerson;
	public int MaxNum_OfMember;
	public string guildAutoConsentFlag = "0";
	public long Rank = -1;
}
