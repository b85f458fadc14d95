using System;
using System.Collections.Generic;

/// <summary>
/// Passes player character events on to whoever listens for them.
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

	private Dictionary<PlayerEvent, Action<int>> listeners = new Dictionary<PlayerEvent, Action<int>>();

	public void AddListener(PlayerEvent playerEvent, Action<int> listener)
	{
		Action<int> current;
		listeners.TryGetValue(playerEvent, out current);
		listeners[playerEvent] = current + listener;
	}

	/// <summary>
	/// Calls the listeners of the event with the player character's key.
	/// </summary>
	public void CallAfterPC(PlayerEvent playerEvent, int key)
	{
		Action<int> current;
		if (listeners.TryGetValue(playerEvent, out current) && current != null)
			current(key);
	}
}
