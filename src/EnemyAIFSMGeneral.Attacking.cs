/*
 * Runs the per-frame coroutines behind an enemy state machine's attack, taunt, chase and
 * fear-wander behaviour. Each one loops with yield return 0 until it calls ChangeState and yields
 * break. Attacking reads the current skill's info and effect data by CurSkillID and starts the
 * animation, step and delayed effect once. After that, every frame it turns the enemy, chains or
 * ends the skill, resets time scale, shakes the camera and toggles hit colliders by animation
 * time. TauntChase picks a skill into skillDecisionIdx and hands off to Attacking or AttackIdle,
 * gated by attackRateAccTime, which Attacking resets. FearWandering moves the enemy in random flat
 * directions until IsCCAfterConditionState returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class EnemyAIFSMGeneral : EnemyAIFSM
{
    /// <summary>
    /// Nothing runs when IsValidSkillData rejects CurSkillID, and the coroutine ends at once.
    /// Otherwise it loops until the skill chains into the next one, the clip has played out, or the
    /// player is dead or in a cinematic.
    /// </summary>
    private IEnumerator Attacking()
    {
        if (IsValidSkillData(enemyActor.MineProperty.CurSkillID))
        {
                    // Both tables are indexed by the same CurSkillID, so each is expected to hold
                    // an entry for every skill that passes the check above.
                    EnemySkillInfoSData sidata = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];
                    EnemySkillEffectData sedata = enemyActor.MineProperty.SkillEffectSet.SkillEffectDatas[enemyActor.MineProperty.CurSkillID];

                    // Guards the one-time setup in the first loop pass; every later pass runs the
                    // per-frame branch instead.
                    bool animStarted = false;

                    // Distances are sampled once before the loop, so the facing target chosen
                    // below stays fixed for the whole skill even if the actors move.
                    float playerActorDist = GetPlayerDist();
                    float allianceDist = GetAllianceDist();


                    while (true)
                    {
                        if (false == animStarted)
                        {
                            animStarted = true;


                            // Restarts the attack-rate timer at the start of every attack;
                            // TauntChase compares it with AttackDelay before choosing Attacking
                            // over AttackIdle.
                            attackRateAccTime = 0.0f;

                            ChangeAttackAnim();

                            //스텝 설정
                            if (0 != sidata.StepForce.x || 0 != sidata.StepForce.z)
                            {
                                // The step vector is built from the enemy's local axes:
                                // StepForce.z along forward, x along right, y along up. For
                                // StepForce (1, 0, 2) the push is right*1 + forward*2. A step with
                                // only a y part is skipped by the check above.
                                Vector3 totalVec = Vector3.zero;

                                totalVec += enemyActor.transform.forward * sidata.StepForce.z;
                                totalVec += enemyActor.transform.right * sidata.StepForce.x;
                                totalVec += enemyActor.transform.up * sidata.StepForce.y;

                                // The step runs as its own coroutine with the begin, free and end
                                // frames; its handle is kept only in a local.
                                Coroutine StepForceCorPtr = StartCoroutine(StepForce(totalVec, sidata.StepBeginFrame, sidata.StepFreeFrame, sidata.StepEndFrame));
                            }

                            //스킬연출 이펙트인 경우 이펙트 설정
                            PlayDelayedSkillEffCorPtr = StartCoroutine(PlayDelayedSkillEff(sedata));


                            //프레임 타임 쉬프트 계산
                            if (0 < sidata.FrameTimeShiftTime)
                            {
                                // Time.time marks the start of a frame time shift, and 0 stands
                                // for a skill without one.
                                enemyActor.MineProperty.LastFrameTimeScaleStartTime = Time.time;
                            }
                            else
                            {
                                enemyActor.MineProperty.LastFrameTimeScaleStartTime = 0.0f;
                            }   


                        }
                        else
                        {
                            if(null != sidata)
                            {
                                bool bActLooAtTarget = sidata.isLookAtTarget;
                                if(bActLooAtTarget == true)
                                {
                                    // 공격주체 변경시 룩앳타겟 타겟변경
                                    Vector3 delta;
                                    // Faces the player when the player is nearer than the alliance
                                    // target, otherwise currentTargetActor; equal distances pick
                                    // currentTargetActor.
                                    if(playerActorDist < allianceDist)
                                    {
                                        delta = playerActor.transform.position - enemyActor.transform.position;
                                    }
                                    else
                                    {
                                        delta = currentTargetActor.transform.position - enemyActor.transform.position;
                                    }
                                    // Zeroing y keeps the turn to yaw only, so the enemy never
                                    // tilts toward a target above or below it.
                                    delta.y = 0.0f;
                                    delta.Normalize();

                                    enemyActor.transform.forward = delta.normalized;
                                }
                            }

                            // Chaining: once NextStartFrame has passed, counted at 30 frames per
                            // second from SkillStartTime (frame 45 is 1.5 s), the next skill
                            // starts.
                            if (true == useNextSkill)
                            {
                                if(Time.time - enemyActor.MineProperty.SkillStartTime > sidata.NextStartFrame/30f)
                                {
                                    // NextDirection on the current decision entry makes the enemy
                                    // snap toward the target, chosen as above, before chaining.
                                    if(true == enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].NextDirection)
                                    {
                                        Vector3 delta;
                                        if (playerActorDist < allianceDist)
                                        {
                                            delta = playerActor.transform.position - enemyActor.transform.position;
                                        }
                                        else
                                        {
                                            delta = currentTargetActor.transform.position - enemyActor.transform.position;
                                        }
                                        delta.y = 0.0f;
                                        delta.Normalize();

                                        enemyActor.transform.forward = delta.normalized;
                                    }

                                    // Re-entering Attacking with skillDecisionIdx set to NextID
                                    // starts the chained skill as a fresh pass of this coroutine,
                                    // and the current pass ends with yield break.
                                    skillDecisionIdx = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].NextID;

                                    ChangeState(FSMState.Attacking);
                                    yield break;
                                }
                            }

                            // The skill ends once the clip's length in seconds has passed since
                            // SkillStartTime; the decision index is cleared so the next choice
                            // starts fresh.
                            if (Time.time - enemyActor.MineProperty.SkillStartTime > sidata.AnimClip.length)
                            {
                                skillDecisionIdx = -1;

                                // A dead player or a player cinematic takes priority and returns
                                // the enemy to Idle before any post-attack roll.
                                if (true == playerActor.IsDead || true == InGameInitializer.Instance.PlayerActorInst.IsCinematic)
                                {
                                    ChangeState(FSMState.Idle);
                                    yield break;
                                }

                                if (null != aiProbSet)
                                {
                                    // Post-attack roll: integer Random.Range excludes its upper
                                    // bound, so random lies in 0..totalProb. With Chase 30 and
                                    // Away 70, values 0 to 30 choose Chasing and 31 to 100 choose
                                    // PostAttack_Away. When totalProb is 0 or less, no roll is
                                    // made and the coroutine ends without a state change.
                                    int totalProb = aiProbSet.PostAttack_ChasePercent + aiProbSet.PostAttack_AwayPercent;

                                    if (0 < totalProb)
                                    {
                                        int random = UnityEngine.Random.Range(0, totalProb + 1);

                                        //chase
                                        if (aiProbSet.PostAttack_ChasePercent >= random)
                                        {
                                            ChangeState(FSMState.Chasing);
                                            yield break;
                                        }

                                        //forceAwayv
                                        if (aiProbSet.PostAttack_ChasePercent + aiProbSet.PostAttack_AwayPercent >= random)
                                        {
                                            ChangeState(FSMState.PostAttack_Away);
                                            yield break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a probability set the enemy goes back to Chasing.
                                    ChangeState(FSMState.Chasing);
                                }
                                yield break;
                            }
                        }

                        // Frame time is scaled by the character time scale left from the previous
                        // frame, before the reset below can change it; ElapsedSkillTime
                        // accumulates this scaled time.
                        float elapsedTime = Time.deltaTime * enemyActor.MineProperty.LastCharTimeScale;
                        float fFrameRate = sidata.AnimClip.frameRate;

                        enemyActor.MineProperty.ElapsedSkillTime += elapsedTime;

                            // Char TimeScale Setting.
                            //Char TimeShift
                            if (0 < enemyActor.SkillInfoData.CharTimeShiftTime)
                            {
                                // 시간이 지나면 본래대로 되돌린다.
                                if (Time.time - enemyActor.MineProperty.LastCharTimeScaleStartTime > enemyActor.SkillInfoData.CharTimeShiftTime)
                                {
                                    // Once more than CharTimeShiftTime seconds have passed since
                                    // LastCharTimeScaleStartTime, clip speed and LastCharTimeScale
                                    // are both set back to 1 in one chained assignment.
                                    enemyActor.MineProperty.Anim[enemyActor.SkillInfoData.AnimClip.name].speed = enemyActor.MineProperty.LastCharTimeScale = 1.0f;  // 기본 속도로 재생
                                }
                            }
                            else
                            {
                                // A skill without a character time shift keeps speed and scale at
                                // 1 every frame.
                                enemyActor.MineProperty.Anim[sidata.AnimClip.name].speed = enemyActor.MineProperty.LastCharTimeScale = 1.0f;  // 기본 속도로 재생
                            }

                        // Cam ShakeTiming
                        if(0 < sidata.ShakeCamTime && 0 != enemyActor.MineProperty.SkillStartTime)
                        {
                          
                            // ShakeCamFrameBegin is turned into seconds with the clip's own frame
                            // rate and compared with the animation's current time; frame 15 at 30
                            // fps is 0.5 s. Copying SkillStartTime into LastCamShakeStartTime
                            // afterwards makes the shake fire once per skill start, and a new
                            // start time allows it again. A SkillStartTime of 0 disables the
                            // shake.
                            if(sidata.ShakeCamFrameBegin/fFrameRate <= (enemyActor.MineProperty.Anim[sidata.AnimClip.name].time) &&
                               enemyActor.MineProperty.LastCamShakeStartTime != enemyActor.MineProperty.SkillStartTime)
                            {
                                // Shakes the main camera's rotation by ShakeCamForce on every axis
                                // for ShakeCamTime seconds through iTween.
                                iTween.ShakeRotation(Camera.mainCamera.gameObject, Vector3.one * sidata.ShakeCamForce, sidata.ShakeCamTime);
                                enemyActor.MineProperty.LastCamShakeStartTime = enemyActor.MineProperty.SkillStartTime;
                            }
                        }


                        // Hit Collider Setting.
                        if ((EAttackType)EATKType.Normal == sidata.ATKType)
                        {
                            // Left hit window, Normal attacks only: frames are divided by the clip
                            // frame rate, so at 30 fps frames 6 to 12 give 0.2 s to 0.4 s. Inside
                            // the half-open window [begin, end) only the allowed colliders are on;
                            // outside it, or with no left frames, all are off.
                            if (0 < sidata.HitFrameLeftBegin || 0 < sidata.HitFrameLeftEnd)
                            {
                                float HitFrameLeftBegin = sidata.HitFrameLeftBegin / fFrameRate;
                                float HitFrameLeftEnd = sidata.HitFrameLeftEnd / fFrameRate;

                                // Collider On/Off => AllowCollNumber에 지정된 번호의 Collider만 On, 나머지 Collider OFF
                                if (HitFrameLeftBegin <= enemyActor.MineProperty.Anim[sidata.AnimClip.name].time && HitFrameLeftEnd > enemyActor.MineProperty.Anim[sidata.AnimClip.name].time)
                                {
                                    // AllowCollNumber holds 1-based collider numbers, hence the
                                    // loop + 1 match. With {1, 3} and four colliders, colliders 0
                                    // and 2 are enabled and 1 and 3 disabled.
                                    for (int loop = 0; enemyActor.MineProperty.colliders.Length > loop; ++loop)
                                    {
                                        bool isActive = false;
                                        int[] nCellTable = sidata.AllowCollNumber;

                                        for (int i = 0; nCellTable.Length > i; ++i)
                                        {
                                            if ((nCellTable[i]) == (loop + 1))
                                            {
                                                isActive = true;
                                                break;
                                            }
                                        }

                                        enemyActor.MineProperty.colliders[loop].enabled = isActive;
                                    }
                                }
                                else
                                {
                                    if (null != enemyActor && null != enemyActor.MineProperty && null != enemyActor.MineProperty.colliders)
                                    {
                                        foreach (SphereCollider collOne in enemyActor.MineProperty.colliders)
                                        {
                                            collOne.enabled = false;
                                        }
                                    }
                                }
                            }
                            else if (null != enemyActor && null != enemyActor.MineProperty && null != enemyActor.MineProperty.colliders)
                            {
                                foreach (SphereCollider collOne in enemyActor.MineProperty.colliders)
                                {
                                    collOne.enabled = false;
                                }
                            }
                        }

                        // This block runs after the Normal-type block, for every ATKType, and
                        // writes every collider's enabled flag in each branch, except that a
                        // Normal-type skill without right hit frames keeps the Normal-type result.
                        if (0 < sidata.HitFrameRightBegin || 0 < sidata.HitFrameRightEnd)
                        {
                            // The right window uses the same half-open frame-to-seconds test and
                            // the same AllowCollNumber list as the left one.
                            float HitFrameRightBegin = sidata.HitFrameRightBegin / fFrameRate;
                            float HitFrameRightEnd = sidata.HitFrameRightEnd / fFrameRate;

                            // Collider On/Off => AllowCollNumber에 지정된 번호의 Collider만 On, 나머지 Collider OFF
                            if (HitFrameRightBegin <= enemyActor.MineProperty.Anim[sidata.AnimClip.name].time && HitFrameRightEnd > enemyActor.MineProperty.Anim[sidata.AnimClip.name].time)
                            {
                                if (null != enemyActor && null != enemyActor.MineProperty && null != enemyActor.MineProperty.colliders)
                                {
                                    for (int loop = 0; enemyActor.MineProperty.colliders.Length > loop; ++loop)
                                    {
                                        bool isActive = false;
                                        int[] nCellTable = sidata.AllowCollNumber;

                                        for (int i = 0; nCellTable.Length > i; ++i)
                                        {
                                            if ((nCellTable[i]) == (loop + 1))
                                            {
                                                isActive = true;
                                                break;
                                            }
                                        }

                                        enemyActor.MineProperty.colliders[loop].enabled = isActive;
                                    }

                                }
                            }
                            else
                            {
                                if (null != enemyActor && null != enemyActor.MineProperty && null != enemyActor.MineProperty.colliders)
                                {
                                    foreach (SphereCollider collOne in enemyActor.MineProperty.colliders)
                                    {
                                        collOne.enabled = false;
                                    }
                                }
                            }
                        }
                        else if ((EAttackType)EATKType.Normal != sidata.ATKType && null != enemyActor && null != enemyActor.MineProperty && null != enemyActor.MineProperty.colliders)
                        {
                            foreach (SphereCollider collOne in enemyActor.MineProperty.colliders)
                            {
                                collOne.enabled = false;
                            }
                        }


                        // Yielding 0 waits one frame, so every step above repeats once per
                        // rendered frame.
                        yield return 0;
                    }
                }
    }


    private IEnumerator TauntSkillCor()
    {
        // When bossApeearexist is false the taunt is skipped: BossAppearDepth is set to 1 and the
        // enemy returns to Idle.
        if (!bossApeearexist)
        {
            DummyDataManager.Instance.BossAppearDepth = 1;
            ChangeState(FSMState.Idle);
            yield break;
        }

        EnemySkillInfoSData sidata = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];
        // The effect data read here starts the delayed skill effect before the first animation
        // change, stored in PlayDelayedSkillEffCorPtr as in Attacking.
        EnemySkillEffectData sedata = enemyActor.MineProperty.SkillEffectSet.SkillEffectDatas[enemyActor.MineProperty.CurSkillID];

        //스킬연출 이펙트인 경우 이펙트 설정
        PlayDelayedSkillEffCorPtr = StartCoroutine(PlayDelayedSkillEff(sedata));

        // True only on the first pass, so ChangeAttackAnim runs once per taunt.
        bool attackStarted = true;

        while (true)
        {
            if (attackStarted)
            {
                ChangeAttackAnim();
                attackStarted = false;
            }

            // Ends after the clip length has passed since SkillStartTime, clearing the decision
            // index and setting BossAppearDepth to 1 when the manager instance exists, then goes
            // Idle.
            if (Time.time - enemyActor.MineProperty.SkillStartTime > sidata.AnimClip.length)
            {
                skillDecisionIdx = -1;
                if (DummyDataManager.Instance != null)
                {
                    DummyDataManager.Instance.BossAppearDepth = 1;
                }
                ChangeState(FSMState.Idle);
                yield break;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Keeps the chase animation and its synced effects running, picks the player or the alliance
    /// target, and backs away when too close. Otherwise it hands off to an attack state, gives up
    /// into Idle, or walks toward the target on the NavMesh.
    /// </summary>
    private IEnumerator TauntChase()
    {
        if (playerActor.IsDead || true == InGameInitializer.Instance.PlayerActorInst.IsCinematic)
        {
            ChangeState(FSMState.Idle);
            yield break;
        }

        // Animation set 3 supplies the chase clip and the two effect fire times.
        EnemyBasicAnimationSetData animSetData = enemyActor.MineProperty.AnimSet.AnimSetData[3];

        // Multiplying by 0.0333333333 is dividing by 30, the same factor used for NextStartFrame
        // in Attacking; a begin frame of 15 fires at 0.5 s. beginFrame needs at least two entries.
        float[] FireTime = new float[2] {
                animSetData.beginFrame[0]*0.0333333333f ,
                animSetData.beginFrame[1]*0.0333333333f 
            };

        AnimationState animState = anim[enemyActor.MineProperty.AnimSet.AnimSetData[3].animation[chaseAnimationIdx].name];

        // r scales the back-off direction; at 1 the enemy retreats straight away from the target.
        float r = 1.0f; //calc좌우

        while (true)
        {
            //아니메이션 끊기지 않게 하기------------------
            if (!anim.IsPlaying(enemyActor.MineProperty.AnimSet.AnimSetData[3].animation[chaseAnimationIdx].name))
            {
                // Restarted only when the chase clip has stopped, so a playing clip is not cut and
                // restarted every frame.
                anim.CrossFade(enemyActor.MineProperty.AnimSet.AnimSetData[3].animation[chaseAnimationIdx].name);
            }

            //움직일 경우 진동
            for (int i = 0; i < enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length; i++)
            {
                // MoveVibration is called once for each skill entry whose condition is Move, so
                // two such entries vibrate twice per frame.
                if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[i].Conditions == ECondition.Move)
                {
                    MoveVibration();
                }
            }

            // Fires the chase effects in sync with the animation, carrying elapsed time and fired
            // flags in fields across frames.
            enemyActor.FireEffSyncAnim(ref animSetData, ref animState, ref chaseEffElapsed, ref chaseEffFired, ref FireTime);

            if (playerActor.IsDead || true == InGameInitializer.Instance.PlayerActorInst.IsCinematic)
            {

                ChangeState(FSMState.Idle);
                yield break;
            }

            float playerActorDist = GetPlayerDist();
            bool targetIsAlliance = false;

            // With player search priority, the player is the target unless beyond
            // PlayerSeachRange, in which case the alliance distance and target are used. Without
            // it, the nearer of the two is used, and equal distances pick the alliance.
            if (aiSet.isSearchPriorityPlayer)
            {
                //기준을 프라이어리티 플레이어로 거리 계산
                if (enemyActor.MineProperty.AISet.PlayerSeachRange < GetPlayerDist())
                {
                    //플레이어 까지의 거리보다 멀면
                    playerActorDist = GetAllianceDist();
                    targetIsAlliance = true;
                }
                else
                {
                    //앞에 플레이어 체이싱
                    playerActorDist = GetPlayerDist();
                }
            }
            else
            {
                //기준을 아리아로 계산
                if (GetAllianceDist() > GetPlayerDist())
                {
                    playerActorDist = GetPlayerDist();
                }
                else
                {
                    playerActorDist = GetAllianceDist();
                    targetIsAlliance = true;
                }
            }

            // When the target is too close, the enemy steps back so its distance becomes
            // AttackRangeMin plus 0.1. With AttackRangeMin 3 and the player at 2, it heads 1.1
            // units further away along the flat line from target to itself.
            // isFightPriorirtyPlayer, not the search flag, chooses whom to retreat from, falling
            // back to the player when currentTargetActor is null.
            if (enemyActor.MineProperty.AISet.AttackRangeMin > playerActorDist)
            {
                Vector3 pl;
                Vector3 targetPos;

                if(aiSet.isFightPriorirtyPlayer)
                {  
                    pl = (enemyActor.transform.position - playerActor.transform.position).normalized;
                    pl.y = 0.0f;
                    targetPos = playerActor.transform.position;
                    playerActorDist = enemyActor.MineProperty.AISet.AttackRangeMin - GetPlayerDist() + 0.1f;
                }
                else
                {
                    if(null != currentTargetActor)
                    {
                        pl = (enemyActor.transform.position - currentTargetActor.transform.position).normalized;
                        pl.y = 0.0f;
                        targetPos = currentTargetActor.transform.position;
                        playerActorDist = enemyActor.MineProperty.AISet.AttackRangeMin - GetAllianceDist() + 0.1f;
                    }
                    else
                    {
                        pl = (enemyActor.transform.position - playerActor.transform.position).normalized;
                        pl.y = 0.0f;
                        targetPos = playerActor.transform.position;
                        playerActorDist = enemyActor.MineProperty.AISet.AttackRangeMin - GetPlayerDist() + 0.1f;
                    }            
                }

                 Vector3 direction = pl * r;
                 direction.y = 0.0f;

                 Vector3 newTargetPos = direction * playerActorDist + enemyActor.transform.position;

				//navMesh
				{
					NavMeshHit hit;

					// The retreat point is snapped to the nearest NavMesh position within 0.1
					// units over all areas (mask -1).
					NavMesh.SamplePosition(newTargetPos, out hit, 0.1f, -1);

					targetPos = hit.position;

					// A new destination is set only when no path is pending and the sampled x is
					// not infinite; otherwise the previous destination stays.
					if( false == navMeshAgent.pathPending && targetPos.x != Mathf.Infinity)
					{
       
                        navMeshAgent.destination = targetPos;
					}
				}

				// Waits a frame and keeps chasing, so backing off never leads to an attack in the
				// same frame.
				yield return 0;
			}
            else
            {
                // Fallback reach used when no skill is chosen this frame.
                float skillRangeMin = 0.2f;  //보스몹이므로 skimAi의 Ai를 무조건 apply 함

                // GenericProbRealtime writes its pick to skillDecisionIdx from skillProbs,
                // skillDepth and dgCondArr; on success that skill's SkillRangeMax becomes the
                // reach to test.
                if (EXPHelper.GenericProbRealtime(
                   skillProbs, skillDepth, dgCondArr,
                   out skillDecisionIdx)
               )
                {
                    skillRangeMin = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].SkillRangeMax;

                    if (skillRangeMin >= playerActorDist)
                    {
                        // attackRateAccTime, reset when Attacking starts, has to reach AttackDelay
                        // before another attack; until then the enemy waits in AttackIdle.
                        if (enemyActor.MineProperty.AISet.AttackDelay <= attackRateAccTime)
                        {
                            ChangeState(FSMState.Attacking);
                        }
                        else
                        {
                            ChangeState(FSMState.AttackIdle);
                        }
                        yield break;
                    }

                    //avoid
                    skillDecisionIdx = -1;
                }

                //target으로 부터의 거리가 추적대상mising 보다 먼경우 idle로 이동한다...
                if (playerActorDist > enemyActor.MineProperty.AISet.PlayerMissingRange)
                {
                    // Beyond PlayerMissingRange the target is lost: foundPlayer is cleared and the
                    // enemy goes Idle.
                    foundPlayer = false;
                    ChangeState(FSMState.Idle);
                    yield break;
                }
                //skill쓰는 거리
                else if (playerActorDist < skillRangeMin)
                {
                    // The target is within the fallback reach but no attack was started above, so
                    // the enemy waits in AttackIdle.
                    ChangeState(FSMState.AttackIdle);
                    yield break;
                }
                else
                {
                    if (targetIsAlliance)
                    {
                        // The destination stops short of the target by both capsule radii plus
                        // 0.5; with radii 0.5 and 0.4 the enemy halts 1.4 units from the target's
                        // centre. It is only updated when no path is pending.
                        if( !navMeshAgent.pathPending)
                        {
                        Vector3 myPos = this.gameObject.transform.position;
                        Vector3 tgPos = currentTargetActor.transform.position;
                        Vector3 dlFab = tgPos - myPos;
                        dlFab.Normalize();
                        float my_collider_radius = m_fMyCapsuleRadius;
                        float tg_collider_radius = m_fTargetActorCapusleRadius;
                        dlFab *= (my_collider_radius + tg_collider_radius + 0.5f);
                        navMeshAgent.destination = tgPos - dlFab;
                        }

                        Vector3 targetDir = (currentTargetActor.transform.position - enemyActor.transform.position);
                        targetDir.Normalize();

                        targetDir.y = 0;


                        Quaternion targetRot = Quaternion.LookRotation(targetDir.normalized, Vector3.up);
                        // Slerp by deltaTime * 0.1 turns only a small fraction of the way per
                        // frame, about 0.17% at 60 fps, so facing changes slowly while the
                        // NavMeshAgent moves.
                        enemyActor.transform.rotation = Quaternion.Slerp(enemyActor.transform.rotation, targetRot, Time.deltaTime * 0.1f);
                    }
                    else
                    {
                        if(!navMeshAgent.pathPending)
                        {
                        Vector3 myPos = this.gameObject.transform.position;
                        Vector3 tgPos = playerActor.transform.position;
                        Vector3 dlFab = tgPos - myPos;
                        dlFab.Normalize();
                        float my_collider_radius = m_fMyCapsuleRadius;
                        float tg_collider_radius = m_fPlayerActorCapsuleRadius;
                        dlFab *= (my_collider_radius + tg_collider_radius + 0.5f);
                        navMeshAgent.destination = tgPos - dlFab;
                        }

                        Vector3 targetDir = (playerActor.transform.position - enemyActor.transform.position);
                        targetDir.Normalize();

                        Quaternion targetRot = Quaternion.LookRotation(targetDir.normalized, Vector3.up);
                        enemyActor.transform.rotation = Quaternion.Slerp(enemyActor.transform.rotation, targetRot, Time.deltaTime * 0.1f);
                    }

                // Waits a frame before range and target are evaluated again.
                yield return 0;
                }
            }
        }
    }

    private IEnumerator FearWandering()
    {
        // m_nCloudControlType selects the behaviour: 1 holds the idle clip in place, 2 walks in
        // random flat directions, and any other value does nothing. Animation set 2 supplies the
        // wander clip and effect fire times, using the same divide-by-30 factor as TauntChase.
        EnemyBasicAnimationSetData animSetData = enemyActor.MineProperty.AnimSet.AnimSetData[2];

        float[] FireTime = new float[2] {
               animSetData.beginFrame[0]*0.0333333333f ,
               animSetData.beginFrame[1]*0.0333333333f 
                  };

        AnimationState newState = anim[enemyActor.MineProperty.AnimSet.AnimSetData[2].animation[wanderAnimationIdx].name];
        // Starting at minus one frame's delta makes the first increment bring the timer to about
        // 0.
        wanderingAccTime = -Time.deltaTime;

        while (true)
        {
            int cm = m_nCloudControlType;
            switch (cm)
            {
                case 1:
                    // Type 1 plays animation set 0's idle clip and does not move.
                    if (!anim.IsPlaying(enemyActor.MineProperty.AnimSet.AnimSetData[0].animation[idleAnimationIdx].name))
                    {
                        anim.CrossFade(enemyActor.MineProperty.AnimSet.AnimSetData[0].animation[idleAnimationIdx].name);
                    }
                    break;

                case 2:
                    {
                        //아니메이션 끊기지 않게 하기------------
                        if (!anim.IsPlaying(newState.name))
                        {
                            anim.CrossFade(newState.name);
                        }

                        wanderingAccTime += Time.deltaTime;

                        //움직일 경우 진동
                        int index;
                        for (index = 0; index < enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length; index++)
                        {
                            if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].Conditions == ECondition.Move)
                            {
                                MoveVibration();
                            }
                        }


                        // When the timer reaches randDuration, a new random horizontal direction
                        // and a new duration from GetFearChangeDirectionTime are chosen, and the
                        // timer restarts.
                        if (wanderingAccTime >= randDuration)
                        {
                            wanderingFoward = UnityEngine.Random.insideUnitSphere;
                            wanderingFoward.y = 0.0f;
                            wanderingFoward.Normalize();
                            wanderingPrevPos = Vector3.zero;

                            randDuration = GetFearChangeDirectionTime();
                            wanderingAccTime = -Time.deltaTime;
                        }


                        // Speed is SpeedWalk units per second; Move shifts the agent directly
                        // without pathfinding.
                        Vector3 nextMoveVelocity = wanderingFoward * aiSet.SpeedWalk * Time.deltaTime;

                        navMeshAgent.Move(nextMoveVelocity);

                        NavMeshHit navHits;
                        // A zero sample radius succeeds only when nextPosition lies on the
                        // NavMesh. Otherwise a new direction and duration are picked for the
                        // following frames, though this frame's move has already been made.
                        if (false == NavMesh.SamplePosition(navMeshAgent.nextPosition, out navHits, 0.0f, NavMesh.AllAreas))
                        {
                            wanderingFoward = UnityEngine.Random.insideUnitSphere;
                            wanderingFoward.y = 0.0f;
                            wanderingFoward.Normalize();
                            wanderingPrevPos = Vector3.zero;

                            randDuration = GetFearChangeDirectionTime();
                            wanderingAccTime = -Time.deltaTime;
                        }

                        // Facing follows the wander direction, which may have changed this frame.
                        enemyActor.transform.forward = wanderingFoward;
                        // wanderingPrevPos takes the sampled hit position, replacing the zero set
                        // by a direction change.
                        wanderingPrevPos = navHits.position;


                        // Fires the wander effects in sync with the clip, keeping elapsed time and
                        // fired flags in fields.
                        enemyActor.FireEffSyncAnim(ref animSetData, ref newState, ref wanderEffElapsed, ref wanderEffFired, ref FireTime);
                        //------------
                    }
                    break;

                default:
                    break;
            }

            // The exit check runs after the frame's movement, so the frame in which the condition
            // ends still moves. Leaving switches to Chasing and resets the cloud control to None
            // with 0.5.
            if (false == IsCCAfterConditionState())
            {
                ChangeState(FSMState.Chasing);
                SetCloudControl(Skin_CloudType.None, 0.5f);
                yield break;
            }

            yield return 0;
        }
    }

}
