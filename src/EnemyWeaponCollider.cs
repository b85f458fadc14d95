/*
 * Enter and exit overrides are empty, so this collider reacts to nothing itself.
 */
using UnityEngine;

public class EnemyWeaponCollider : ColliderBase
{
	protected override void OnColliderEnter(ColliderBase other)
	{
	}
	
	protected override void OnColliderExit(ColliderBase other)
	{
	}
}
