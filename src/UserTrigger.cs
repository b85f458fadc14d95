using UnityEngine;

/// <summary>
/// Base of the level triggers. TriggerPlayerCollider/QuestPlayerCollider on the same object call
/// OnEnter and OnExit when the player's collider enters or leaves; the subclasses decide what to do.
/// isUsed marks a trigger that has already fired; IsStay marks one that waits while the player
/// stays inside instead of firing on entry.
/// </summary>
public class UserTrigger : MonoBehaviour
{
	[HideInInspector]
	public bool isUsed = false;

	public bool IsStay = false;

	public virtual void OnEnter()
	{
	}

	public virtual void OnStay()
	{
	}

	public virtual void OnExit()
	{
	}
}
