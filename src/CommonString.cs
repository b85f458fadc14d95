/// <summary>
/// Names of shared scene objects.
/// </summary>
public static class CommonString
{
	/// <summary>
	/// The in-game UI root.
	/// </summary>
	public const string _UIRoot = "UIInGame";
}
