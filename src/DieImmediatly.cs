/*
 * Looks up the enemy spawned for the configured zone. If that enemy exists, its move target is set
 * to MovePointObject's position, and the action then finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
[ActionCategory("Raven Quest")]
public class DieImmediatly : FsmStateAction
{
		[RequiredField]
		public EnemyZone enemyZone;
		public GameObject MovePointObject;
		public override void OnEnter()
		{
				EnemyActor _enemyActor = EnemyManager.Instance.GetEnemyActor( enemyZone.EnemyName );
				if( null != _enemyActor ) {
						_enemyActor.MovePos = MovePointObject.transform.position;
				}
				Finish();
		}
}
