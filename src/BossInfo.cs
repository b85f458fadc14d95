/// <summary>
/// A boss event as the server sends it (InGameData.BossEventInfoList): the stage (from 1) whose
/// boss box it drives, its difficulty, whether it is open (openFlag, the number of an OpenFlag as
/// text) and its window (milliseconds, as Util.UtilTime.ConvertLocalTime takes them).
/// </summary>
public class BossInfo
{
	public enum OpenFlag
	{
		Locked = 0,
		Open = 1,
	}

	public int stage;
	public int difficulty;
	public string openFlag;
	public long startTime;
	public long endTime;
}
