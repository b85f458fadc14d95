using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// FSM 적의 AI 클래스
/// </summary>
public partial class EnemyAIFSMGeneral : EnemyAIFSM
{
	/// <summary>
	/// Spawn 상태를 진행하는 함수.
	/// </summary>
	protected System.Collections.IEnumerator Spawn()
	{
		// 스폰 애니메이션이 끝날 때까지 대기
		while(anim.IsPlaying(EnemySpawnPoints.SpawnAnimation.name))
		{
			yield return null;
		}

		// With no waypoints the enemy waits in place; otherwise it walks the waypoints first, so
		// MoveTrigger is entered from here with at least one waypoint.
		if(EnemySpawnPoints.WayPoints.Length == 0)
		{
			ChangeState(FSMState.Idle);
		}
		else
		{
			ChangeState(FSMState.MoveTrigger);
		}
	}

	/// <summary>
	/// Idle 상태를 진행하는 함수.
	/// </summary>
	protected System.Collections.IEnumerator Idle()
	{
		EnemyBasicAnimationSetData animSetData = enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetData.ADT_idle];

		// Frame numbers are turned into seconds at 1/30 s per frame, so frame 15 becomes 0.5 s.
		float[] clipBeginAndEndTime = new float[2]
		{
			animSetData.beginFrame[0] * 0.033333335f,
			animSetData.beginFrame[1] * 0.033333335f
		};
		AnimationState clipState = anim[animSetData.animation[idleAnimationIdx].name];

		// 해당 애니메이션이 끝난 후 곧장 Animation.CrossFade() 를 수행하지 않아 도달하는 그 다음 프레임에 애니메이션이 발동하지 않는 문제
		// idleAccTime 의 초기값을 - Time.deltaTime 으로 지정하여 그 이슈를 넘어가도록 함.
		idleAccTime = -Time.deltaTime;

        // Counts only while MoveStartTime is non-zero. With MoveStartTime at zero, the check
        // MoveStartTime <= idleSpawnWaze is 0 <= 0 and passes on the first frame.
        float idleSpawnWaze = 0.0f;

