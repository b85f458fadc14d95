/// <summary>
/// Animation set states.
/// </summary>
public enum eActionType
{
	Die = 0,
}
