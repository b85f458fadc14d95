/// <summary>
/// Achievement table codes, as passed first to AchievementList.AccumulateAchievement (3 is the
/// character table, as Pet and Training pass it).
/// </summary>
public enum AchievementCategory
{
	FRIEND_SENT_COUNT = 3,
}