		while(true)
		{
			if(EnemySpawnPoints.MoveStartTime != 0.0f)
			{
				idleSpawnWaze += Time.deltaTime;
			}

			if(anim.IsPlaying(animSetData.animation[idleAnimationIdx].name) == false)
			{
				anim.CrossFade(animSetData.animation[idleAnimationIdx].name);
			}

			idleAccTime += Time.deltaTime;

			// 적-플레이어 거리와 적-아군중립 중 값이 작은 쪽으로 지정할 값
			float chooseOne = GetPlayerDist();
			// chooseOne ends up as the smaller of the player and alliance distances.
			if(GetPlayerDist() > GetAllianceDist())
			{
				chooseOne = GetAllianceDist();
			}

			// An already-found enemy skips the search range and WakeUp and only waits for the
			// player to be alive, out of a cinematic and past the spawn delay.
			if(foundPlayer)
			{
				if (playerActor.IsDead == false)
				{
					if (playerActor.IsCinematic == false &&
						EnemySpawnPoints.MoveStartTime <= idleSpawnWaze)
					{
						// A RearChaseDistance of zero means a direct chase; any other value goes
						// to AroundMove first.
						if (enemyActor.MineProperty.AISet.RearChaseDistance == 0.0f)
							ChangeState(FSMState.Chasing);
						else
							ChangeState(FSMState.AroundMove);
						break;
					}
				}
			}
			else
			{
				if (chooseOne <= enemyActor.MineProperty.AISet.PlayerSeachRange)
				{
					if (playerActor.IsDead == false)
					{
						if (playerActor.IsCinematic == false &&
							EnemySpawnPoints.MoveStartTime <= idleSpawnWaze)
						{
							// Only an enemy that finds the target by range here calls WakeUp
							// before leaving Idle.
							EnemyManager.Instance.WakeUp(enemyActor);
							if (enemyActor.MineProperty.AISet.RearChaseDistance == 0.0f)
								ChangeState(FSMState.Chasing);
							else
								ChangeState(FSMState.AroundMove);
							break;
						}
					}
				}
			}

			enemyActor.FireEffSyncAnim(ref animSetData, ref clipState, ref idleEffElapsed, ref idleEffFired, ref clipBeginAndEndTime);

			yield return null;
		}
	}

	/// <summary>
	/// MoveTrigger 상태를 진행하는 함수.
	/// </summary>
	protected System.Collections.IEnumerator MoveTrigger()
	{
		EnemyBasicAnimationSetData animSet = enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetData.ADT_chase];
		float[] clipBeginAndEndTime = new float[2]
		{
			animSet.beginFrame[0] * 0.033333335f,
			animSet.beginFrame[1] * 0.033333335f
		};
		AnimationState clipState = anim[animSet.animation[MoveTriggerAnimationIdx].name];

		int wayIdx = 0;

        // Start point of the current waypoint leg. Heading is taken from this point to the
        // waypoint rather than from the live position, so the direction stays fixed for the whole
        // leg.
        Vector3 targetDis = enemyActor.transform.position;
        float tempDis = 0.0f;
        if (aiSet.isSearchPriorityPlayer)
        {
            if ((GetPlayerDist() <= enemyActor.MineProperty.AISet.PlayerSeachRange && (playerActor.IsDead == false && playerActor.IsCinematic == false)) ||
                (enemyActor.MineProperty.AISet.isWaypointIgnore && GetPlayerDist() <= enemyActor.MineProperty.AISet.PlayerSeachRange && (playerActor.IsDead == false && playerActor.IsCinematic == false)))
                tempDis = GetPlayerDist();
            else
                tempDis = GetAllianceDist();
        }
        else
        {
            if (GetPlayerDist() > GetAllianceDist())
                tempDis = GetAllianceDist();
            else
                tempDis = GetPlayerDist();
        }


		while (true)
		{
			if (anim.IsPlaying(animSet.animation[MoveTriggerAnimationIdx].name) == false)
			{
				anim.CrossFade(animSet.animation[MoveTriggerAnimationIdx].name);
			}

            Vector3 targetVec = (EnemySpawnPoints.WayPoints[wayIdx].Waypoint.gameObject.transform.position - targetDis).normalized;
            enemyActor.transform.forward = targetVec;
            enemyActor.transform.position += enemyActor.transform.forward * aiSet.SpeedRun * Time.deltaTime;

			if(EnemySpawnPoints.WayPoints[wayIdx].WayPointsCheckRange > (enemyActor.transform.position - EnemySpawnPoints.WayPoints[wayIdx].Waypoint.gameObject.transform.position).magnitude)
			{
                // Reaching a waypoint makes the current position the start of the next leg.
                targetDis = enemyActor.transform.position;
				wayIdx++;
			}

            if ((tempDis <= enemyActor.MineProperty.AISet.PlayerSeachRange && (playerActor.IsDead == false && playerActor.IsCinematic == false)) ||
                (enemyActor.MineProperty.AISet.isWaypointIgnore && GetPlayerDist() <= enemyActor.MineProperty.AISet.PlayerSeachRange && (playerActor.IsDead == false && playerActor.IsCinematic == false)))
            {
                ChangeState(FSMState.Chasing);
                break;
            }
            else if (wayIdx == EnemySpawnPoints.WayPoints.Length)
            {
                ChangeState(FSMState.Wandering);
                break;
            }

			enemyActor.FireEffSyncAnim(ref animSet, ref clipState, ref MoveTriggerEffElapsed, ref MoveTriggerEffFired, ref clipBeginAndEndTime);

			yield return 0;
		}
	}

	/// <summary>
	/// Chasing 상태를 진행하는 함수.
	/// </summary>
	protected System.Collections.IEnumerator Chasing()
	{
		EnemyBasicAnimationSetData animSet = enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetData.ADT_chase];
		float[] clipBeginAndEndTime = new float[2]
		{
			animSet.beginFrame[0] * 0.033333335f,
			animSet.beginFrame[1] * 0.033333335f
		};
		AnimationState clipState = anim[animSet.animation[chaseAnimationIdx].name];

		while(true)
		{
			// 일정한 모션으로 추적하도록 방어 코드
			if(anim.IsPlaying(animSet.animation[chaseAnimationIdx].name) == false)
			{
				anim.CrossFade(animSet.animation[chaseAnimationIdx].name);
			}

			enemyActor.FireEffSyncAnim(ref animSet, ref clipState, ref chaseEffElapsed, ref chaseEffFired, ref clipBeginAndEndTime);

			float chooseOne = GetPlayerDist();
			bool isHelpSwitching = false;
			if(aiSet.isSearchPriorityPlayer)
			{
				if(enemyActor.MineProperty.AISet.PlayerSeachRange < GetPlayerDist())
				{
					chooseOne = GetAllianceDist();
					isHelpSwitching = true; // 아군보조 타겟 전환 됨.
				}
				else
				{
					chooseOne = GetPlayerDist();
				}
			}
			else
			{
				if(GetAllianceDist() > GetPlayerDist())
				{
					chooseOne = GetPlayerDist();
				}
				else
				{
					chooseOne = GetAllianceDist();
					isHelpSwitching = true; // 아군보조 타겟 전환 됨.
				}
			}

			// positionCheck = 적의 현재위치, radiusCheck = 적의 반지름
			Vector3 positionCheck = this.gameObject.transform.position;
			float radiusCheck = m_fMyCapsuleRadius;

			// Max범위 안에 들어와있는지 여부 체크
			if(enemyActor.MineProperty.AISet.AttackRangeMax < chooseOne)
			{
				Vector3 checkActorPosition;
				float checkActorRadius;

				if (aiSet.isFightPriorirtyPlayer)
				{
					checkActorPosition = playerActor.transform.position;
					checkActorRadius = m_fPlayerActorCapsuleRadius;
				}
				else
				{
					if (currentTargetActor != null)
					{
						// 타겟 액터를 기준으로 추적 위치를 정하도록 함
						checkActorPosition = currentTargetActor.transform.position;
						checkActorRadius = m_fTargetActorCapusleRadius;
					}
					else
					{
						// 액터가 따로 없는 맵은 플레이어를 기준으로 추적 위치를 정하도록 함
						checkActorPosition = playerActor.transform.position;
						checkActorRadius = m_fPlayerActorCapsuleRadius;
					}
				}

				// A new destination is set only when no path is still being computed, so requests
				// are not stacked while one is pending.
				if (!navMeshAgent.pathPending)
				{
					// 타겟 액터에 겹쳐지지 않도록, 적과 타겟 액터의 반지름 합만큼 떨어진 타겟 액터 바로 앞까지 경로를 지정함
					Vector3 por_temp_TargetDir = checkActorPosition - positionCheck;
					por_temp_TargetDir.Normalize();
					// The stop point sits short of the target's centre by both capsule radii plus
					// a 0.05 margin so the two capsules do not overlap. For example, radii of 0.5
					// and 0.4 put the destination 0.95 units in front of the target, on the line
					// from this enemy.
					por_temp_TargetDir *= (radiusCheck + checkActorRadius + 0.05f);
					navMeshAgent.destination = checkActorPosition - por_temp_TargetDir;
				}

				yield return 0;
			}
			else
			{
				if(EXPHelper.GenericProbRealtime(skillProbs, dgCondArr, out skillDecisionIdx))
				{
					float skillRange = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].SkillRangeMax;
					
					// 조건에 맞는 스킬을 발견했고, 스킬의 유효거리에 적-플레이어 거리가 들어온 경우
					if(skillRange >= chooseOne)
					{
						// Attack only once attackRateAccTime has passed AttackDelay; otherwise
						// wait in AttackIdle.
						if(enemyActor.MineProperty.AISet.AttackDelay < attackRateAccTime)
						{
							ChangeState(FSMState.Attacking);
						}
						else
						{
							ChangeState(FSMState.AttackIdle);
						}
					}

					break;
				}
				else
				{
					// AI 타입 상황에 따라 추적 대상을 정함
					if(isHelpSwitching)
					{
						if (!navMeshAgent.pathPending)
						{
							navMeshAgent.destination = currentTargetActor.transform.position;
						}

						Vector3 tempLookVec = currentTargetActor.transform.position - enemyActor.transform.position;
						tempLookVec.Normalize();
						// Y is cleared after normalising and then normalised again, so forward
						// stays a horizontal unit vector.
						tempLookVec.y = 0;
						enemyActor.transform.forward = tempLookVec.normalized;
					}
					else
					{
						if (!navMeshAgent.pathPending)
						{
							navMeshAgent.destination = playerActor.transform.position;
						}

						Vector3 tempLookVec = playerActor.transform.position - enemyActor.transform.position;
						tempLookVec.Normalize();
						enemyActor.transform.forward = tempLookVec.normalized;
					}

					yield return 0;
				}
			}
		}
	}

	/// <summary>
	/// Wandering 상태를 진행하는 함수.
	/// </summary>
	protected System.Collections.IEnumerator Wandering()
	{
		EnemyBasicAnimationSetData animSetData = enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetData.ADT_wander];
		float[] clipBeginAndEndTime = new float[2]
		{
			animSetData.beginFrame[0] * 0.033333335f,
			animSetData.beginFrame[1] * 0.033333335f
		};
		AnimationState clipState = anim[animSetData.animation[wanderAnimationIdx].name];

		wanderingAccTime = -Time.deltaTime;
		float wanderingPlayerDistance = 0;

		NavMeshHit hit;
		while(true)
		{
			if(anim.IsPlaying(clipState.name) == false)
			{
				anim.CrossFade(clipState.name);
			}

			wanderingAccTime += Time.deltaTime;

			// 플레이어 & 아군현지인 중 적 AI에 타겟으로 지정되어있는 곳과 플레이어의 거리
			if (aiSet.isSearchPriorityPlayer)
			{
				if (GetPlayerDist() <= enemyActor.MineProperty.AISet.PlayerSeachRange && (playerActor.IsDead == false && playerActor.IsCinematic == false))
					wanderingPlayerDistance = GetPlayerDist();
				else
					wanderingPlayerDistance = GetAllianceDist();
			}
			else
			{
				wanderingPlayerDistance = Mathf.Min(GetPlayerDist(), GetAllianceDist());
			}

			// MoveVibration runs once per Move-condition skill, so several such skills call it
			// several times in one frame.
			foreach (var character in enemyActor.MineProperty.SkillInfoSet.SkillInfoData)
			{
				if(character.Conditions == ECondition.Move)
					MoveVibration();
			}

			// Time-out takes precedence over the chase check in the same frame.
			if(wanderingAccTime >= randDuration)
			{
				ChangeState(FSMState.Idle);
				break;
			}
            else if (wanderingPlayerDistance <= enemyActor.MineProperty.AISet.PlayerSeachRange && (playerActor.IsDead == false && playerActor.IsCinematic == false))
			{
				ChangeState(FSMState.Chasing);
				break;
			}

			// One frame's step: wanderingFoward scaled by walk speed and frame time.
			wanderingMovePos = wanderingFoward * aiSet.SpeedWalk * Time.deltaTime;
			navMeshAgent.Move(wanderingMovePos);

			// 네비게이션 메쉬 거리 체크
			if (NavMesh.SamplePosition(navMeshAgent.nextPosition, out hit, 0.0f, NavMesh.AllAreas))
			{
				// 다음 block이 시작점에서 거리가 멀 경우. (testRadius가 0.0f 일 경우 hit 에는 시작점 block의 거리만 나온다.
				if (0.0f < hit.distance)
				{
					// 종료.
					ChangeState(FSMState.Idle);
					break;
				}
			}
			// Block 밖이면 종료.
			else
			{
				// 종료.
				ChangeState(FSMState.Idle);
				break;
			}

			enemyActor.transform.forward = wanderingFoward; // 랜덤 방향으로 회전 기능을 넣어준 함수의 변수.
			// Only reached when sampling succeeded with zero distance, so hit.position is the
			// sampled point on the mesh.
			wanderingPrevPos = hit.position;

			enemyActor.FireEffSyncAnim(ref animSetData, ref clipState, ref wanderEffElapsed, ref wanderEffFired, ref clipBeginAndEndTime);

			yield return 0;
		}
	}

	/// <summary>
	/// Attacking 상태를 진행하는 함수.
	/// </summary>
	protected System.Collections.IEnumerator CoStepBackForce()
	{
		EnemyBasicAnimationSetData animSetData = enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetData.ADT_chase];
		float[] clipBeginAndEndTime = new float[2]
		{
			animSetData.beginFrame[0] * 0.033333335f,
			animSetData.beginFrame[1] * 0.033333335f
		};
		AnimationState clipState = anim[animSetData.animation[chaseAnimationIdx].name];

		Vector3 tempDirection = Vector3.zero;
		float tempBackDistance = 0;

		if (aiSet.isFightPriorirtyPlayer)
		{
			tempDirection = (enemyActor.transform.position - playerActor.transform.position).normalized;
		}
		else
		{
			if(currentTargetActor != null)
			{
				tempDirection = (enemyActor.transform.position - currentTargetActor.transform.position).normalized;
			}
			else
			{
				// 액터가 따로 없는 맵은 플레이어를 기준으로 후퇴 위치를 정하도록 함
				tempDirection = (enemyActor.transform.position - playerActor.transform.position).normalized;
			}
		}
		// Flattened so the retreat stays on the horizontal plane.
		tempDirection.y = 0;
		tempBackDistance = enemyActor.MineProperty.AIProbSet.PostAttack_AwayDistance;

		Vector3 tmpVector = tempDirection;
		tmpVector.y = 0;
		// Retreat point is PostAttack_AwayDistance along the flattened direction away from the
		// target. With the enemy at (0,0,0), the target at (0,0,5) and a distance of 3, the point
		// is (0,0,-3).
		Vector3 point2 = tmpVector * tempBackDistance + enemyActor.transform.position;
		NavMeshHit hit;
		// The point must have navmesh within 0.1 units. Otherwise there is no retreat and the
		// enemy goes straight back to chasing.
		if (NavMesh.SamplePosition(point2, out hit, 0.1f, -1))
		{
			point2 = hit.position;
			if (!navMeshAgent.pathPending)
			{
				if (point2.x != float.PositiveInfinity)
					navMeshAgent.destination = point2;
			}
		}
		else
		{
			ChangeState(FSMState.Chasing);
			yield break;
		}

		float tmpPostAttackPreDist = 0; // 도착 후 경과 시간.
		bool isArrival = false; // 도착여부.

		while (true)
		{
			// Arrival means being within 0.5 units of the agent destination. From then on the
			// enemy faces the player and waits 0.5 s before chasing again.
			if((enemyActor.transform.position - navMeshAgent.destination).magnitude <= 0.5f)
			{
				// The attack-idle clip is picked only once, on the first arriving frame.
				if(!isArrival)
				{
					isArrival = true;
					int probIdx = -1;
					ChangeAnimRandomArray(0f, enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetData.ADT_attackIdle].animation, out probIdx, true);
				}

				Vector3 tempLookVec = playerActor.transform.position - enemyActor.transform.position;
				tempLookVec.Normalize();
				tempLookVec.y = 0;
				enemyActor.transform.forward = tempLookVec.normalized;

				tmpPostAttackPreDist += Time.deltaTime;

				if(tmpPostAttackPreDist >= 0.5f)
				{
					ChangeState(FSMState.Chasing);
					break;
				}
			}

			for (int i = 0; i < enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length; ++i)
			{
				switch(enemyActor.MineProperty.SkillInfoSet.SkillInfoData[i].Conditions)
				{
				case ECondition.Move:		MoveVibration(); break;
				}
			}

			// Checked every frame, so death or a cinematic cuts the retreat short and returns to
			// Idle.
			if(playerActor.IsDead || InGameInitializer.Instance.PlayerActorInst.IsCinematic)
			{
				ChangeState(FSMState.Idle);
				break;
			}

			enemyActor.FireEffSyncAnim(ref animSetData, ref clipState, ref chaseEffElapsed, ref chaseEffFired, ref clipBeginAndEndTime);

			yield return 0;
		}
	}

	enum ConditionPriority
	{
		BlowUp,
		KnockDown,
		KnockBack,
		Stiff,
	}
	
	enum CCTYPE
	{
		None,
		Stunn,
		Fear,
		MAX,
	}
	
	enum CounterAttackedStunStep
	{
		None,
		WaitPrevAnim,
		WaitAnim,
		PlayStunAnim,
		StunIdle,
		Beginning
	}

	struct EventMoveGameObjectInfo
	{
		public Transform Tm;
		public Vector3 localPosition;
	}
	
	/// <summary>
	/// 적 AI State
	/// </summary>
	public enum FSMState
	{
		/// <summary> 상태 없음. </summary>
		None,
		
		/// <summary> 스폰 상태. </summary>
		Spawn,
		
		/// <summary> 대기 상태. </summary>
		Idle,
		
		/// <summary> 배회 상태. </summary>
		Wandering,
		
		/// <summary> 추적 상태. </summary>
		Chasing,
		
		/// <summary> 공격 상태. </summary>
		Attacking,
		
		/// <summary> 공격 대기 상태. </summary>
		AttackIdle,
		
		/// <summary> 도망 상태. </summary>
		Fleeing,
		
		/// <summary> 사망 상태. </summary>
		Deathing,
		
		/// <summary> Condition 상태. </summary>
		Condition,

		/// <summary> CloudControlled 상태. </summary>
		CloudControlled,
		
		/// <summary> 이동 준비 상태. </summary>
		MoveTrigger,
		
		/// <summary> 공격 후 후퇴 상태. </summary>
		PostAttack_Away,
		
		/// <summary> 도망 추격 상태. </summary>
		Escape,
		
		/// <summary> 배회 Run. </summary>
		AroundMove,
		
		/// <summary> Boss 등장. </summary>
		BossAppear,
		
		/// <summary> 최대 FSM 상태 개수. </summary>
		MAX_,
	}

	// 컨텐츠 몬스터가 사망했을 시 동작하는 델리게이트 객체
	public delegate void OnEnemyDestroyDelegate();
}
