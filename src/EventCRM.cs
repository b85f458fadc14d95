using System.Collections.Generic;

/// <summary>
/// The package events the server offers, as a list of CrmInfo rows.
/// </summary>
public class EventCRM
{
	public List<CrmInfo> list = new List<CrmInfo>();
}
