/*
 * Computes the minutes left until a weekly point at 04:00 UTC on Monday, and derives a week
 * progress fraction, a play flag and a localized countdown text from that value. Each public
 * helper calls GetRemainTime_Minute, which reads DateTime.UtcNow, so results depend on the moment
 * of the call.
 */
using UnityEngine;
using System;

public class BreakTime_Function {
	//현재 시즌을 관리하는 중점용 코드
	private static int SEASON_LENGTH_HOUR = 7 * 24;//총 시즌 길이 (시간)
	private static int DATE_TO_HOUR = 24;
	private static int SEASON_LENGTH_MINUTE = 7 * 24 * 60;//총 시즌 길이 시간
	private static int BREAK_TIME_MINUTE = 4 * 60 + 30;
	private static int DATE_TO_MINUTE = 24 * 60;
	private static int HOUR_TO_MINUTE = 60;
	
	#region 기존 함수
	public static int GetRemainTime_Minute()
	{
		int resultTime;
		DateTime now = DateTime.UtcNow;
		TimeSpan nowTime = now.TimeOfDay;
		int hour = nowTime.Hours, minute = nowTime.Minutes;
		int remainDay;
		DayOfWeek nowDayString = now.Date.DayOfWeek;
		
		remainDay = 0;
		
		// remainDay counts the whole days from tomorrow up to Monday; Sunday and Monday take their
		// own branches below.
		switch (nowDayString)
		{
		case DayOfWeek.Sunday:
			remainDay = 0;
			break;
		case DayOfWeek.Monday:
			remainDay = 0;
			break;
		case DayOfWeek.Tuesday:
			remainDay = 5;
			break;
		case DayOfWeek.Wednesday:
			remainDay = 4;
			break;
		case DayOfWeek.Thursday:
			remainDay = 3;
			break;
		case DayOfWeek.Friday:
			remainDay = 2;
			break;
		case DayOfWeek.Saturday:
			remainDay = 1;
			break;
		}
		
		remainDay *= DATE_TO_HOUR;

		if (remainDay > 0)
		{
			// Tuesday 10:00 UTC gives 5*24*60 + 270 + (1440 - 600) = 8310, and 8280 after the
			// final subtraction, which lands on Monday 04:00.
			resultTime = remainDay * HOUR_TO_MINUTE + BREAK_TIME_MINUTE + ((DATE_TO_HOUR * HOUR_TO_MINUTE) - (hour * HOUR_TO_MINUTE + minute));

		}
		else
		{
			if (nowDayString == DayOfWeek.Sunday)
			{
				resultTime = (DATE_TO_HOUR * HOUR_TO_MINUTE) - (hour * HOUR_TO_MINUTE + minute) + BREAK_TIME_MINUTE;
			}
			else
			{
				resultTime = BREAK_TIME_MINUTE - (hour * HOUR_TO_MINUTE + minute);
				
				// After 04:30 on Monday the target moves to the next Monday: six full days plus
				// the rest of today.
				if (resultTime < 0)
				{
					resultTime = (6 * DATE_TO_HOUR * HOUR_TO_MINUTE) + ((DATE_TO_HOUR * HOUR_TO_MINUTE) - (hour * HOUR_TO_MINUTE + minute)) + BREAK_TIME_MINUTE;
				}
			}
		}
		// This shift puts the target at 04:00, so from 04:00 to 04:30 on Monday the result runs
		// from 0 down to -30.
		resultTime -= 30;
		
		return resultTime;
	}
	
	public static bool GetRemainTime_IsPlay()
	{
		// Progress reaches 1 or more only while the remaining minutes are 0 or below, which
		// happens only in that Monday half hour.
		return GetRemainTime_Prograss() < 1f;
	}

	public static float GetRemainTime_Prograss()
	{
		int getTime = GetRemainTime_Minute();
		int total = SEASON_LENGTH_MINUTE;
		int prograss = total - getTime;
		
		return (float) prograss / (float) (total);
	}
	
	public static string GetRemainTime_Explain()
	{
		int remainMinute = GetRemainTime_Minute();
		int remainDay = remainMinute / DATE_TO_MINUTE;
		remainMinute -= remainDay * DATE_TO_MINUTE;
		
		int remainTime = remainMinute / HOUR_TO_MINUTE;
		remainMinute -= remainTime * HOUR_TO_MINUTE;
		
		int remainMin = remainMinute;
		
		string str = string.Empty;
		int Count = 0;
		// At most two non-zero units are kept, largest first: 5 days 18 hours gives days and
		// hours, and 1 day 0 hours 5 minutes gives days and minutes. The Hour and Minute formats
		// take the text built so far as their first argument.
		if (remainDay > 0)
		{
			if (Count < 2)
			{
				str = string.Format(StringTable.Get("Day"), remainDay);
				Count++;
			}
		}
		
		if (remainTime > 0 && Count < 2)
		{
			str = string.Format(StringTable.Get("Hour"), str, remainTime);
			Count++;
		}
		
		if (remainMin > 0 && Count < 2)
		{
			str = string.Format(StringTable.Get("Minute"), str, remainMin);
			Count++;
		}
		
		str = string.Format(StringTable.Get("left"), str, string.Empty);

		return str;
	}
	#endregion
}
