using UnityEngine;

/// <summary>
/// The in-game health potion button; coolTimeMax is the seconds before it can be used again,
/// which is also how long a potion heals.
/// </summary>
public class HealthPotion : MonoBehaviour
{
	public float coolTimeMax = 10.0f;
}
