/*
 * Holds ticket events built from server data in a lazily created singleton. It returns the first
 * event whose button window contains the current server time.
 */
using UnityEngine;
using System.Collections.Generic;
using Util;

public class TicketEventManager
{
	private static TicketEventManager _instance = null;
	private TicketEventManager()
    {
		Init();
    }

	public static TicketEventManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new TicketEventManager();
			}
			
			return _instance;
		}
	}

	private List<TicketEventDataClient> TicketEventList = null;

	void Init()
	{
		if(TicketEventList == null)
        {
			TicketEventList = new List<TicketEventDataClient>();
		}
	}

	public void SetTicketEventData(List<TicketEventData> serverDataList)
    {
		if(serverDataList == null)
        {
			return;
        }

		// Each non-null call replaces the whole list, while a null list leaves the previous events
		// in place.
		TicketEventList.Clear();

		var _listEventCount = serverDataList.Count;
		for (int i = 0; i < _listEventCount; ++i)
        {
			TicketEventDataClient tempData = new TicketEventDataClient();
			tempData.SetData(serverDataList[i]);

			TicketEventList.Add(tempData);
		}
	}

	public TicketEventDataClient GetNowTimeTicketEvent()
    {
		if(TicketEventList == null)
        {
			return null;
        }

		var _eventCount = TicketEventList.Count;
		if(_eventCount == 0)
        {
			return null;
        }

		var nowTime = UtilTime.serverTime.Now;
		// Returns the first match in list order. Both bounds are inclusive, since only times
		// strictly before buttonStart or strictly after buttonEnd are skipped; a time equal to
		// buttonEnd still matches.
		for (int i = 0; i < _eventCount; ++i)
        {
			if(nowTime < TicketEventList[i].buttonStart)
            {
				continue;
            }

			if(nowTime > TicketEventList[i].buttonEnd)
            {
				continue;
            }

			return TicketEventList[i];
		}

		return null;
    }
}
