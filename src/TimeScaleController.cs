/*
 * Drives Time.timeScale from a queue of timed entries measured in unscaled, real time. Replace
 * clears the queue and installs a single entry. Update adds unscaled seconds to accTick and, when
 * the head entry's duration has passed, removes it and then either restores a scale of 1 or
 * applies the next entry. With easing, the scale moves from 1 down to the target over the first
 * 30% of the duration, holds at the target, and returns toward 1 over the last 30%.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeScaleController : MonoBehaviour
{
	// Static
	public static TimeScaleController Instance
	{
		get
		{
			return instance;
		}
	}
	
	// Member
	public class TimeScaleData
	{
		public float scale;
		public float duration;
		public float start;
		
		// use easing
		public bool easing;
		public float easingBeginDur;	// 가속하는 duration의 start
		public float easingEndDur;		// 감속하는 duration의 start
		
		public TimeScaleData( float aScale, float aDuration, bool aEasing )
		{
			scale = aScale;
			duration = aDuration;
			start = 0f;
			easing = aEasing;
		}
	}
	
	float accTick = 0f;
	
	void Start()
	{
		// Instance and the list are set in Start, not Awake, so both are null until the
		// component's first frame.
		instance = this;
		timeScales = new List<TimeScaleData>();
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void Update()
	{
		if( null == timeScales )
			return;
		if( timeScales.Count <= 0 )
			return;
		
		accTick += Time.unscaledDeltaTime;
		// accTick is not reset when the next entry takes over, so that entry's duration is
		// compared with time already accumulated.
		if( accTick >= timeScales[0].duration )
		{
			timeScales.RemoveAt(0);
			if( 0 >= timeScales.Count )
			{
				Time.timeScale = 1f;
			}
			else
			{
				Time.timeScale = timeScales[0].scale;
				timeScales[0].start = Time.time;
			}
		}
		else
		{
			if( timeScales[0].easing )
			{
				if( accTick >= timeScales[0].easingBeginDur && accTick < timeScales[0].easingEndDur )
				{
					// 가속 일때만 가속된다.
					Time.timeScale = timeScales[0].scale;
				}
				else if( accTick >= timeScales[0].easingEndDur )
				{
					// 감속 구가
					Time.timeScale = timeScales[0].scale + Easing.Exponential.easeIn( (accTick-timeScales[0].easingEndDur) / (timeScales[0].duration-timeScales[0].easingEndDur) ) * (1f - timeScales[0].scale);
				}
				else if( accTick < timeScales[0].easingBeginDur )
				{
					// This moves the scale from 1 toward the target; with scale 0.2 the result
					// stays between 1 and 0.2.
					Time.timeScale = 1f - Easing.Exponential.easeOut( (accTick) / timeScales[0].easingBeginDur ) * (1f - timeScales[0].scale);
				}
			}
		}
	}
	
	/**
	scale : 결과 timeScale
	duration : scale 적용 시간 ( 항상 실시간 기준 )
	easing : 감속 / 가속 변화 여부
	*/
	public void Replace( float scale, float duration, bool easing )
	{
		timeScales.Clear();
		
		timeScales.Add( new TimeScaleData( scale, duration, easing ) );
		if( easing )
		{
			// With a duration of 2 seconds, easing in covers 0 to 0.6 s, the hold covers 0.6 to
			// 1.4 s, and easing out covers 1.4 to 2 s.
			timeScales[0].easingBeginDur = 0.3f * duration;
			timeScales[0].easingEndDur = duration - 0.3f * duration;
		}
		else
		{
			// Without easing the target scale applies at once; with easing, Update ramps into it
			// from 1.
			Time.timeScale = scale;
		}
		
		timeScales[0].start = Time.time;
		accTick = 0f;
	}
	
	// member
	static TimeScaleController instance;
	
	List<TimeScaleData> timeScales;
}
