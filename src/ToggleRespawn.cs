/*
 * Copies the respawn and kill-group flags onto a spawn trigger and, when killGroup is set, deletes
 * that trigger's group through EnemyManager before finishing.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Raven FSM")]
public class ToggleRespawn : FsmStateAction
{
	[UIHint(UIHint.Variable)]
	[RequiredField]		
	public EnemySpawnTrigger enemySpawnTrigger;	

	public bool respawnPermit;
	public bool killGroup = true;
	
	public override void Reset()
	{
		
	}
	
	public override void OnEnter()
	{
		// With no trigger the action returns without calling Finish.
		if( null == enemySpawnTrigger )
			return;

		enemySpawnTrigger.respawnPermit = respawnPermit;
		enemySpawnTrigger.killGroup = killGroup;
		
		if (killGroup)
		{
			EnemyManager.Instance.DeleateGroupID(enemySpawnTrigger.GroupID);
		}

		Finish();
	}
}
