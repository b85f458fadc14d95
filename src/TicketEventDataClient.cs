using System;
using Util;

/// <summary>
/// A ticket event on the client, its button window turned into DateTime.
/// </summary>
public class TicketEventDataClient
{
	public int			eventCode;
	public DateTime		buttonStart;
	public DateTime		buttonEnd;

	public void SetData( TicketEventData _Data )
	{
		eventCode = _Data.eventCode;
		buttonStart = UtilTime.ConvertUtcTime( _Data.buttonStart );
		buttonEnd = UtilTime.ConvertUtcTime( _Data.buttonEnd );
	}
}
