/*
 * Keeps one scene-surviving scheduler that stores the expiry time of each registered event under
 * an increasing integer key. Entries can be removed by that key. Update reads the current UTC time
 * each frame, but only once the main UI object exists and at least one entry is stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EventScheduler : MonoBehaviour
{
	DateTime _nowTime = DateTime.UtcNow;
	Dictionary<int, DateTime> dic_Scheduler = new Dictionary<int, DateTime>(); // item uiAssignIdx, DateTime expired Time

	int _schedulerUniqIdx = 0;

	float tick;

	static EventScheduler instance;

	/// <summary>
	/// Uses an existing scheduler in the scene if there is one; otherwise it creates a GameObject
	/// carrying one. Either way, it keeps that scheduler across scene loads.
	/// </summary>
	public static EventScheduler Instance {
		get {
			if (!instance)
			{ 
				instance = FindObjectOfType(typeof(EventScheduler)) as EventScheduler;
				if (!instance)
				{
					GameObject obj = new GameObject("EventScheduler");
					instance =obj.AddComponent<EventScheduler>();

				}
				DontDestroyOnLoad(instance);
			}

			return instance;
		}
	}

	public void Regist(EventBase e)
	{
		if(dic_Scheduler.ContainsKey (_schedulerUniqIdx))
			return;

		dic_Scheduler.Add (_schedulerUniqIdx, e.TimeExpired);
		_schedulerUniqIdx ++;
	}
	public void UnRegist(EventBase e)
	{
		return;
	}
	public void UnRegist(int idx)
	{
		if(!dic_Scheduler.ContainsKey(idx))
			return;
		
		dic_Scheduler.Remove (idx);
		
	}

	/// <summary>
	/// Converts to UTC, subtracts the Unix epoch's ticks and divides by the 10,000 ticks in a
	/// millisecond. For example, 1970-01-01 00:00:01 UTC is 10,000,000 ticks past the epoch, which
	/// gives 1000.
	/// </summary>
	public long CSharpMillisToJavaLong(DateTime dateTime)
	{
		DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc) ;

		long epochTicks = epoch.Ticks ;
		long diff = dateTime.ToUniversalTime().Ticks - epochTicks;
		return diff / TimeSpan.TicksPerMillisecond;;
	}


	void Update () 
	{
		if (null == UIManager.Instance.Main.obj)
			return;

		if (null == dic_Scheduler || dic_Scheduler.Count <= 0)
			return;

		_nowTime = DateTime.UtcNow;
		foreach(var deleate in dic_Scheduler)
		{
			if(_nowTime.Day == deleate.Value.Day)
			{
				if(_nowTime.Hour == deleate.Value.Hour)
				{

				}
			}
		}

	}
}
