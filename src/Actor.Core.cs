using UnityEngine;

/// <summary>
/// The user's own actor and the spawn point an actor (re)appears at.
/// </summary>
public partial class Actor : MonoBehaviour
{
	/// <summary>
	/// The user's own player in the running stage (null outside one).
	/// </summary>
	public static Actor MYInstance
	{
		get
		{
			if (null == InGameInitializer.Instance)
				return null;

			return InGameInitializer.Instance.PlayerActorInst;
		}
	}

	// The last spawn point reached, where the actor reappears.
	[HideInInspector]
	public SpawnPoint currentSpawnPoint;
}
