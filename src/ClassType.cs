/// <summary>
/// Character classes of the cinematic owner.
/// </summary>
public enum ClassType
{
	eJust = 0,
	eSword,
}
