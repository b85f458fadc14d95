/// <summary>
/// Slots of a boss's basic animation sets.
/// </summary>
public enum eAnimationType
{
	E_RUN = 3,
}
