/*
 * Moves the boss either through its NavMeshAgent or by direct interpolation. EscapeRoutine sends
 * the agent to a navmesh point away from its target and returns to Chasing after resting briefly
 * there. MoveDestinationRoutine eases the transform to moveDestination and then returns to Idle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class EnemyAIFSMBoss : EnemyAIFSM
{
	#region ActorRunning
	public IEnumerator EscapeRoutine()
	{
		EnemyBasicAnimationSetData moveAni = enemyActor.MineProperty.AnimSet.AnimSetData[ 3 ];

		float[] eveladtime = new float[]
		{ 
			moveAni.beginFrame[ 0 ] * 0.033333f, 
			moveAni.beginFrame[ 1 ] * 0.033333f 
		};
		AnimationState moveanistate = anim[ enemyActor.MineProperty.AnimSet.AnimSetData[ 3 ].animation[ chaseAnimationIdx ].name ];

		EnemySkillInfoSData skillData = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];

		Vector3 forwardVec = Vector3.zero;
		Vector3 target = Vector3.zero;
		float escapeDistance = 0;
		// The flee direction points from the chosen actor to the boss. That actor is the player
		// when player priority is set or no current target exists, and otherwise the current
		// target.
		if (aiSet.isFightPriorirtyPlayer)
		{
			// 도망 가는 방향 계산
			forwardVec = enemyActor.transform.position - playerActor.transform.position;
			forwardVec = forwardVec.normalized;
			//도망가는 위치
			target = playerActor.transform.position;
		}
		else if (CurrentTargetActor != null)
		{
			forwardVec = enemyActor.transform.position - CurrentTargetActor.transform.position;
			forwardVec = forwardVec.normalized;
			target = CurrentTargetActor.transform.position;
		}
		else
		{
			// 도망 가는 방향 계산
			forwardVec = enemyActor.transform.position - playerActor.transform.position;
			forwardVec = forwardVec.normalized;
			// 도망가는 위치
			target = playerActor.transform.position;
		}


		// Flattened so the escape stays horizontal. With the boss at the origin, the player at
		// (3,0,4) and an EscapeDistance of 10, the dash point is (-6,0,-8).
		forwardVec.y = 0;
		escapeDistance = aiProbSet.EscapeDistance;
		Vector3 vecNormalDash = forwardVec;
		vecNormalDash.y = 0;
		Vector3 dashTarget = vecNormalDash * escapeDistance + enemyActor.transform.position;
        
        NavMeshHit hit;
		// The point is snapped to the nearest navmesh position within 5 units; if none is found,
		// the escape is abandoned for Chasing.
		if( !NavMesh.SamplePosition(dashTarget, out hit, 5.0f, NavMesh.AllAreas) )
		{
			ChangeState(FSMState.Chasing);
			yield break;
		}
		target = hit.position;

		if (false == navMeshAgent.pathPending)
		{
			if (target.x != Mathf.Infinity)
			{
				navMeshAgent.destination = target;
			}
		}

        float elapsedIdleTime = 0;
        bool isEndedAnim = false;
        while (true)
        {
            // Within 0.5 units counts as arrived. The boss then turns toward the player each frame
            // and leaves for Chasing after 0.5 s of accumulated time there.
            if ((enemyActor.transform.position - navMeshAgent.destination).magnitude <= 0.5f)
            {
                if (!isEndedAnim)
                {
                    isEndedAnim = true;
                    int arriveAnimIdx = -1;

                    ChangeAnimRandomArray(0f, enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation, out arriveAnimIdx);
                }

                // 대상의 방향으로 회전
                Vector3 dirNomalHor = playerActor.transform.position - enemyActor.transform.position;
                dirNomalHor.Normalize();
                dirNomalHor.y = 0;

                enemyActor.transform.forward = dirNomalHor.normalized;

                elapsedIdleTime += Time.deltaTime;
                if(elapsedIdleTime >= 0.5f)
                {
                    ChangeState(FSMState.Chasing);
                    yield break;
                }
            }
            else
            {
                navMeshAgent.Resume();
            }

            // MoveVibration runs once per skill with a Move condition, so two such skills call it
            // twice in a frame.
            for( int i = 0; i < enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length; ++i )
			{
				if( enemyActor.MineProperty.SkillInfoSet.SkillInfoData[ i ].Conditions == ECondition.Move )
				{
					MoveVibration();
				}
			}

			if (InGameInitializer.Instance.PlayerActorInst.IsDead == true || playerActor.IsCinematic == true)
			{
				ChangeState(FSMState.Idle);
				break;
			}

			enemyActor.FireEffSyncAnim( ref moveAni, ref moveanistate, ref chaseEffElapsed, ref chaseEffFired, ref eveladtime );
			
			yield return null;
		}
	}

	/// <summary>
	/// Waits one frame and ends without changing state.
	/// </summary>
	public IEnumerator FleeingRoutine()
	{
		yield return null;
	}

	public IEnumerator MoveDestinationRoutine()
	{
		while (true)
		{
			// startTime, originPosition, originRotation, moveDuration and moveDestination must be
			// set before this starts. With a moveDuration of 2, 0.5 s elapsed gives 25% of the
			// way. Lerp and Slerp clamp progress at 1, so the last frame lands exactly on the
			// destination.
			float elapsedTime = Time.time - startTime;
			float progress = elapsedTime / moveDuration;
			Vector3 lerpedPosition = Vector3.Lerp(originPosition, moveDestination.position, progress);
			Quaternion slerpedRotation = Quaternion.Slerp(originRotation, moveDestination.rotation, progress);

			transform.rotation = slerpedRotation;
			transform.position = lerpedPosition;

			if (elapsedTime > moveDuration)
			{
				enemyActor.MineProperty.CurSkillID = -1;
				ChangeState(FSMState.Idle);
				break;
			}

			yield return null;
		}
	}
	#endregion // ActorRunning

}
