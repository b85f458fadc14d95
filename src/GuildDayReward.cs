/// <summary>
/// One row of the guild war's daily reward table: the grade condition, the reward item and the
/// count range shown in Name's format.
/// </summary>
public class GuildDayReward
{
	public int Grade;
	public int Condition;
	public int ItemCode;
	public string Name = string.Empty;
	public int Count_Min;
	public int Count_Max;
}
