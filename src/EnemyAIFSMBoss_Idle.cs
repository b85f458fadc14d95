/*
 * Keeps the boss idle until it should fight. It loops the idle clip or a spawn clip and fires the
 * idle set's timed effects, then exits once a user is in search range, forced fighting is on and
 * any move-start delay has elapsed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class EnemyAIFSMBoss : EnemyAIFSM
{

	#region ActorIdle
	public IEnumerator IdleRoutine()
	{
		yield return null;

		EnemyBasicAnimationSetData idleEnemyAniSetData = enemyActor.MineProperty.AnimSet.AnimSetData[ 0 ];

		float[] idleeffelapsed;
		idleeffelapsed = new float[ 2 ] { enemyActor.MineProperty.AnimSet.AnimSetData[ 0 ].beginFrame[ 0 ] * 0.033333f, enemyActor.MineProperty.AnimSet.AnimSetData[ 0 ].beginFrame[ 1 ] * 0.033333f };

		AnimationState idleAnimationState = anim[ enemyActor.MineProperty.AnimSet.AnimSetData[ 0 ].animation[ animationIdx ].name ];
				
		// Starts at minus one frame so that the first increment brings it to about zero.
		idleAccTime = -Time.deltaTime;
		float elapsedMoveStartTime = 0f;
		while (true)
		{
			// The delay counter runs only when a move-start time is configured; a MoveStartTime of
			// 2 lets the loop exit after about 2 s of accumulated frames.
			if (EnemySpawnPoints.MoveStartTime != 0f)
			{
				elapsedMoveStartTime += Time.deltaTime;
			}

			if (anim.IsPlaying(enemyActor.MineProperty.AnimSet.AnimSetData[0].animation[animationIdx].name) == false)
			{
				if ((null != EnemySpawnPoints.SpawnAnimation) && bSpawnAniOnce == true) // 스폰 후 modelanim 한번 실행 
				{
					anim.CrossFade(EnemySpawnPoints.SpawnAnimation.name);
				}
				else
				{
					anim.CrossFade(enemyActor.MineProperty.AnimSet.AnimSetData[0].animation[animationIdx].name);
				}
			}


			idleAccTime += Time.deltaTime;

			float aidistanceDouble;
			aidistanceDouble = GetSearchUserDistance();

			if (aidistanceDouble != Mathf.Infinity && aiSet.isForceFight == true)
			{
				//새로 변경 되는데 시간이 걸리는지 확인 
				if ((EnemySpawnPoints.MoveStartTime <= elapsedMoveStartTime) || (EnemySpawnPoints.MoveStartTime == 0f))
				{
					break;
				}
			}

			enemyActor.FireEffSyncAnim( ref idleEnemyAniSetData, ref idleAnimationState, ref effElapsed, ref effFired, ref idleeffelapsed );

			yield return null;
		}
	}

	#endregion // ActorIdle

}
