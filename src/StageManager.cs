/// <summary>
/// Names of the stage maps.
/// </summary>
public static class StageManager
{
	/// <summary>
	/// The first map of a chapter: chapter 0 is "Map_Adventure_1-1" (the adventure maps are named
	/// "Map_Adventure_{chapter}-{stage}", counted from 1).
	/// </summary>
	public static string GetMapNameByChapter(int chapter)
	{
		return string.Format("Map_Adventure_{0}-{1}", chapter + 1, 1);
	}
}
