/// <summary>
/// Passes player character events on to whoever listens for them. Nothing in this version listens.
/// </summary>
public class ActorEventManager
{
	private static ActorEventManager instance;

	public static ActorEventManager Instance
	{
		get
		{
			if (instance == null)
				instance = new ActorEventManager();
			return instance;
		}
	}

	/// <summary>
	/// Calls the listeners of the event with the player character's key: there are none to call.
	/// </summary>
	public void CallAfterPC(PlayerEvent playerEvent, int key)
	{
	}
}
