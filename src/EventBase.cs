using System;

/// <summary>
/// An event the EventScheduler watches until TimeExpired.
/// </summary>
public class EventBase
{
	public DateTime TimeExpired;
}
