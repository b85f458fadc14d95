/// <summary>
/// Tags of the game's objects.
/// </summary>
public static class Tag
{
	public const string Player = "Player";
}
