using UnityEngine;

/// <summary>
/// The state machine of a stage boss object. TransactFSM(EXIT) ends the boss's AI: its
/// coroutines stop and the AI component is turned off, so the boss does nothing more while the
/// stage shuts down.
/// </summary>
public class BossGeneralFSM : MonoBehaviour
{
	[HideInInspector] public FSMEvent LastEvent = FSMEvent.NEXT;
	[HideInInspector] public bool IsExited = false;

	public void TransactFSM(FSMEvent fsmEvent)
	{
		LastEvent = fsmEvent;

		if (FSMEvent.EXIT != fsmEvent)
			return;

		IsExited = true;
		EnemyAIFSM ai = GetComponent<EnemyAIFSM>();
		if (null != ai)
		{
			ai.StopAllCoroutines();
			ai.enabled = false;
		}
	}
}
