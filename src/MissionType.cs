/// <summary>
/// The mission list a mission belongs to.
/// </summary>
public enum MissionType
{
	eDailyMission = 0,
	eWeeklyMission,
	eRepeatMission,
}
