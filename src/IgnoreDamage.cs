/*
 * Sets a quest-driven invulnerability threshold, given as a fraction of HP, on either the player
 * or one zone's enemy. It also passes the FSM to notify, and for an enemy it can add a time limit.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory( "Raven Quest" )]
/// <summary>
/// Player, enemy invincible ignore damage
/// </summary>
public class IgnoreDamage:FsmStateAction
{
		[RequiredField]
		public FsmInt InvincibleHpPercent;
		public FsmFloat InvincibleTime;
		public PlayMakerFSM QuestTrigger;
		public EnemyZone enemyZone;
		public FsmBool isPlayer = true;
		public FsmBool isTime = false;
		public override void OnEnter()
		{
				if(isPlayer.Value) {
						PlayerActor _player = GameObject.FindGameObjectWithTag( "Player" ).GetComponent<PlayerActor>();
						// The percent is scaled to a fraction, so 30 becomes 0.3.
						_player.nInvincibleHpPercent = (float)InvincibleHpPercent.Value * 0.01f;
						_player.QuestTriggerFsm = this.QuestTrigger;
				} else {
						var _enemyActor = EnemyManager.Instance.GetEnemyActor( enemyZone.EnemyName );

						// If the enemy has not spawned yet, OnEnter returns without calling
						// Finish. OnUpdate then retries every frame until the enemy exists.
						if( null == _enemyActor )
								return;

						_enemyActor.nInvincibleHpPercent = (float)InvincibleHpPercent.Value * 0.01f;
						_enemyActor.QuestTriggerFsm = this.QuestTrigger;
						// The time limit is written only when isTime is set. Otherwise, the enemy
						// keeps whatever value it already had.
						if( isTime.Value ) {
								_enemyActor.fInvincibleTimeQuestOnly = InvincibleTime.Value;
						} 								
				}
			
				Finish();
		}

		public override void OnUpdate()
		{
				if( !isPlayer.Value ) {
						var _enemyActor = EnemyManager.Instance.GetEnemyActor( enemyZone.EnemyName );

						if( null == _enemyActor )
								return;

						_enemyActor.nInvincibleHpPercent = (float)InvincibleHpPercent.Value * 0.01f;
						_enemyActor.QuestTriggerFsm = this.QuestTrigger;
						if( isTime.Value ) {
								_enemyActor.fInvincibleTimeQuestOnly = InvincibleTime.Value;
						} 								
				}
				Finish();
		}
}
