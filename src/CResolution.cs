/// <summary>
/// The screen size the UI is laid out for.
/// </summary>
public static class CResolution
{
	public const int height = 720;
}
