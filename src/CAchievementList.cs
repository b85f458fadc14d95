using System;

/// <summary>
/// The player's progress on one achievement or mission: its code, table type and mission type,
/// the count reached, and check (0 in progress, 1 completed with the reward waiting,
/// AchievementEnums.eProceedState.Receipt once the reward is received).
/// </summary>
[Serializable]
public class CAchievementList
{
	public int		code;
	public int		type;
	public int		missionType;
	public int		count;
	public int		check;
	public long		updateDate;

	public CAchievementList()
	{
	}

	public CAchievementList( int _code, int _type, int _missionType, int _count, int _check, long _updateDate )
	{
		code		= _code;
		type		= _type;
		missionType	= _missionType;
		count		= _count;
		check		= _check;
		updateDate	= _updateDate;
	}
}
