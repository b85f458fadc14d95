/*
 * Drives a general enemy's reactions to being hit, its calls for help to group members, a simple
 * knockback integrator and several of its FSM states. States come in Begin/Proc/End sets entered
 * through ChangeState: Chasing hands off to Attacking once in range, AttackingBegin picks a skill
 * and AttackingProc returns to Chasing when that skill's clip stops. The hit handlers
 * (OnCondition*) route into the Condition state unless counterAttackedCondition is latched.
 * Knockback works on the shared rigid* fields, which Update and RevisionYProc integrate each frame
 * while rigidAwake is set. Each Event* method records what it changes so its matching Check*
 * method can undo it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class EnemyAIFSMGeneral : EnemyAIFSM
{
    #region Private Method

    /// <summary>
    /// Picks a random number of same-group members and triggers their special skill. The count
    /// comes from EnemyCountMin..EnemyCountMax, and each member called is removed from enemylist so
    /// it can't be picked twice.
    /// </summary>
    private void DamageCountGroupEnemyCall()
    {
        // enemylist is a reused field, so it is cleared first; the early return below still leaves
        // it empty when this enemy is dead.
        enemylist.Clear();

        if (enemyActor.IsDead == true)
            return;

        EnemyActor[] enemys;
        enemys = EnemyManager.Instance.GetEnemys(enemyActor.GroupID);

        int Count = 0;

        for (int i = 0; i < enemys.Length; i++)
        {
            // Only active members that don't have IgnoreCallEnemy set are candidates. The caller
            // itself can be among them and is skipped in the loop below.
            if (enemys[i].gameObject.activeInHierarchy == true &&
                enemys[i].MineProperty.AISet.IgnoreCallEnemy == false)
                enemylist.Add(enemys[i]);
        }

        if (enemyActor.MineProperty.AISet.EnemyCountMin ==
            enemyActor.MineProperty.AISet.EnemyCountMax)
        {
            Count = enemyActor.MineProperty.AISet.EnemyCountMin;
        }
        else
        {
            // Random.Range on ints excludes the upper bound, hence the +1. For example, Min 1 and
            // Max 3 yields 1, 2 or 3.
            Count = UnityEngine.Random.Range(
            enemyActor.MineProperty.AISet.EnemyCountMin,
            enemyActor.MineProperty.AISet.EnemyCountMax + 1);
        }

    
        if (Count == 0)
            return;

        for (int i = 0; i < Count; i++)
        {
            // The index is drawn before the empty check. Random.Range(0, 0) returns 0, so no
            // element is read before the break.
            int index = UnityEngine.Random.Range(0, enemylist.Count);

            if (enemylist.Count == 0)
            {
                break;
            }
            // When only the caller remains there is no one left to call, so the loop stops instead
            // of spinning on self-picks.
            if (enemylist.Count == 1)
            {
                if (enemylist[enemylist.Count - 1] == enemyActor)
                {
                    break;
                }
            }
            // Drawing the caller skips it, but that still uses up one of the Count iterations.
            // With Count 2 and a self-pick, at most one member gets called.
            if(enemyActor == enemylist[index])
            {
                continue;
            }
            enemylist[index].GetComponent<EnemyAIFSMGeneral>().OnAttackSpecailSkill();
            enemylist.RemoveAt(index);
        }
    }

    /// <summary>
    /// Works like DamageCountGroupEnemyCall, with two differences: only members whose
    /// enemyZone.isEnemy is set qualify, and the count range comes from EnemyHpPercentMin and
    /// EnemyHpPercentMax.
    /// </summary>
    private void HpPercentGroupEnemyCall()
    {
        enemylist.Clear();

        if (enemyActor.IsDead == true)
            return;

        EnemyActor[] enemys;
        enemys = EnemyManager.Instance.GetEnemys(enemyActor.GroupID);

        for (int i = 0; i < enemys.Length; i++)
        {
            if (enemys[i].enemyZone.isEnemy == false)
                continue;

            if (enemys[i].gameObject.activeInHierarchy == true &&
                enemys[i].MineProperty.AISet.IgnoreCallEnemy == false)
                enemylist.Add(enemys[i]);
        }

        int Count = 0;
        if (enemyActor.MineProperty.AISet.EnemyHpPercentMin ==
            enemyActor.MineProperty.AISet.EnemyHpPercentMax)
        {
            Count = enemyActor.MineProperty.AISet.EnemyHpPercentMin;
        }
        else
        {
            // The int upper bound is exclusive, so the +1 makes EnemyHpPercentMax itself
            // reachable.
            Count = UnityEngine.Random.Range(
            enemyActor.MineProperty.AISet.EnemyHpPercentMin,
            enemyActor.MineProperty.AISet.EnemyHpPercentMax + 1);
        }

        if (Count == 0)
            return;

        for (int i = 0; i < Count; i++)
        {
            int index = UnityEngine.Random.Range(0, enemylist.Count);

            if (enemylist.Count == 0)
            {
                break;
            }
            if (enemylist.Count == 1)
            {
                if (enemylist[0] == enemyActor)
                {
                    break;
                }
            }
            if (enemyActor == enemylist[index])
            {
                continue;
            }
            enemylist[index].GetComponent<EnemyAIFSMGeneral>().OnAttackSpecailSkill();
            enemylist.RemoveAt(index);
        }
    }

    /// <summary>
    /// Per-frame driver. Until isStartAI is set it only kicks the FSM into Idle once loading
    /// finishes. After that it pauses during player cinematics and on death, advances the attack
    /// cooldown and integrates knockback.
    /// </summary>
    void Update()
    {
        if (isStartAI == false)
        {
            if (loadAIComplete == true)
            {
                if (enemyActor.IsDead == true)
                    return;

                // This runs on every frame that isStartAI is still false and loading is done.
                ChangeState(FSMState.Idle);
            }

            return;
        }

        if (null != InGameInitializer.Instance.PlayerActorInst)
        {
            if (InGameInitializer.Instance.PlayerActorInst.IsCinematic == true)
                return;
        }

        if (enemyActor.IsDead == true)
            return;

        // AttackIdleProc compares this against AISet.AttackRate, so the cooldown does not advance
        // during cinematics or after death.
        attackRateAccTime += Time.deltaTime;

        if (rigidAwake == false)
            return;

        // 검산
        if (0.01f > rigidVelocity.magnitude && rigidYOffset == 0)
            rigidVelocity = Vector3.zero;
        // The gravity vector is zeroed each frame, so the next line adds nothing from gravity.
        // Only rigidForce adds velocity here.
        rigidGravityForce.x = 0;
        rigidGravityForce.y = 0;
        rigidGravityForce.z = 0;
        rigidForce += rigidGravityForce * rigidMass;
        rigidVelocity += (rigidForce / rigidMass) * Time.deltaTime;
        // The damping factor shrinks on every frame it runs. For example, 0.7 at 30 fps becomes
        // 0.7 × 0.7^(1/30) ≈ 0.692, so each later frame brakes harder.
        rigidDamping *= Mathf.Pow(rigidDamping, Time.deltaTime);
        rigidVelocity *= rigidDamping;

        NavMeshHit navInfo;
        // Vertical motion is tracked separately in rigidYOffset because NavMeshAgent.Move is given
        // only the horizontal part. storeY carries the vertical speed over to the next frame.
        float storeY = rigidVelocity.y;
        rigidYOffset += rigidVelocity.y;
        // rigidYOffset never goes below the ground level of 0. Landing also kills the vertical
        // speed.
        if (0f > rigidYOffset)
        {
            rigidYOffset = 0;
            storeY = 0;
        }
        rigidVelocity.y = 0;
        if (navMeshAgent != null)
        {
            // The velocity vector is passed straight in as this frame's displacement, with no
            // deltaTime scaling.
            navMeshAgent.Move(rigidVelocity);
            if (navMeshAgent.SamplePathPosition(-1, 0, out navInfo))
            {
                // If the navmesh under the path is higher than the current lift, the body counts
                // as grounded, so the lift and vertical speed are cleared.
                if (navInfo.position.y > rigidYOffset)
                {
                    rigidYOffset = 0;
                    storeY = 0;
                }
            }
        }
        rigidVelocity.y = storeY;
        rigidForce = Vector3.zero;

        // The simulation sleeps once velocity is exactly zero. That requires the small-speed snap
        // near the top of this block, which only fires while rigidYOffset is 0.
        if (Vector3.zero == rigidVelocity)
            rigidAwake = false;
    }

    /// <summary>
    /// The same integration as the body of Update, run as a coroutine. It never stops by itself,
    /// and it does not check rigidAwake or death.
    /// </summary>
    IEnumerator RevisionYProc()
    {
        while (true)
        {
            // 검산
            if (0.01f > rigidVelocity.magnitude && rigidYOffset == 0)
                rigidVelocity = Vector3.zero;
            //시간 경과에 따른 중력 가속도 추가
            rigidGravityForce.x = 0;
            rigidGravityForce.y = 0;
            rigidGravityForce.z = 0;
            rigidForce += rigidGravityForce * rigidMass;
            rigidVelocity += (rigidForce / rigidMass) * Time.deltaTime;
            //최대 가속도 지연 연산 추가
            rigidDamping *= Mathf.Pow(rigidDamping, Time.deltaTime);
            rigidVelocity *= rigidDamping;

            NavMeshHit navInfo;
            float storeY = rigidVelocity.y;
            rigidYOffset += rigidVelocity.y;
            if (0f > rigidYOffset)
            {
                rigidYOffset = 0;
                storeY = 0;
            }
            rigidVelocity.y = 0;
            if (navMeshAgent != null)
            {
                navMeshAgent.Move(rigidVelocity);
                if (navMeshAgent.SamplePathPosition(-1, 0, out navInfo))
                {
                    if (navInfo.position.y > rigidYOffset)
                    {
                        rigidYOffset = 0;
                        storeY = 0;
                    }
                }
            }
            rigidVelocity.y = storeY;
            rigidForce = Vector3.zero;

            if (Vector3.zero == rigidVelocity)
                rigidAwake = false;

            yield return null;
        }
    }

    /// <summary>
    /// Knockback timing for a hit. Frame counts are converted to seconds at a fixed 30 fps:
    /// freeFrame 6 and endFrame 15 give a 0.2 s wait, then 0.3 s awake, and then the body is put to
    /// sleep again.
    /// </summary>
    IEnumerator ConditionForce(Vector3 force, float beginFrame, float freeFrame, float endFrame)
    {
        float freeTime = freeFrame / 30;
        float endTime = endFrame / 30;

        yield return new WaitForSeconds(freeTime);

        // Waking resets velocity to zero and sets damping to 0.7. Of the force argument only its y
        // component is read, to decide whether to drop the lift.
        rigidAwake = true;
        rigidVelocity = Vector3.zero;
        rigidDamping = 0.7f;

        if (force.y == 0)
            rigidYOffset = 0f;

        // If endFrame is not after freeFrame, the wait is zero or negative, and the wake and sleep
        // happen back to back.
        yield return new WaitForSeconds(endTime - freeTime);

        rigidAwake = false;
        rigidVelocity = Vector3.zero;
    }

    /// <summary>
    /// IsDead is set before the state change so that Update and the group-call methods stop at
    /// their death checks from this point on.
    /// </summary>
    public override void DieImmediatly()
    {
        enemyActor.IsDead = true;
        ChangeState(FSMState.Deathing);
    }

    /// <summary>
    /// Returns which side targetDir lies on relative to fwd around the up axis. For example, fwd
    /// (0,0,1), target (1,0,0) and up (0,1,0) give a cross product of (0,1,0), a dot of 1, and so a
    /// result of 1. Parallel vectors return 0.
    /// </summary>
    public int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0f)
            return 1;
        if (dir < 0f)
            return -1;

        return 0;
    }

    public override void OnAttributeSkill(PlayerSkillInfoSData skillData)
    {
    }

    public override void OnAttributeCombo(PlayerComboInfoData comboData)
    {
    }

    /// <summary>
    /// playerActor is the target that every state here checks and chases, so swapping it redirects
    /// the running FSM.
    /// </summary>
    public void ChangeTargetActor(PlayerActor _TargetActor)
    {
        playerActor = _TargetActor;
    }

    public PlayerActor GetTargetActor()
    {
        return playerActor;
    }

    /// <summary>
    /// Applies a player skill hit. A crowd-control roll comes first, then the attack info is
    /// stored, then the enemy enters the Condition state.
    /// </summary>
    public override void OnConditionSkill(PlayerSkillInfoSData skillData)
    {
        // A running enemy skill flagged IgnoreSkillCondition makes the enemy ignore player skills
        // entirely: no CC, no attack info, no state change.
        if (enemyActor.MineProperty.CurSkillID != -1 &&
            enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID].IgnoreSkillCondition == true)
            return;

        // CCProbability is on a 0–10000 scale, so 2500 means a 25% chance. CCDuration is in
        // milliseconds, so 1500 becomes 1.5 s.
        int rand = UnityEngine.Random.Range(0, 10000);
        if (rand < skillData.CCProbability)
        {
            float duration = skillData.CCDuration / 1000f;

            switch (skillData.Conditions)
            {
                case ECondition.Stun:
                    // Stun maps to control type 1 and Fear to 2. Any other condition rolls but
                    // applies no CC.
                    SetCloudControl(1, duration);
                    break;
                case ECondition.Fear:
                    SetCloudControl(2, duration);
                    break;
            }
        }

        SetAttackInfo(skillData);

        // counterAttackedCondition latches once a counter-attacked enemy enters Condition. While
        // it is set, later hits still store attack info but no longer restart the Condition state.
        if (counterAttackedCondition == false)
        {
            if (enemyActor.IsCounterAttacked == true)
                counterAttackedCondition = true;

            ChangeState(FSMState.Condition);
        }
    }

    /// <summary>
    /// Applies a player combo hit. Only non-critical hits can be shrugged off, and only while the
    /// current skill's clip is playing, the skill has IgnoreCondition set and the roll succeeds.
    /// </summary>
    public override void OnConditionCombo(PlayerComboInfoData comboData, bool isCritical)
    {
        if (isCritical == false && enemyActor.MineProperty.CurSkillID != -1)
        {
            EnemySkillInfoSData skill = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];

            if (anim.IsPlaying(skill.AnimClip.name) == true && skill.IgnoreCondition == true)
            {
                // Random.Range with floats includes both ends, so an IgnoreConditionRate of 1
                // always ignores the hit.
                if (UnityEngine.Random.Range(0f, 1f) <= skill.IgnoreConditionRate)
                    return;
            }
        }

        SetAttackInfo(comboData);

        if (counterAttackedCondition == false)
            ChangeState(FSMState.Condition);
    }

    //대시시 호출
    public override void OnConditionDash(PlayerDashInfoData dashData, bool isCritical)
    {
        if (isCritical == false && enemyActor.MineProperty.CurSkillID != -1)
        {
            EnemySkillInfoSData skill = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];

            if (anim.IsPlaying(skill.AnimClip.name) == true && skill.IgnoreCondition == true)
            {
                if (UnityEngine.Random.Range(0f, 1f) <= skill.IgnoreConditionRate)
                    return;
            }
        }

        // A dash stores its data in playerDashInfo instead of going through SetAttackInfo, but
        // enters Condition the same way.
        playerDashInfo = dashData;

        if (counterAttackedCondition == false)
            ChangeState(FSMState.Condition);
    }

    /// <summary>
    /// Enemy-on-enemy hits have no critical bypass. Any running skill with IgnoreCondition can
    /// dodge them by the same roll.
    /// </summary>
    public override void OnEnemyCondition(EnemySkillInfoSData skillData)
    {
        if (enemyActor.MineProperty.CurSkillID != -1)
        {
            EnemySkillInfoSData skill = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];

            if (anim.IsPlaying(skill.AnimClip.name) == true && skill.IgnoreCondition == true)
            {
                if (UnityEngine.Random.Range(0f, 1f) <= skill.IgnoreConditionRate)
                    return;
            }
        }

        SetAttackInfo(skillData);

        if (counterAttackedCondition == false)
            ChangeState(FSMState.Condition);
    }

    /// <summary>
    /// Sets up a knockback away from the player. The horizontal direction is flattened and scaled
    /// by ConditionForce.z, then ConditionForce.y is added as lift. For example, with the enemy at
    /// (3,0,4) from the player, z 5 and y 2, the result is (3,2,4).
    /// </summary>
    private void SetConditionTest(PlayerComboInfoData comboData)
    {
        rigidAwake = true;
        rigidDamping = 0.9f;
        // playerActor must be set here, since its position defines the push direction.
        rigidRevision = (enemyActor.transform.position - playerActor.transform.position).normalized;
        rigidRevision.y = 0f;
        rigidRevision *= comboData.ConditionForce.z;
        rigidRevision += Vector3.up * comboData.ConditionForce.y;

        StartCoroutine(ConditionForce(rigidRevision, comboData.ConditionBeginFrame, comboData.ConditionFreeFrame, comboData.ConditionEndFrame));
        StartCoroutine(StaticHolders.StringLookup.GetString2(121827));
        StartCoroutine(StaticHolders.StringLookup.GetString2(122418));
    }

    /// <summary>
    /// Clears the vertical lift after one second, whatever the body is doing by then.
    /// </summary>
    IEnumerator CoRevisionStop()
    {
        yield return new WaitForSeconds(1f);

        rigidYOffset = 0.0f;
    }

    /// <summary>
    /// Runs the current attack's hit windows from the playing clip's time. It toggles the four hit
    /// colliders, then shakes the camera and applies a step push for the active one.
    /// </summary>
    public void MoveVibration()
    {
        // CurSkillID must be a valid index here. Its clip's frameRate converts every frame number
        // below to seconds.
        EnemySkillInfoSData skill = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];
        float FrameRate = skill.AnimClip.frameRate;
        float skTime;

        //ShakeCamera
        bool shakeness = false;
        float checkAnimTime = 0f;
        float checkAnimLength = 0f;
        int index = 0;

        // The position is read from whichever of the attacking or chasing clips is playing. If
        // neither is, time and length stay 0, the float remainder is NaN, every window test fails
        // and all four colliders are switched off.
        if (anim.IsPlaying(enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.ATTACKING].animation[0].name) == true)
        {
            checkAnimTime = anim[enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.ATTACKING].animation[0].name].time;
            checkAnimLength = anim[enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.ATTACKING].animation[0].name].length;
        }
        else if (anim.IsPlaying(enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.CHASING].animation[0].name) == true)
        {
            checkAnimTime = anim[enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.CHASING].animation[0].name].time;
            checkAnimLength = anim[enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.CHASING].animation[0].name].length;
        }
        // The modulo keeps the time within one loop of a looping clip. For example, 2.5 s into a 1
        // s clip gives 0.5.
        skTime = checkAnimTime % checkAnimLength;

        // Each of skill entries 0–3 owns a window from HitFrameLeftBegin to HitFrameLeftEnd in
        // frames. At 30 fps, frames 6–12 span 0.2–0.4 s, and the matching collider is enabled only
        // inside that span.
        if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[0].HitFrameLeftBegin / FrameRate <= skTime
        && enemyActor.MineProperty.SkillInfoSet.SkillInfoData[0].HitFrameLeftEnd / FrameRate >= skTime)
        {
            enemyActor.MineProperty.colliders[0].enabled = true;
            index = 0;
            shakeness = false;
        }
        else
        {
            enemyActor.MineProperty.colliders[0].enabled = false;
        }

        if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[1].HitFrameLeftBegin / FrameRate <= skTime
        && enemyActor.MineProperty.SkillInfoSet.SkillInfoData[1].HitFrameLeftEnd / FrameRate >= skTime)
        {
            enemyActor.MineProperty.colliders[1].enabled = true;
            index = 1;
            shakeness = false;
        }
        else
        {
            enemyActor.MineProperty.colliders[1].enabled = false;
        }

        // When windows overlap, the last match wins, because index is overwritten in order 0 to 3.
        if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[2].HitFrameLeftBegin / FrameRate <= skTime
       && enemyActor.MineProperty.SkillInfoSet.SkillInfoData[2].HitFrameLeftEnd / FrameRate >= skTime)
        {
            enemyActor.MineProperty.colliders[2].enabled = true;
            index = 2;
            shakeness = false;
        }
        else
        {
            enemyActor.MineProperty.colliders[2].enabled = false;
        }

        if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[3].HitFrameLeftBegin / FrameRate <= skTime
        && enemyActor.MineProperty.SkillInfoSet.SkillInfoData[3].HitFrameLeftEnd / FrameRate >= skTime)
        {
            enemyActor.MineProperty.colliders[3].enabled = true;
            index = 3;
            shakeness = false;
        }
        else
        {
            enemyActor.MineProperty.colliders[3].enabled = false;
        }

        // index stays 0 when no window matched, so skill 0's shake frame still gates the shake.
        if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].ShakeCamFrameBegin / FrameRate <= skTime && shakeness == false)
        {
            // 카메라 셰이킹
            shakeness = true;
            float Dist = (enemyActor.MineProperty.colliders[index].transform.position - playerActor.transform.position).magnitude;
            if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].SkillRangeMax > Dist)
            {
                // Shake strength rises linearly as the player gets closer. For example, with range
                // 2–10, a distance of 4 and ShakeCamForce 1, the result is (10−4)/(10−2) × 1 =
                // 0.75.
                float zoomIn = (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].SkillRangeMax - Dist) /
                   (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].SkillRangeMax -
                   enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].SkillRangeMin) *
                   enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].ShakeCamForce;


                iTween.ShakeRotation(Camera.mainCamera.gameObject,
                                        Vector3.one * zoomIn,
                                        enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].ShakeCamTime);
            }
            // A step push is only started when it has some horizontal component. Its x, y and z
            // values are mapped onto the enemy's own right, up and forward axes.
            if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].StepForce.x != 0
            || enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].StepForce.z != 0)
            {
                Vector3 stepForce = Vector3.zero;
                stepForce += transform.forward * enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].StepForce.z;
                stepForce += transform.right * enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].StepForce.x;
                stepForce += transform.up * enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].StepForce.y;

                Coroutine Stepping = StartCoroutine(StepForce(stepForce,
                    enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].StepBeginFrame,
                    enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].StepFreeFrame,
                    enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].StepEndFrame));
            }
        }
    }

    /// <summary>
    /// Lets outside code push this enemy with an arbitrary world-space direction and the same frame
    /// timing as a skill step.
    /// </summary>
    public override void PushTest(Vector3 _vDirection, float fBeginFrame, float fFreeFrame, float EndFrame)
    {
        StartCoroutine(StepForce(_vDirection, fBeginFrame, fFreeFrame, EndFrame));
    }

    #region States
    /// <summary>
    /// Enters the around-move state at run speed with a random chase clip. The chase-effect timers
    /// are reset to MaxValue with their fired flags cleared, and any pending skill choice is
    /// cleared.
    /// </summary>
    void AroundMoveBegin()
    {
        navMeshAgent.speed = enemyActor.MineProperty.AISet.SpeedRun;
        navMeshAgent.Resume();

        ChangeAnimRandomArray(0f, enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.CHASING].animation, out chaseAnimationIdx, true);

        if (chaseEffElapsed == null)
            chaseEffElapsed = new float[2];
        for (int i = 0; i < 2; i++)
            chaseEffElapsed[i] = float.MaxValue;

        if (chaseEffFired == null)
            chaseEffFired = new bool[2];
        for (int i = 0; i < 2; i++)
            chaseEffFired[i] = false;

        skillDecisionIdx = -1;
    }

    /// <summary>
    /// While around-moving, this handles the group call logic for call-type groups and switches to
    /// Chasing once the player is close enough.
    /// </summary>
    IEnumerator AroundMoveProc()
    {
        while (true)
        {
            if (Terminated(playerActor, playerRigidbody, enemyActor, thisRigidbody) == true
             || (playerActor.IsInvincibility() == true &&
             enemyActor.MineProperty.AISet.AutoTakeAggroOnDmg == false))
            {
                ChangeState(FSMState.Idle);

                yield return 1;
                continue;
            }
            if (enemyActor.GroupType == EnemyActor.ENEMY_GROUP_TYPE.HPPERCENT_CALL_GROUP)
            {
                // 몇명의 몬스터를 부룰 것인지 결정
                if (enemyActor.IsCall == false)
                {
                    enemyActor.IsCall = true;
                    HpPercentGroupEnemyCall();
                }
                else
                {
                    // For the HP-percent group, a new call is armed only after HP has dropped to
                    // the threshold or below (setting CallTrigger) and then risen back above it.
                    // After that, the next pass calls again.
                    if (enemyActor.MineProperty.AISet.CallTriggerCheckHpPercent < enemyActor.HpPercent && enemyActor.CallTrigger == true)
                    {
                        enemyActor.IsCall = false;
                        enemyActor.CallTrigger = false;
                    }
                    else if(enemyActor.MineProperty.AISet.CallTriggerCheckHpPercent >= enemyActor.HpPercent)
                    {
                        enemyActor.CallTrigger = true;
                    }
                }
            }

            if (enemyActor.GroupType == EnemyActor.ENEMY_GROUP_TYPE.DAMAGECOUNT_CALL_GROUP)
            {
                // 몇명의 몬스터를 부룰 것인지 결정
                if (enemyActor.IsCall == false)
                {
                    enemyActor.IsCall = true;
                    DamageCountGroupEnemyCall();
                }
                else
                {
                    // For the damage-count group, reaching the configured hit count resets the
                    // counter and clears IsCall, so the next pass calls again.
                    if (enemyActor.MineProperty.AISet.DamageCountValue <= enemyActor.MineProperty.DamageCountValue)
                    {
                        enemyActor.IsCall = false;
                        enemyActor.MineProperty.DamageCountValue = 0;
                    }
                }
            }

            // chaseSqrDistance is compared with a squared distance, so it must hold the radius
            // squared. A 10 m radius needs a value of 100.
            if (enemyActor.MineProperty.AISet.ExitArea == true &&
                navMeshAgent != null &&
                    Vector3.SqrMagnitude(playerActor.transform.position - transform.position)
                    < enemyActor.MineProperty.AISet.chaseSqrDistance)
            {
                ChangeState(FSMState.Chasing);
            }

            yield return 1;
        }// while (true)
    }

    /// <summary>
    /// The attack-idle clips are switched to Loop in place on the stored clip objects, so the
    /// change persists for every later use of those clips.
    /// </summary>
    void AttackIdleBegin()
    {
        int index = -1;

        for (int i = 0; i < enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.ATTACKIDLE].animation.Length; ++i)
        {
            if(enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.ATTACKIDLE].animation[i].wrapMode == WrapMode.Once)
            {
                enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.ATTACKIDLE].animation[i].wrapMode = WrapMode.Loop;
            }
        }

        ChangeAnimRandomArray(0f, enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.ATTACKIDLE].animation, out index, true);
    }

    IEnumerator AttackIdleProc()
    {
        while (true)
        {
            // 공격이냐 이동이냐
            if (playerActor.IsVisibleByEnemy() == false ||
                playerActor.IsInvincibility() == true &&
                enemyActor.MineProperty.AISet.AutoTakeAggroOnDmg == false)
            {
                ChangeState(FSMState.Idle);
                yield return 1;
                continue;
            }

            // The attack range is padded by AvoidRange before chasing resumes. For example, 3 +
            // 1.5 means the player must get more than 4.5 away.
            if (GetPlayerDist() > enemyActor.MineProperty.AISet.AttackRange + enemyActor.MineProperty.AISet.AvoidRange)
            {
                ChangeState(FSMState.Chasing);
                yield return 1;
                continue;
            }

            // Attacking starts once the cooldown accumulated in Update reaches AttackRate.
            if (attackRateAccTime >= enemyActor.MineProperty.AISet.AttackRate &&
                playerActor.IsVisibleByEnemy() == true)
            {
                ChangeState(FSMState.Attacking);
            }

            yield return 1;
        }
    }

    void AttackIdleEnd()
    {
    }

    /// <summary>
    /// Chooses a skill, or reuses the one already chosen, sets it as current, and starts its
    /// coroutine, projectiles and cast effect.
    /// </summary>
    void AttackingBegin()
    {
        if (skillDecisionIdx == -1)
        {
            // A fresh probability roll happens only when no skill is pending. If nothing
            // qualifies, the enemy goes back to Chasing, which waits a frame before trying again.
            EXPHelper.GenericProbRealtime(skillProbs, skillDepth, dgCondArr, out skillDecisionIdx);
            if (skillDecisionIdx == -1)
            {
                ChangeState(FSMState.Chasing);
                return;
            }
        }
        else if(anim.IsPlaying(enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].AnimClip.name) == true)
        {
            // A reused skill whose clip is still playing is stopped first, so that the coroutine
            // below replays it from the start.
            anim.Stop(enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].AnimClip.name);
        }

        AttackIdleBegin();

        // 스킬 세팅
        enemyActor.MineProperty.SkillStartTime = 0f;
        enemyActor.MineProperty.CurSkillID = skillDecisionIdx;
        enemyActor.MineProperty.ElapsedSkillTime = 0f;

        // An invalid skill id leaves CurSkillID set but starts nothing.
        if (IsValidSkillData(enemyActor.MineProperty.CurSkillID) == false)
            return;

        // The skill itself: its clip, hit colliders, effects and what follows it.
        StartCoroutine("Attacking");

        EnemySkillInfoSData skill = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];

        if (skill.ATKType == EAttackType.Range)
        {
            float playerDistance = GetPlayerDist();
            float AllianceDistance = GetAllianceDist();
            float FrameRate = skill.AnimClip.frameRate;

            for (int i = 0; i < skill.ProjectileSets.Length; i++)
            {
                if (skill.ProjectileSets[i] == null || skill.ProjectileSets[i].Projectile == null)
                    continue;

                // Projectile create and fire frames are converted with the skill clip's own frame
                // rate. For example, frame 15 at 30 fps is a 0.5 s delay.
                float createDelayTime = skill.ProjectileSets[i].ProjectileCreateFrame / FrameRate;
                float fireDelayTime = skill.ProjectileSets[i].ProjectileFireFrame / FrameRate;

                GameObject obj = enemyActor.EnemyEffectPool.PopEffect(skill.ProjectileSets[i].Projectile.name, enemyActor.TotalSet.Model.name, true);

                // 몬스터와의 거리가 동료 몬스터와의 거리보다 멀 경우 기본으로 들어가고 그게 아니라면 동료 몬스터를 쏩니다.
                if (playerDistance < AllianceDistance)
                {
                    ProjectileManager.Instance.Add(enemyActor, playerActor, i,
                        createDelayTime, fireDelayTime, obj, false);
                }
                else
                {
                    ProjectileManager.Instance.Add(enemyActor, currentTargetActor, i,
                        createDelayTime, fireDelayTime, obj, false);
                }
            }
        }

        if(skill.Attributes == EAttribute.Cast)
        {
            GameObject HandObj = null;
            // The cast effect is parented under the first child whose name contains "L_Hand".
            // Without such a child, the effect and the tutorial check are both skipped.
            Util.ObjectFunc.FindInChildren(enemyActor.gameObject, p => p.name.Contains("L_Hand"), ref HandObj);

            if (HandObj == null)
                return;

            GameObject ParticleTemp = AssetBundleManager.Instance.GetInGameEffect("EF_BSS_Cast_lightning_01");

            if(ParticleTemp != null)
            {
                // Instantiate names the copy with a "(Clone)" suffix, which still contains the
                // prefab name, so AttackingEnd can find it with Contains.
                GameObject Temp = (GameObject)GameObject.Instantiate(ParticleTemp);
                Temp.transform.parent = HandObj.transform;
                Temp.transform.localPosition = new Vector3(0f, 0.5f, 0f);
                Temp.transform.rotation = Quaternion.identity;
            }

            CheckTutorialCondition();
             
        }
       
    }

    /// <summary>
    /// Holds one collider until CheckEventColliderOff re-enables it. A second call before the check
    /// replaces the first collider, and that one is never re-enabled.
    /// </summary>
    public void EventColliderOff(CapsuleCollider inCapsuleCollider)
    {
        bEventColliderOff = true;
        capsuleCollider = inCapsuleCollider;
    }

    public void CheckEventColliderOff()
    {
        if (bEventColliderOff == true)
        {
            capsuleCollider.enabled = true;
            bEventColliderOff = false;
            capsuleCollider = null;
        }
    }

    /// <summary>
    /// The inName path is searched under this object, and the child is recorded only the first
    /// time, so CheckEventGameObjectDisable can reactivate it.
    /// </summary>
    public void EventGameObjectDisable(string inName)
    {
        Transform Child = gameObject.transform.Find(inName);
        if (Child == null)
            return;

        if (!EventGameobjectDisableList.ContainsKey(inName))
        {
            EventGameobjectDisableList.Add(inName, Child);
        }

        Child.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns every recorded child back on and forgets them all.
    /// </summary>
    public void CheckEventGameObjectDisable()
    {
        if (EventGameobjectDisableList.Count > 0)
        {
            foreach (KeyValuePair<string, Transform> dicData in EventGameobjectDisableList)
            {
                dicData.Value.gameObject.SetActive(true);
            }

            EventGameobjectDisableList.Clear();
        }
    }

    /// <summary>
    /// Moves a named child found under this object's first child. Its original local position is
    /// saved first so CheckEventMoveGameObject can restore it.
    /// </summary>
    public void EventMoveGameObject(string inName, Vector3 inPostion)
    {
        Transform firstChild = gameObject.transform.GetChild(0);
        if (firstChild == null)
            return;

        Transform child = firstChild.FindChild(inName);
        if (child == null)
            return;

        // While a name is already recorded, further moves of that name are ignored until the
        // restore clears the list.
        if (!EventMoveGameObjectList.ContainsKey(inName))
        {
            EventMoveGameObjectInfo gameObjInfo = new EventMoveGameObjectInfo();

            gameObjInfo.Tm = child;
            gameObjInfo.localPosition = child.transform.localPosition;
            child.transform.localPosition = inPostion;

            EventMoveGameObjectList.Add(inName, gameObjInfo);
        }
    }

    /// <summary>
    /// Puts every moved child back at its saved local position, then clears the records.
    /// </summary>
    public void CheckEventMoveGameObject()
    {
        if (EventMoveGameObjectList.Count > 0)
        {
            foreach (KeyValuePair<string, EventMoveGameObjectInfo> dicData in EventMoveGameObjectList)
            {
                EventMoveGameObjectInfo gameObjInfo = dicData.Value;
                gameObjInfo.Tm.localPosition = dicData.Value.localPosition;
            }

            EventMoveGameObjectList.Clear();
        }
    }

    IEnumerator AttackingProc()
    {
        // The skill delay counts here: SkillStartTime is the skill's start stamp (Time.time),
        // which Attacking and the body colliders read.
        float skillDelayAccTime = 0f;

        while (true)
        {
            // The skill is looked up on every pass, so CurSkillID must still be a valid index when
            // each iteration starts.
            EnemySkillInfoSData skill = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];

            if (playerActor.IsVisibleByEnemy() == false ||
                playerActor.IsInvincibility() == true &&
                enemyActor.MineProperty.AISet.AutoTakeAggroOnDmg == false)
            {
                ChangeState(FSMState.Chasing);

                yield return 1;
                continue;
            }
            // 애니메이션 끝남
            if (anim.IsPlaying(
                    enemyActor.MineProperty.SkillInfoSet.SkillInfoData[(int)enemyActor.MineProperty.CurSkillID].AnimClip.name) == false)
            {
                ChangeState(FSMState.Chasing);

                enemyActor.MineProperty.SkillStartTime = 0f;
                enemyActor.MineProperty.CurSkillID = -1;
                enemyActor.MineProperty.ElapsedSkillTime = 0f;
            }

            // 스킬관련 설정
            skillDelayAccTime += Time.deltaTime;

            // ElapsedSkillTime gains one frame's deltaTime each time the delay reaches
            // SkillDelayTime. The skill is dropped once that total reaches ActiveTime.
            if (skillDelayAccTime >= skill.SkillDelayTime)
            {
                enemyActor.MineProperty.ElapsedSkillTime += Time.deltaTime;
                skillDelayAccTime = 0f;

                if (enemyActor.MineProperty.ElapsedSkillTime >= skill.ActiveTime)
                {
                    ChangeState(FSMState.Chasing);
                    enemyActor.MineProperty.CurSkillID = -1;
                    enemyActor.MineProperty.ElapsedSkillTime = 0f;
                }
            }

            //BSS 돌진 버그 패치
            if(enemyActor.isBoss == true)
            {
                if (enemyActor.bIsAttacking == true)
                    enemyActor.bIsAttacking = false;
            }
           

            yield return 1;
        }
    }

    /// <summary>
    /// Removes the cast effect added in AttackingBegin. Any object under the hand whose name
    /// contains the effect name is destroyed.
    /// </summary>
    void AttackingEnd()
    {
        if (IsValidSkillData(enemyActor.MineProperty.CurSkillID) == false)
            return;

        //=========================================스킬 종료============================================
        EnemySkillInfoSData skill = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];

        if (skill.Attributes == EAttribute.Cast)
        {
            GameObject HandObj = null;
            Util.ObjectFunc.FindInChildren(enemyActor.gameObject, p => p.name.Contains("L_Hand"), ref HandObj);

            if (HandObj != null)
            {
                GameObject CastObj = null;
                Util.ObjectFunc.FindInChildren(HandObj, p => p.name.Contains("EF_BSS_Cast_lightning_01"), ref CastObj);

                if (CastObj != null)
                    Destroy(CastObj);
            }
        }
    }

    /// <summary>
    /// Advances the tutorial quest by one step each call. The matching event is sent for the cancel
    /// and rolling steps, and the counter is incremented for every state, including BOSSDEAD.
    /// </summary>
    public void CheckTutorialCondition()
    {
        if (enemyActor.isTutorial == false)
            return;

        if (null == enemyActor.QuestTriggerFsm)
            return;

        switch((EnemyActor.eTUTORIAL_STATE)enemyActor.nTutorailState)
        {
            case EnemyActor.eTUTORIAL_STATE.E_TS_SKILLCANCEL:
                {
                    enemyActor.QuestTriggerFsm.SendEvent("SkillCancelSuccessed");
                }
                break;
            case EnemyActor.eTUTORIAL_STATE.E_TS_SKILLROLLING:
                {
                    enemyActor.QuestTriggerFsm.SendEvent("ComboSkillSuccessed");

                }
                break;

            case EnemyActor.eTUTORIAL_STATE.E_TS_BOSSDEAD:
                break;
        }
        ++enemyActor.nTutorailState;
    }

    /// <summary>
    /// Switches the current skill to the boss-appear skill. If several skills have that attribute,
    /// the last one wins. If none do, the previous bossApeearSkillIndex stays.
    /// </summary>
    void bossAppearBegin()
    {
        // skillDecisionIdx must be a valid index at this point, since its clip is looked up to be
        // stopped.
        anim.Stop(enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].AnimClip.name);

        for (int i = 0; i < enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length; ++i)
        {
            if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[i].Attributes == EAttribute.BossAppear)
            {
                bossApeearSkillIndex = i;
                bossApeearexist = true;
            }
        }

        enemyActor.MineProperty.SkillStartTime = 0f;
        enemyActor.MineProperty.ElapsedSkillTime = 0f;

        enemyActor.MineProperty.CurSkillID = bossApeearSkillIndex;
        skillDecisionIdx = bossApeearSkillIndex;

        if (DummyDataManager.Instance != null)
            DummyDataManager.Instance.BossAppearDepth = 0;
    }

    IEnumerator bossAppearProc()
    {
        yield break;
    }

    void bossAppearEnd()
    {
    }
    /// <summary>
    /// Same setup as AroundMoveBegin. Resetting skillDecisionIdx to -1 makes the next
    /// AttackingBegin roll a new skill.
    /// </summary>
    void ChasingBegin()
    {
        navMeshAgent.speed = enemyActor.MineProperty.AISet.SpeedRun;
        navMeshAgent.Resume();

        ChangeAnimRandomArray(0f, enemyActor.MineProperty.AnimSet.AnimSetData[(int)AnimSetting.CHASING].animation, out chaseAnimationIdx, true);

        if (chaseEffElapsed == null)
            chaseEffElapsed = new float[2];
        for (int i = 0; i < 2; i++)
            chaseEffElapsed[i] = float.MaxValue;

        if (chaseEffFired == null)
            chaseEffFired = new bool[2];
        for (int i = 0; i < 2; i++)
            chaseEffFired[i] = false;

        skillDecisionIdx = -1;
    }
    IEnumerator ChasingProc()
    {
        while (true)
        {
            // A frame passes before each check: Attacking with no skill to use comes straight back
            // here, and the two would otherwise call each other without end.
            yield return 1;

            if (Terminated(playerActor, playerRigidbody, enemyActor, thisRigidbody) == true
            || (playerActor.IsInvincibility() == true &&
            enemyActor.MineProperty.AISet.AutoTakeAggroOnDmg == false))
            {
                ChangeState(FSMState.Idle);

                continue;
            }

            // Reaching AttackRange halts the agent before switching state. Otherwise the
            // destination is refreshed every frame to track the moving player.
            if (GetPlayerDist() <= enemyActor.MineProperty.AISet.AttackRange)
            {
                navMeshAgent.Stop();
                ChangeState(FSMState.Attacking);
            }
            else
            {
                navMeshAgent.destination = playerActor.transform.position;
            }
        }
    }
    #endregion // #states
    #endregion
}
