/// <summary>
/// Keeps whether the boss raid notice is being watched.
/// </summary>
public class NoticeManager
{
	public enum WatchStatus
	{
		None,
		Watch,
		Clear,
	}

	public static NoticeManager instance = new NoticeManager();

	public WatchStatus enWatchStatus = WatchStatus.None;
}
