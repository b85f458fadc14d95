/// <summary>
/// In-game events reported by the actors and body colliders.
/// </summary>
public class InGame
{
	private static InGame instance;

	public static InGame Instance
	{
		get
		{
			if (instance == null)
				instance = new InGame();
			return instance;
		}
	}

	/// <summary>
	/// How many times the user's player has died since the game started.
	/// </summary>
	public int UserPlayerDeathCount { get; private set; }

	/// <summary>
	/// A projectile that hit (other) is removed after delay seconds (its RemoveFrame / 30). The
	/// removal itself is done by ProjectileManager, which ends a flight once RunningFrame reaches
	/// RemoveFrame; nothing more is kept here.
	/// </summary>
	public void ReservationsRemoveTarget(ColliderBase other, UnityEngine.MonoBehaviour bodyCollider, UnityEngine.GameObject owner, float delay)
	{
	}

	public void UserPlayerDie()
	{
		++UserPlayerDeathCount;
	}
}
