/// <summary>
/// Names of the PlayMaker global variables the game's data tables fill.
/// </summary>
public static class DataTableFSM
{
	/// <summary>
	/// The HP rate under which the low-health sound event starts.
	/// </summary>
	public const string StrParam01_float = "PlayerHealthPointRate";
}
