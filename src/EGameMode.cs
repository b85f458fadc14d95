/// <summary>
/// Game modes. The value is the mode number of the adventure reward data.
/// </summary>
public enum EGameMode
{
	E_GM_STORY = 0,
	E_GM_ARCADE,
	E_GM_QUEST,
	E_GM_BOSSRAID,
	E_GM_DAILY_ADVENTURE,
	E_GM_GUILD_WAR,
	E_GM_PVP_1vs1,
	E_GM_PVP_3vs3,
	E_GM_PVP_Friendly,
	/// <summary>
	/// E_GM_MAX also stands for "no mode".
	/// </summary>
	E_GM_MAX,
}
