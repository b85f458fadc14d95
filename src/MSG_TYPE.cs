/// <summary>
/// Network messages.
/// </summary>
public enum MSG_TYPE
{
	ST_SC_POSITION_SYNC = 0,
}
