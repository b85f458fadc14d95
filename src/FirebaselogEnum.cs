/// <summary>
/// Analytics log kinds.
/// </summary>
public enum FirebaselogEnum
{
	UPDATE = 0,
}
