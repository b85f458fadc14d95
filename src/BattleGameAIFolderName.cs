/// <summary>
/// Names of the AI set children under BattleGameManager. A child's name is a mode name followed by
/// a target name, e.g. "PVP" + "Player".
/// </summary>
public static class BattleGameAIFolderName
{
	public const string PVP = "PVP";
	public const string GuildWar = "GuildWar";
	public const string BossRaid = "BossRaid";

	public const string Player = "Player";
	public const string Enemy = "Enemy";
	public const string Friend = "Friend";
}
