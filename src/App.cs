/// <summary>
/// Names of objects the game makes for itself.
/// </summary>
public static class App
{
	/// <summary>
	/// A temporary dummy object (such as the camera shake's).
	/// </summary>
	public const string _FNAME_TEMP_DUMMY = "_FNAME_TEMP_DUMMY";
}
