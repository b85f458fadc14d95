/*
 * Collider with empty enter and exit handlers, so contacts cause no reaction.
 */
using UnityEngine;

public class AllianceWeaponCollider : ColliderBase
{
	protected override void OnColliderEnter(ColliderBase other)
	{
	}

	protected override void OnColliderExit(ColliderBase other)
	{
	}
}
