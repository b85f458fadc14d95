/// <summary>
/// Achievement table codes, as passed first to AchievementList.OneTimeAchievement (3 is the
/// character level table, as Training passes it).
/// </summary>
public class AchievementDefine
{
	public enum eAchievementCondition
	{
		LEVEL = 3,
	}
}
