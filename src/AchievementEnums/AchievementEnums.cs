/*
 * Declares achievement codes: type, category, period and reward codes, progress state, step style,
 * time limit and view page; none of these enums carries logic.
 */
using System;


namespace AchievementEnums
{
	public enum eAchievementType
	{
	    Invalid  = -1,
	    General,
	    Period,
	    RavenMission,
	    /// <summary>
	    /// _TypeMax is 3, one past RavenMission, counting the types from General up.
	    /// </summary>
	    _TypeMax,
	}

	public enum eCategory
	{
	    Quest  = 0,
	    Adventure,
	    Raid,
	    DailyDungeon,
	    Pvp,
	    Friend,
	}

	public enum ePeriodCode
	{
	    /// <summary>
	    /// DAILY_01 through DAILY_07 run 33003 to 33009, and WEEKLY_01 through WEEKLY_05 run 34003
	    /// to 34007.
	    /// </summary>
	    DAILY_01  = 33003,
	    DAILY_02,
	    DAILY_03,
	    DAILY_04,
	    DAILY_05,
	    DAILY_06,
	    DAILY_07,
	    WEEKLY_01  = 34003,
	    WEEKLY_02,
	    WEEKLY_03,
	    WEEKLY_04,
	    WEEKLY_05,
	    PERIOD_ERROR = -1,
	}

	public enum ePeriodRewardCode
	{
	    DailyReward  = 1,
	    WeeklyReward,
	    MonthlyReward,
	}

	public enum eProceedState
	{
	    Progress  = 1,
	    Complete,
	    Receipt,
	}

	public enum eStepStyle : byte
	{
	    Single  = 1,
	    Repeat,
	    Sequence,
	    Rotate,
	}

	public enum eTimeLimit : byte
	{
	    Limitless  = 1,
	    Daily,
	    Weekly,
	    Monthly,
	}

	public enum eViewType : byte
	{
	    Battle  = 1,
	    Growth,
	    Equipment,
	    Social  = 5,
	    Period,
	    Expedition,
	    /// <summary>
	    /// Values jump here: the pages run 71 to 76, and Star and Hide follow Act as 98 and 99.
	    /// </summary>
	    RavenMission_Page01  = 71,
	    RavenMission_Page02,
	    RavenMission_Page03,
	    RavenMission_Page04,
	    RavenMission_Page05,
	    RavenMission_Page06,
	    Tutorial  = 90,
	    Act  = 97,
	    Star,
	    Hide,
	}
}
