/// <summary>
/// Events about the user's player character that the actors pass on (ActorEventManager).
/// </summary>
public enum PlayerEvent
{
	PLAYER_STEP_CHANGED = 0,
}
