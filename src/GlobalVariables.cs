/// <summary>
/// Tags the projectiles test.
/// </summary>
public static class GlobalVariables
{
	public const string s_Tag_Ground = "Ground";
}
