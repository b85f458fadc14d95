/// <summary>
/// A player who asked to join the player's guild.
/// </summary>
public class GuildApplicant
{
	public long UserSN;
	public string Name = string.Empty;
	public int level;
	public int characterCode;
	public int helmetItemCode;
	public long loginDate;
}
