/// <summary>
/// Extra action ids passed to PlayerStateFSM.OnAction.
/// </summary>
public enum ActionType
{
	TYPE_ROLLING = 100,
	TYPE_HEALTHPOTION = 101,
}
