using System;

/// <summary>
/// A ticket event as the server sends it: its code and the window in which its button is shown,
/// in server UTC milliseconds.
/// </summary>
[Serializable]
public class TicketEventData
{
	public int		eventCode;
	public long		buttonStart;
	public long		buttonEnd;
}
