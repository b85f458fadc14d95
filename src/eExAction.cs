/// <summary>
/// Extra action ids passed to PlayerStateFSM.OnAction.
/// </summary>
public enum eExAction
{
	Double = 200,
}
