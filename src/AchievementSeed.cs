using System.Collections.Generic;
using AchievementEnums;

/// <summary>
/// The table definition of one achievement chain: its steps (AchievementData rows sharing the
/// chain's Code, in Step order) and the kind, screen and period the first step declares.
/// </summary>
public class AchievementSeed
{
	public int Code;
	public eAchievementType Type;
	public eViewType ViewType;
	public eTimeLimit TimeLimit;
	public List<AchievementData> Datas = new List<AchievementData>();

	public AchievementSeed(int code)
	{
		Code = code;
	}

	/// <summary>
	/// The row of step (1-based); steps past the last give the last row.
	/// </summary>
	public AchievementData GetStep(int step)
	{
		int index = step - 1;
		if (index < 0) index = 0;
		if (index >= Datas.Count) index = Datas.Count - 1;
		return Datas[index];
	}

	public int LastStep
	{
		get { return Datas.Count; }
	}
}
