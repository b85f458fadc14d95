/// <summary>
/// Mission tabs (Daily, Weekly, Special), and the mode a played mission counts for (EIC_*).
/// </summary>
public enum eMissionType
{
	Daily = 1,
	Weekly = 2,
	Special = 3,
	EIC_MISSION_STORY = 1,
	EIC_MISSION_ARCADE = 2,
	EIC_MISSION_BOSSRAID = 3,
	EIC_MISSION_PVP = 4,
}
