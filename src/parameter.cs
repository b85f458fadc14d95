/// <summary>
/// Keys of StringTable texts of the smithy. Each key is its own name.
/// </summary>
public static class parameter
{
	public const string ITEM_MAX_STRENGTHEN = "ITEM_MAX_STRENGTHEN";
}
