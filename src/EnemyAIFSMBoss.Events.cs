/*
 * Callbacks that keep the FSM state in step and forward player step changes to the actor event
 * manager.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(NavMeshAgent))]
[Serializable]
public partial class EnemyAIFSMBoss : EnemyAIFSM
{
	#region RefreashObject
	public void OnStateChanged(string _prevStr, string _currentStr)
	{
		// Enum.Parse throws if the name matches no FSMState member.
		currentState = (FSMState)Enum.Parse(typeof(FSMState), _currentStr);
	}

	public void ChangeState(FSMState _changeState)
	{
		curState = (int)_changeState;
	}
    public void OnPlayerActorChanged(int _oldKey, int _newKey)
    { }

    public void OnPlayerStepChanged(int _oldKey, int _newKey)
    {
        ActorEventManager.Instance.CallAfterPC(PlayerEvent.PLAYER_STEP_CHANGED, _newKey);
    }
    #endregion //RefreashObject
}
