/*
 * Waits until the player has killed as many enemies as the listed wave triggers can spawn, or
 * until no enemies remain, and then sends the completion event. Kills are counted from the
 * player's kill count at entry.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory( "Raven Quest" )]
public class EventMonsterClear : FsmStateAction
{
		public FsmEvent FinishEvent;
		int nComparecount;
		GameObject goPlayer;
		int nPrevKillCount;
		/// <summary>
		/// goalCount = TOTALKill - prev kill
		/// </summary>
		int nGoaCount;
		int spawnCount;
		[RequiredField]
		public WaveSpawnTrigger[] spawnTrigger;

		public override void OnEnter()
		{
				nPrevKillCount = InGameInitializer.Instance.PlayerActorInst.KillCount;
				spawnCount = 0;

				for(int i=0; i<spawnTrigger.Length; i++)
				{
						if( spawnTrigger[i] == null )
								continue;

						var enemySpawnTriggers = spawnTrigger[i].GetComponentsInChildren<EnemySpawnTrigger>();

						// Each zone point adds one spawn plus its ReSpawnCount. For example, two
						// points with ReSpawnCount 1 and 3 give 2 + 1 + 3 = 6 kills needed.
						for( int j = 0; j < enemySpawnTriggers.Length; j++ ) {
								spawnCount += enemySpawnTriggers[j].EnemyZonePoints.Length;
								foreach(var zone in enemySpawnTriggers[j].EnemyZonePoints) {
										spawnCount += zone.ReSpawnCount;
								}
						}
				}										
		}
		
		public override void OnUpdate()
		{
				nGoaCount = InGameInitializer.Instance.PlayerActorInst.KillCount - nPrevKillCount;

				if( 0 >= EnemyManager.Instance.dicEnemyList.Count || nGoaCount >= spawnCount ) {                   //-- 몬스터 스테이지에서 벗어났거나, spawnCount 만큼 몬스터를 잡았다면.
						// The event is sent by name, not through the FinishEvent field.
						Fsm.Event( "eq_event_complete" );
				}
		}
}
