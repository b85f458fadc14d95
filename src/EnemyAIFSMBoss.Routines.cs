/*
 * Coroutines that drive a boss enemy frame by frame: a one-second delayed stop, the skill attack
 * loop, a physics-driven forced move, a camera-shake timer and chasing the target.
 * SkillAttackRoutine steps a two-state machine held in attackingState and hands control back to
 * the FSM through ChangeState when a skill chains, ends, or the player is unavailable. It starts
 * ShakeCameraCoroutine by name, and that timer lowers the shake flag the attack raised. Every loop
 * here yields once per frame and reads skill timing, animation and colliders through
 * beq.MineProperty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StaticHolders;

public partial class EnemyAIFSMBoss : EnemyAIFSM
{
	IEnumerator TimedStopRoutine()
	{
		// Starting at minus one frame's delta means the first pass adds it back to zero, so only
		// time after the first frame counts toward the one-second limit.
		float elapsed = -Time.deltaTime;

		while (true)
		{
			elapsed += Time.deltaTime;

			if (elapsed > 1.0f)
			{
				// Stops a coroutine by the name the lookup returns, then ends this routine.
				StopCoroutine(StringLookup.GetString2(121827));
				break;
			}

			yield return 0;
		}
	}

	IEnumerator SkillAttackRoutine()
	{
		// An invalid skill ID ends the routine before any table lookup can fail.
		if(IsValidSkillData(beq.MineProperty.CurSkillID) == false)
			yield break;

		EnemySkillInfoSData skillInfoData = beq.MineProperty.SkillInfoSet.SkillInfoData[beq.MineProperty.CurSkillID];
		EnemySkillEffectData skillEffData = beq.MineProperty.SkillEffectSet.SkillEffectDatas[beq.MineProperty.CurSkillID];

		bool isRotation = skillInfoData.isRotation;
		bool isLookAtTarget = skillInfoData.isLookAtTarget;

		// forced move cancel
		
		// 비행의 위험이 없는 경우
		if (skillInfoData.PlayerRisk == false)
		{

			// find player actor
			for (int i = 0; i < dicActor.Count; i++)
			{
				// Entries that are null or dead are skipped, so only living player actors have
				// their forced move cancelled.
				if (dicActor[i] == null || dicActor[i].IsDead)
					continue;

				if (dicActor[i] is PlayerActor)
				{
					var playerActor = (PlayerActor)dicActor[i];

					if (playerActor.bFocedMoving == true)
					{
						var playerFSM = playerActor.playerFSM;

						// Zeroing the range and switching to AttackIdle stops a forced move that
						// is already running, before the attack starts.
						playerFSM.ForcedMoveRange = 0.0f;
						playerFSM.ChangeState(PlayerStateFSMGeneral.FSMState.AttackIdle);
					}
				}
			}
		}

		while (true)
		{
			switch (attackingState)
			{
				case AttackingState.LookAt:
					{
						// LookAt runs for one frame only. It starts the skill animation, then
						// hands over to Attacking on the next pass.
						if (isLookAtTarget == true)
							LookTargetForAttacking();

						ChangeAttackAnim();
						attackingState = AttackingState.Attacking;
					}
					break;

				case AttackingState.Attacking:
					{
						// 연계 공격 시도
						if ((skillInfoData.NextID > 0) && (Time.time - beq.MineProperty.SkillStartTime > ((float)beq.MineProperty.SkillInfoSet.SkillInfoData[beq.MineProperty.CurSkillID].NextStartFrame / 30.0f)))
						{
							// The chain data is read from skillDecisionIdx, not CurSkillID. The ID
							// then advances so that the restarted Attacking state uses the next
							// skill.
							bool _next_direction = beq.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].NextDirection;
							skillDecisionIdx = beq.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].NextID;

							if (_next_direction == true)
							{
								// The height is zeroed on both positions, so the boss turns only
								// around the vertical axis.
								Vector3 TargetDir = playerActor.transform.position;
								TargetDir.y = 0.0f;
								Vector3 BossDir = beq.transform.position;
								BossDir.y = 0.0f;
								Vector3 _targetVector = TargetDir - BossDir;
								_targetVector.Normalize();

								if (_next_direction == true)
								{
									beq.transform.forward = _targetVector.normalized;
								}
							}

							// A chained attack re-enters the Attacking state and ends this run of
							// the routine.
							ChangeState(FSMState.Attacking);
							yield break;
						}

						// 애니메이션이 끝나면
						if (beq.MineProperty.Anim.IsPlaying(beq.MineProperty.SkillInfoSet.SkillInfoData[beq.MineProperty.CurSkillID].AnimClip.name) == false)
						{
							// 죽었거나 시네마틱 중이면 대기
							if (InGameInitializer.Instance.PlayerActorInst.IsDead == true || playerActor.IsCinematic == true)
							{
								ChangeState(FSMState.AttackIdle);
								yield break;
							}

							// 사후경직 대기 상태(Chase, Away)
							if (aiProbSet != null)
							{
								// Roll example: chase 30 and away 70 give a sum of 100, and
								// Range(0, 101) returns 0 to 100. Values 0 to 30 lead to
								// AttackIdle and 31 to 100 lead to PostAttack_Away. If both
								// percentages are zero, no state change happens here and the check
								// repeats next frame.
								int postAttackProbSum = aiProbSet.PostAttack_ChasePercent + aiProbSet.PostAttack_AwayPercent;

								if (postAttackProbSum > 0)
								{
									int postAttackDecision = UnityEngine.Random.Range(0, postAttackProbSum + 1);

									if (aiProbSet.PostAttack_ChasePercent >= postAttackDecision)
									{
										ChangeState(FSMState.AttackIdle);
										yield break;
									}
									else if (aiProbSet.PostAttack_ChasePercent + aiProbSet.PostAttack_AwayPercent >= postAttackDecision)
									{
										ChangeState(FSMState.PostAttack_Away);
										yield break;
									}
								}
							}
							// 보스
							else
							{
								// The boss path turns melee colliders off before idling, so no hit
								// box stays active after the animation.
								if (skillInfoData.ATKType == EnemySkillInfoSData.ATKBox.Melee)
								{
									foreach (var eachCollider in beq.MineProperty.colliders)
										eachCollider.enabled = false;
								}

								ChangeState(FSMState.AttackIdle);
								yield break;
							}
						}

						// dt uses the time scale from the previous frame, because the speed is
						// restored to 1 only after this line.
						float dt = Time.deltaTime * beq.MineProperty.LastCharTimeScale;
						float animFPS = skillInfoData.AnimClip.frameRate;

						beq.MineProperty.ElapsedSkillTime += dt;

						// With a shift time set, the skill runs at the changed speed until that
						// many seconds have passed since the scale started. Without one, the speed
						// is reset to 1 on every frame.
						if (skillInfoData.CharTimeShiftTime > 0.0f)
						{
							if (Time.time - beq.MineProperty.LastCharTimeScaleStartTime > skillInfoData.CharTimeShiftTime)
							{
								NS_EnemyActor.EnemyActorProperty mine = beq.MineProperty;
								beq.MineProperty.Anim[skillInfoData.AnimClip.name].speed = mine.LastCharTimeScale = 1.0f; // 스피드 복구
							}
						}
						else
						{
							NS_EnemyActor.EnemyActorProperty mine = beq.MineProperty;
							beq.MineProperty.Anim[skillInfoData.AnimClip.name].speed = mine.LastCharTimeScale = 1.0f; // 스피드 복구
						}

						// camera shake
						if (skillInfoData.ShakeCamTime > 0.0f)
						{
							if (beq.MineProperty.SkillStartTime != 0.0f)
							{
								// Comparing against SkillStartTime makes the shake fire at most
								// once per skill start. A zero start time skips the shake
								// entirely.
								if (beq.MineProperty.LastCamShakeStartTime != beq.MineProperty.SkillStartTime)
								{
									// The begin frame is converted with the clip's own frame rate.
									// For example, frame 15 at 30 fps fires once the animation
									// time reaches 0.5 seconds.
									if (skillInfoData.ShakeCamFrameBegin / animFPS <= beq.MineProperty.Anim[skillInfoData.AnimClip.name].time)
									{
										// The coroutine is stopped and started by string name, so
										// a shake already running is replaced and its timer starts
										// again.
										StopCoroutine("ShakeCameraCoroutine");
										Coroutine updateShakeCameraCoroutine = StartCoroutine("ShakeCameraCoroutine", skillInfoData.ShakeCamTime);
										InGameInitializer.Instance.OnActiveShakeCamera(true);

										iTween.ShakeRotation(Camera.mainCamera.gameObject, Vector3.one * skillInfoData.ShakeCamForce, skillInfoData.ShakeCamTime);
										beq.MineProperty.LastCamShakeStartTime = beq.MineProperty.SkillStartTime;
									}
								}
							}
						}

						// 콜라이더
						if (skillInfoData.ATKType == EnemySkillInfoSData.ATKBox.Melee)
						{
							/* 왼쪽 / 오른쪽 구분 */
							bool leftHit = false;
							if (skillInfoData.HitFrameLeftBegin > 0.0f || skillInfoData.HitFrameLeftEnd > 0.0f)
							{
								// Hit frames are counted at a fixed 30 fps, not the clip rate.
								// Begin 12 and end 18 give an active window from 0.4 seconds up
								// to, but not including, 0.6 seconds.
								float left_frame_begin = skillInfoData.HitFrameLeftBegin * (1.0f / 30.0f);
								float left_frame_end = skillInfoData.HitFrameLeftEnd * (1.0f / 30.0f);

								// 왼쪽 루트
								if (left_frame_begin <= beq.MineProperty.Anim[skillInfoData.AnimClip.name].time && left_frame_end > beq.MineProperty.Anim[skillInfoData.AnimClip.name].time)
								{
									leftHit = true;
									for (int k = 0; k < beq.MineProperty.colliders.Length; k++)
									{
										bool isAllow = false;

										// AllowCollNumber is 1-based: an entry of 1 enables
										// colliders[0]. Every collider not listed is disabled.
										for (int iAllowCollNumber = 0; iAllowCollNumber < skillInfoData.AllowCollNumber.Length; iAllowCollNumber++)
										{
											int cur = skillInfoData.AllowCollNumber[iAllowCollNumber];

											// 자기 자신 번호 임을 감안, --
											if ((cur - 1) == k)
											{
												isAllow = true;
												break;
											}
										}

										beq.MineProperty.colliders[k].enabled = isAllow;
									}
								}
								// 콜라이더 off
								else
								{
									foreach (var eachCollider in beq.MineProperty.colliders)
										eachCollider.enabled = false;
								}
							}
							else
							{
								foreach (var eachCollider in beq.MineProperty.colliders)
									eachCollider.enabled = false;
							}

							// This block runs after the left one and turns colliders off only when
							// the left window is not active this frame.
							if (skillInfoData.HitFrameRightBegin > 0.0f || skillInfoData.HitFrameRightEnd > 0.0f)
							{
								float right_frame_begin = skillInfoData.HitFrameRightBegin * (1.0f / 30.0f);
								float right_frame_end = skillInfoData.HitFrameRightEnd * (1.0f / 30.0f);

								// 오른쪽 루트
								if (right_frame_begin <= beq.MineProperty.Anim[skillInfoData.AnimClip.name].time && right_frame_end > beq.MineProperty.Anim[skillInfoData.AnimClip.name].time)
								{
									// The right window applies the same allowed set as the left
									// one.
									for (int k = 0; k < beq.MineProperty.colliders.Length; k++)
									{
										bool isAllow = false;

										for (int iAllowCollNumber = 0; iAllowCollNumber < skillInfoData.AllowCollNumber.Length; iAllowCollNumber++)
										{
											int cur = skillInfoData.AllowCollNumber[iAllowCollNumber];

											// 자기 자신 번호 임을 감안, --
											if ((cur - 1) == k)
											{
												isAllow = true;
												break;
											}
										}

										beq.MineProperty.colliders[k].enabled = isAllow;
									}
								}
								// 오른쪽 콜라이더 off
								else if (leftHit == false)
								{
									foreach (var eachCollider in beq.MineProperty.colliders)
										eachCollider.enabled = false;
								}
							}
							else if (leftHit == false)
							{
								foreach (var eachCollider in beq.MineProperty.colliders)
									eachCollider.enabled = false;
							}
						}
					}
					break;
			}

			yield return 0;
		}
	}

	IEnumerator ForcedMoveRoutine(Vector3 force, float beginFrame, float freeFrame, float endFrame)
	{
		// The agent stays enabled, but its speed and rotation are zeroed, so it does not steer
		// while the force is applied.
		navMeshAgent.enabled = true;
		navMeshAgent.Stop(true);
		navMeshAgent.updateRotation = false;
		navMeshAgent.angularSpeed = 0.0f;
		navMeshAgent.velocity = Vector3.zero;
		navMeshAgent.speed = 0.0f;
		navMeshAgent.Resume();

		rigidMass = beq.MineProperty.Mass;
		rigidDamping = 0.9f;

		// Waits until ConditionForce finishes before the agent's state is restored.
		yield return StartCoroutine(ConditionForce(force, beginFrame, freeFrame, endFrame));

		navMeshAgent.Stop(true);
		navMeshAgent.updateRotation = true;
		// A maximum angular speed lets the agent turn without delay again. Speed is left at zero.
		navMeshAgent.angularSpeed = float.MaxValue;

		yield break;
	}

	IEnumerator ShakeCameraCoroutine(float _durationTime)
	{
		float startTime = -Time.deltaTime;

		while (true)
		{
			float transitTime = Time.deltaTime;
			startTime += transitTime;

			if (startTime >= _durationTime)
			{
				// Lowers the shake flag raised in SkillAttackRoutine once the duration has passed.
				InGameInitializer.Instance.OnActiveShakeCamera(false);
				break;
			}

			yield return 0;
		}
	}

	IEnumerator ChaseRoutine()
	{
		// Fixed AIs never chase.
		if(beq.MineProperty.AISet.IsFixed == true)
			yield break;

		EnemyBasicAnimationSetData enemyBasicAnimFire = beq.MineProperty.AnimSet.AnimSetData[1];
		// The first two begin frames of the chase set are converted to seconds at 30 fps, for
		// example frame 9 becomes 0.3 seconds. These are passed to FireEffSyncAnim to time the
		// chase sounds.
		float[] enemyBasicSoundFire = new float[2] {
			enemyBasicAnimFire.beginFrame[0] * (1.0f / 30.0f),
			enemyBasicAnimFire.beginFrame[1] * (1.0f / 30.0f)
		};
		AnimationState chaseEffState = anim[beq.MineProperty.AnimSet.AnimSetData[1].animation[chaseAnimationIdx].name];

		while (true)
		{
			// The animation is cross-faded again whenever it stops, so the chase animation keeps
			// looping while the boss chases.
			if (anim.IsPlaying(beq.MineProperty.AnimSet.AnimSetData[1].animation[chaseAnimationIdx].name) == false)
			{
				anim.CrossFade(beq.MineProperty.AnimSet.AnimSetData[1].animation[chaseAnimationIdx].name);
			}

			// 사운드
			beq.FireEffSyncAnim(ref enemyBasicAnimFire, ref chaseEffState, ref chaseEffElapsed, ref chaseEffFired, ref enemyBasicSoundFire);

			Vector3 distDir = CurrentTargetActor.transform.position - beq.transform.position;

			// The destination is updated only when no path is still being computed.
			if (false == navMeshAgent.pathPending)
			{
				navMeshAgent.destination = CurrentTargetActor.transform.position;
			}

			beq.transform.forward = distDir.normalized;

			// The range check uses the full 3D distance, including the height difference, and
			// switches to AttackIdle once the target is within AttackRangeMax.
			if (beq.MineProperty.AISet.AttackRangeMax >= distDir.magnitude)
			{
				ChangeState(FSMState.AttackIdle);
				yield break;
			}

			yield return 0;
		}
	}
}
