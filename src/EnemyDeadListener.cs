using UnityEngine;

/// <summary>
/// Put under an enemy whose death the level reacts to: when the enemy dies it sends its event to
/// the PlayMakerFSM on the same object.
/// </summary>
public class EnemyDeadListener : MonoBehaviour
{
	public string deadEventName = "OnEnemyDead";

	public void OnEnemyDead()
	{
		PlayMakerFSM fsm = GetComponent<PlayMakerFSM>();
		if (null != fsm)
			fsm.SendEvent(deadEventName);
	}
}
