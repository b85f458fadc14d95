/*
 * Tracks cooldowns per skill id as a start time and a duration on the Time.time clock, and
 * computes the remaining time only when asked.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActorCoolTimes
{
	class CoolTime 
	{
		public float startTime;
		public float duringTime;
	}
	
	Dictionary<int, CoolTime> coolTimes = new Dictionary<int, CoolTime>();
	
	/// <summary>
	/// Restarts the cooldown from now, reusing the skill's entry if one exists.
	/// </summary>
	public void SetTime(float duringTime, int skillId)
	{		
		CoolTime coolTime = null;
		
		if(coolTimes.ContainsKey(skillId))
			coolTime = coolTimes[skillId];
		else
		{
			coolTime = new CoolTime();
			coolTimes.Add(skillId, coolTime);
		}
		
		coolTime.startTime = Time.time;
		coolTime.duringTime = duringTime;
	}
	
	/// <summary>
	/// Zeroes the entry rather than removing it, so left time and during time both read 0
	/// afterwards.
	/// </summary>
	public void ClearTime(int skillId)
	{
		if(coolTimes.ContainsKey(skillId) == false) return;
		
		CoolTime coolTime = coolTimes[skillId];
		
		if(coolTime == null) return;
		
		coolTime.startTime = 0f;
		coolTime.duringTime = 0f;
	}
	
	public float GetDuringTime(int skillId)
	{
		if(coolTimes.ContainsKey(skillId) == false) return 0f;
		
		CoolTime coolTime = coolTimes[skillId];
		
		if(coolTime == null) return 0f;
		
		return coolTime.duringTime;
	}
	
	public float GetLeftTime(int skillId)
	{
		if(coolTimes.ContainsKey(skillId) == false) return 0f;
		
		CoolTime coolTime = coolTimes[skillId];
		
		if(coolTime == null) return 0f;
		
		// Example: start 10, duration 5 and now 12 give 3; at now 16 the result of -1 is clamped
		// to 0.
		float leftTime = (coolTime.startTime + coolTime.duringTime - Time.time);
		
		if(leftTime < 0f) leftTime = 0f;

		return leftTime;
	}
	
	public void ClearAll()
	{
		coolTimes.Clear();
	}
}
