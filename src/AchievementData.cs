using System;
using AchievementEnums;

/// <summary>
/// A row of the achievement table: one step of an achievement chain, its goal (Amount of
/// CatalogueID, counted to CheckCount), the chain's kind, screen and period, and the tutorial check
/// it reports (CheckType, Param1-3).
/// </summary>
[Serializable]
public class AchievementData
{
	public int		Code;
	public string	Name;
	public string	Description;
	public int		Step;
	public int		CatalogueID;
	public int		Amount;
	public int		CheckCount;
	public eAchievementType	AchievementType;
	public eViewType		ViewType;
	public eTimeLimit		TimeLimit;
	public int		CheckType;
	public int		Param1;
	public int		Param2;
	public int		Param3;
}
