/// <summary>
/// Names of the lobby's root objects.
/// </summary>
public static class GlobalRes
{
	public const string strUIMain = "UIMain";
	public const string strInventory = "Inventory";
}
