/*
 * Runs the Begin/Proc/End handlers for many states of a general enemy's state machine: hit
 * conditions (stiffen, knock-back, knock-down, stun, fear), crowd control, death, escape, idle,
 * trigger-driven movement, retreat after attacking, and pursuit. A hit is first recorded by one
 * SetAttackInfo overload. ConditionBegin then reads it, with skill data taking precedence over
 * combo data and combo over ally-skill data, to pick the reaction animation and knock-back force,
 * and clears it afterwards. The per-frame Process* helpers end a condition through EndCondition,
 * which picks the next state from distance, skill ranges and attack delay. Several states share
 * the NavMeshAgent, the animation fields and two-slot effect timing arrays.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 일반 몬스터 행동 관련 스크립트.
/// </summary>
public partial class EnemyAIFSMGeneral : EnemyAIFSM
{
    /// <summary>
    /// CloudControlledBegin.
    /// </summary>
    private void CloudControlledBegin()
    {
        // Destroys any effect left from an earlier entry, so entering crowd control twice does not
        // leave a stray instance behind.
        if (null != m_goCCEffect)
        {
            Destroy(m_goCCEffect);
            m_goCCEffect = null;
        }

        // Only player skill data carries a crowd-control effect here, so a combo or ally-skill hit
        // gets no effect object.
        if (null != playerSkillInfo && null != playerSkillInfo.CCEffect)
        {
            m_goCCEffect = (GameObject)Instantiate(playerSkillInfo.CCEffect);
        }

        // The search includes the root transform itself and stops at the first name containing
        // "Hips". The effect is parented to the actor root at the hips' height plus 0.5. For
        // example, hips 1.1 above the root give a local position of (0, 1.6, 0), with x and z
        // zeroed.
        Transform[] transforms = enemyActor.transform.GetComponentsInChildren<Transform>();
        foreach (Transform trans in transforms)
        {
            if (null != m_goCCEffect && trans.name.Contains("Hips"))
            {
                m_goCCEffect.transform.parent = enemyActor.transform;
                Vector3 offset = trans.position - enemyActor.transform.position;
                offset.x = offset.z = 0.0f;
                m_goCCEffect.transform.localPosition = offset + new Vector3(0.0f, 0.5f, 0.0f);
                m_goCCEffect.transform.localRotation = Quaternion.identity;
                break;
            }
        }

        // Type 1 only switches to the idle animation. Type 2 prepares the wandering movement that
        // the Proc and End handlers rely on.
        switch (m_nCloudControlType)
        {
            case 1:
                ChangeIdleAnim();
                break;
            case 2:
                // Sets the interval, 0.5 to 1.0 seconds, that is used for changing the wandering
                // direction.
                randDuration = GetFearChangeDirectionTime();

                // Leaves the agent resumed but with zero speed and no automatic rotation, so it
                // does not move by itself until other code gives it a speed.
                navMeshAgent.Stop(true);
                navMeshAgent.updateRotation = false;
                navMeshAgent.angularSpeed = 0;
                navMeshAgent.velocity = Vector3.zero;
                navMeshAgent.speed = 0;
                navMeshAgent.Resume();

                // Picks a random heading on the ground plane: the random vector's height is
                // dropped and it is normalized to unit length.
                wanderingFoward = Random.insideUnitSphere;
                wanderingFoward.y = 0;
                wanderingFoward.Normalize();
                wanderingPrevPos = Vector3.zero;

                // Starts a random normal-move clip and stores its index in wanderAnimationIdx for
                // the wandering code.
                string strIdleAnimation = ChangeAnimRandomArray(0, enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveNormalKey].animation, out wanderAnimationIdx, true);
                // Each of the two effect slots is reset on every entry: elapsed time goes to
                // float.MaxValue and fired goes to false. The arrays are created only the first
                // time.
                if (null == wanderEffElapsed)
                {
                    wanderEffElapsed = new float[2];
                }
                for (int i = 0; i < 2; ++i)
                {
                    wanderEffElapsed[i] = float.MaxValue;
                }

                if (null == wanderEffFired)
                {
                    wanderEffFired = new bool[2];
                }
                for (int i = 0; i < 2; ++i)
                {
                    wanderEffFired[i] = false;
                }
                break;
        }
    }

    private float GetFearChangeDirectionTime()
    {
        // Float Random.Range, so any value from 0.5 to 1.0 seconds can be returned.
        return Random.Range(0.5f, 1.0f);
    }

    /// <summary>
    /// CloudControlledProc.
    /// </summary>
    private IEnumerator CloudControlledProc()
    {
        switch (m_nCloudControlType)
        {
            case 1:
                // Type 1 waits while the player is effectively at zero distance, then launches
                // FearWandering without waiting for it, and this coroutine finishes.
                StartFearIdle();
                while (true)
                {
                    // 상대와의 거리가 0 이라면 아무런 행동을 할 수 없다.
                    if (GetPlayerDist() < 0.001f)
                    {
                        yield return null;
                        continue;
                    }

                    StartCoroutine(FearWandering());
                    break;
                }

                break;
            case 2:
                // Type 2 counts GetRemainTime down. Frames in which the player is at zero distance
                // do not count, so they extend the crowd control.
                float remainTime = GetRemainTime();

                while (remainTime > 0.0f)
                {
                    // 상대와의 거리가 0 이라면 아무런 행동을 할 수 없다.
                    if (GetPlayerDist() < 0.001f)
                    {
                        yield return null;
                        continue;
                    }

                    remainTime -= Time.deltaTime;
                    // Clamps at zero so the while test fails on the next check instead of carrying
                    // a negative remainder.
                    if (remainTime < 0.0f)
                    {
                        remainTime = 0.0f;
                    }

                    // While the player is within missing range, this waits for a whole
                    // FearWandering run and then restarts the countdown from GetRemainTime. The
                    // state therefore ends only after a full countdown passes with the player out
                    // of range.
                    if (GetPlayerDist() < enemyActor.MineProperty.AISet.PlayerMissingRange)
                    {
                        yield return StartCoroutine(FearWandering());
                        remainTime = GetRemainTime();
                    }

                    // Rewinds the current wandering clip to its first frame on every loop pass,
                    // which holds that pose while waiting.
                    anim[currWanderingType].normalizedTime = 0.0f;
                    yield return null;
                }

                break;
        }

        yield return null;
    }

    /// <summary>
    /// CloudControlledEnd.
    /// </summary>
    private void CloudControlledEnd()
    {
        // Removes the effect created in CloudControlledBegin. Only type 2 has wandering state to
        // close down.
        if (null != m_goCCEffect)
        {
            Destroy(m_goCCEffect);
            m_goCCEffect = null;
        }

        switch (m_nCloudControlType)
        {
            case 1:
                break;
            case 2:
                WanderingEnd();
                break;
        }
    }

    /// <summary>
    /// ConditionBegin.
    /// </summary>
    private void ConditionBegin()
    {
        // Halts the agent: stop, zero speed, zero velocity and no rotation. It is then resumed
        // with zero speed, so only the condition force moves the body.
        navMeshAgent.Stop(true);
        navMeshAgent.updateRotation = false;
        navMeshAgent.angularSpeed = 0;
        navMeshAgent.velocity = Vector3.zero;
        navMeshAgent.speed = 0;
        navMeshAgent.Resume();

        // These flags must be reset before PlayConditionAnim, which sets isConditionAnim only when
        // a suitable clip exists.
        isConditionAnim = false;
        isStandUp = false;
        animCondition = null;
        // Start time for a condition with no animation. PlayConditionAnim overwrites it when it
        // plays a clip.
        beginTimeCondition = Time.time;

        // Both calls read the attack info, so they must run before ClearAttackInfo below.
        PlayConditionAnim();
        ApplyConditionForce();

        // Uses the same skill, then combo, then ally-skill precedence as the other readers. If
        // none is set, eCondition keeps its previous value.
        if (null != playerSkillInfo || null != playerComboInfo || null != allianceSkillInfo)
        {
            if (null != playerSkillInfo)
            {
                eCondition = playerSkillInfo.Conditions;
            }
            else if (null != playerComboInfo)
            {
                eCondition = playerComboInfo.Conditions;
            }
            else if (null != allianceSkillInfo)
            {
                eCondition = allianceSkillInfo.Conditions;
            }
        }

        if (counterAttackedCondition)
        {
            // StartCoroutine runs OnCounterAttacked up to its first yield at once. Unless the
            // player is in a sequence, counterAttackedCondition is therefore already false when
            // this method returns.
            StartCoroutine(OnCounterAttacked());
        }

        // Consumes the hit. Later frames must not reuse it, and the stun step machine starts from
        // None.
        ClearAttackInfo();
        counterAttackedStunStep = CounterAttackedStunStep.None;
    }

    private IEnumerator ConditionProc()
    {
        // Hands the FSM the enumerator from ProcessCondition, so that method does the per-frame
        // work for this state.
        return ProcessCondition();
    }

    /// <summary>
    /// ConditionEnd.
    /// </summary>
    private void ConditionEnd()
    {
        navMeshAgent.Stop(true);
        // A float.MaxValue angular speed lets the agent turn instantly again after the condition
        // froze its rotation.
        navMeshAgent.updateRotation = true;
        navMeshAgent.angularSpeed = float.MaxValue;
        // The string form stops only coroutines started by that name, which matches how
        // ApplyConditionForce starts StopRigidBody.
        StopCoroutine("StopRigidBody");

        counterAttackedStunStep = CounterAttackedStunStep.None;
        counterAttackedCondition = false;
    }

    /// <summary>
    /// Advances the counter-attack stun by at most one step per call: None, then WaitPrevAnim, then
    /// PlayStunAnim once the animation stops, then StunIdle. isEnd is set once stunTime has passed.
    /// It is meant to be called every frame from the condition handlers below.
    /// </summary>
    private void ProcessCounterAttackedStun(float[] beginTime, bool[] effFired, ref bool isEnd)
    {
        switch (counterAttackedStunStep)
        {
            case CounterAttackedStunStep.None:
                counterAttackedStunStep = CounterAttackedStunStep.WaitPrevAnim;
                break;
            case CounterAttackedStunStep.WaitPrevAnim:
                if (anim.isPlaying == false)
                {
                    counterAttackedStunStep = CounterAttackedStunStep.PlayStunAnim;
                }
                break;
            case CounterAttackedStunStep.PlayStunAnim:
                EnemyBasicAnimationSetData.Type type = EnemyManager.Instance.stunAnimation;
                // Swaps animCondition for the stun clips. The callers' outer gate then compares
                // against the stun clip's length from the new beginTimeCondition.
                animCondition = enemyActor.MineProperty.AnimSet.AnimSetData[(int)type].animation;
                string strCondAnimation = ChangeAnimRandomArray(0, animCondition, out animConditionIdx, true);
                beginTimeCondition = Time.time;

                EnemyBasicAnimationSetData animSetData = GetAnimSetData(type);
                AnimationState animState = anim[animSetData.animation[animConditionIdx].name];
                // beginFrame is multiplied by about 1/30, so frame 15 becomes 0.5 seconds of clip
                // time. Only slots whose time is already reached fire here. The step then moves to
                // StunIdle, which fires no effects.
                for (int i = 0; i < 2; ++i)
                {
                    effFired[i] = false;
                    beginTime[i] = animSetData.beginFrame[i] * 0.033333335f;
                }
                for (int i = 0; i < 2; ++i)
                {
                    if (!effFired[i])
                    {
                        if (animState.time >= beginTime[i])
                        {
                            enemyActor.PlayEffOneShot(animSetData, i);
                            effFired[i] = true;
                        }
                    }
                }

                counterAttackedStunStep = CounterAttackedStunStep.StunIdle;
                break;
            case CounterAttackedStunStep.WaitAnim:
                if (anim.isPlaying == false)
                {
                    counterAttackedStunStep = CounterAttackedStunStep.PlayStunAnim;
                }
                break;
            case CounterAttackedStunStep.StunIdle:
                // For example, with stunTime 2 the stun ends on the first call more than 2 seconds
                // after the stun clip started.
                if ((Time.time - beginTimeCondition) > EnemyManager.Instance.stunTime)
                {
                    isEnd = true;
                }
                break;
        }
    }

    private void ProcessKnockDown(float[] beginTime, bool[] effFired, ref bool isEnd)
    {
        // Does nothing until a condition clip is playing and its length has passed. The first time
        // through, it switches to a stand-up clip. The next time the stand-up length has passed,
        // it either hands off to the counter-attack stun or ends the condition.
        if (isConditionAnim && (Time.time - beginTimeCondition) > animCondition[animConditionIdx].length)
        {
            if (isStandUp)
            {
                if (counterAttackedCondition && EnemyManager.Instance.stunTime > 0.0f)
                {
                    ProcessCounterAttackedStun(beginTime, effFired, ref isEnd);
                }
                else
                {
                    EndCondition();
                    isEnd = true;
                }
            }
            else
            {
                // Marks the second phase, so the next expiry of the timer finishes instead of
                // starting the stand-up again.
                isStandUp = true;

                EnemyBasicAnimationSetData.Type type = EnemyBasicAnimationSetData.Type.StandUp;
                animCondition = enemyActor.MineProperty.AnimSet.AnimSetData[(int)type].animation;
                string strCondAnimation = ChangeAnimRandomArray(0, animCondition, out animConditionIdx, false);
                beginTimeCondition = Time.time;

                EnemyBasicAnimationSetData animSetData = GetAnimSetData(type);
                AnimationState animState = anim[animSetData.animation[animConditionIdx].name];
                // Re-arms both effect slots with the stand-up clip's begin frames and fires those
                // whose time is already reached. The rest are not fired by this method.
                for (int i = 0; i < 2; ++i)
                {
                    effFired[i] = false;
                    beginTime[i] = animSetData.beginFrame[i] * 0.033333335f;
                }
                for (int i = 0; i < 2; ++i)
                {
                    if (!effFired[i])
                    {
                        if (animState.time >= beginTime[i])
                        {
                            enemyActor.PlayEffOneShot(animSetData, i);
                            effFired[i] = true;
                        }
                    }
                }
            }
        }
    }

    private void ProcessKnockBack(EnemyBasicAnimationSetData animSetData, AnimationState animState, float[] beginTime, bool[] effFired, ref bool isEnd)
    {
        // Bosses stay in knock-back until a condition clip has finished. Other enemies go straight
        // on to the physics check.
        if (enemyActor.IsBossAI && !(isConditionAnim && (Time.time - beginTimeCondition) > animCondition[animConditionIdx].length))
        {
            // 해당 실패시 리턴.
            return;
        }

        // A false rigidAwake marks the end of the knock-back motion, so the condition ends or
        // becomes the counter-attack stun.
        if (!rigidAwake)
        {
            if (counterAttackedCondition && EnemyManager.Instance.stunTime > 0.0f)
            {
                ProcessCounterAttackedStun(beginTime, effFired, ref isEnd);
            }
            else
            {
                EndCondition();
                isEnd = true;
            }
        }
        else
        {
            // While the body is still moving, each effect slot fires once when the clip time
            // reaches its begin time.
            for (int i = 0; i < 2; ++i)
            {
                if (!effFired[i])
                {
                    if (animState.time >= beginTime[i])
                    {
                        enemyActor.PlayEffOneShot(animSetData, i);
                        effFired[i] = true;
                    }
                }
            }
        }

    }

    private void ProcessDefaultCondition(EnemyBasicAnimationSetData animSetData, AnimationState animState, float[] beginTime, bool[] effFired, ref bool isEnd)
    {
        // Ends only after a condition clip has run its length. With no clip, isConditionAnim is
        // false and only the effect firing below runs.
        if (isConditionAnim && (Time.time - beginTimeCondition) > animCondition[animConditionIdx].length)
        {
            if (counterAttackedCondition && EnemyManager.Instance.stunTime > 0.0f)
            {
                ProcessCounterAttackedStun(beginTime, effFired, ref isEnd);
            }
            else
            {
                EndCondition();
                isEnd = true;
            }
            return;
        }

        // For example, begin times {0.5, 1.2} at clip time 0.6 fire slot 0 only, and slot 1 fires
        // on a later frame.
        for (int i = 0; i < 2; ++i)
        {
            if (!effFired[i])
            {
                if (animState.time >= beginTime[i])
                {
                    enemyActor.PlayEffOneShot(animSetData, i);
                    effFired[i] = true;
                }
            }
        }
    }

    /// <summary>
    /// ClearAttackInfo.
    /// </summary>
    private void ClearAttackInfo()
    {
        // All three sources are cleared, so the precedence chains elsewhere see at most the source
        // set last.
        playerComboInfo = null;
        playerSkillInfo = null;
        allianceSkillInfo = null;
    }

    /// <summary>
    /// SetAttackInfo.
    /// </summary>
    private void SetAttackInfo(PlayerComboInfoData playerComboInfo)
    {
        // Clears first so an older skill or ally record cannot outrank this combo in the skill,
        // combo, ally precedence.
        ClearAttackInfo();

        this.playerComboInfo = playerComboInfo;
    }
    
    /// <summary>
    /// SetAttackInfo.
    /// </summary>
    private void SetAttackInfo(PlayerSkillInfoSData playerSkillInfo)
    {
        ClearAttackInfo();

        this.playerSkillInfo = playerSkillInfo;
    }
    
    /// <summary>
    /// SetAttackInfo.
    /// </summary>
    private void SetAttackInfo(EnemySkillInfoSData allianceSkillInfo)
    {
        ClearAttackInfo();

        this.allianceSkillInfo = allianceSkillInfo;
    }

    /// <summary>
    /// EndCondition.
    /// </summary>
    private void EndCondition()
    {
        // An enemy that had not found the player asks EnemyManager to wake it, and then its next
        // state is chosen.
        if (!foundPlayer)
        {
            EnemyManager.Instance.WakeUp(enemyActor);
        }

        // 군중조종 상태로 변경 시도.
        if (IsCCAfterConditionState())
        {
            ChangeState(FSMState.CloudControlled);
        }
        else
        {
            float distance = GetPlayerDist();
            // Default reach for the AttackIdle test below when no skill is chosen. If a skill is
            // chosen, this takes that skill's maximum range instead.
            float skillRange = 20.0f;
            // The chosen skill is used only if its maximum range covers the current distance.
            // Otherwise skillDecisionIdx goes back to -1, but skillRange keeps that skill's range.
            if (EXPHelper.GenericProbRealtime(skillProbs, skillDepth, dgCondArr, out skillDecisionIdx))
            {
                skillRange = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].SkillRangeMax;
                if (skillRange >= distance)
                {
                    // Attacks only when the time built up since the last attack meets AttackDelay.
                    // Otherwise it waits in AttackIdle.
                    if (enemyActor.MineProperty.AISet.AttackDelay <= attackRateAccTime)
                    {
                        ChangeState(FSMState.Attacking);
                    }
                    else
                    {
                        ChangeState(FSMState.AttackIdle);
                    }
                    return;
                }
                else
                {
                    skillDecisionIdx = -1;
                }
            }

            // For example, with missing range 30 and no skill chosen: distance 35 leads to Idle
            // and forgets the player, 12 leads to AttackIdle, and 25 leads to Chasing.
            if (distance > enemyActor.MineProperty.AISet.PlayerMissingRange)
            {
                foundPlayer = false;

                ChangeState(FSMState.Idle);
                return;
            }

            if (distance < skillRange)
            {
                ChangeState(FSMState.AttackIdle);
                return;
            }
            
            ChangeState(FSMState.Chasing);
        }
    }

    /// <summary>
    /// PlayConditionAnim.
    /// </summary>
    private void PlayConditionAnim()
    {
        // Chooses the reaction clip set from the hit's condition. Stiff, knock-back, stun and fear
        // share the normal damage clips, and knock-down has its own. Any other condition, or an
        // empty clip set, leaves isConditionAnim false.
        if (null != playerSkillInfo || null != playerComboInfo || null != allianceSkillInfo)
        {
            ECondition condition = ECondition.MAX_;
            if (null != playerSkillInfo)
            {
                condition = playerSkillInfo.Conditions;
            }
            else if (null != playerComboInfo)
            {
                condition = playerComboInfo.Conditions;
            }
            else if (null != allianceSkillInfo)
            {
                condition = allianceSkillInfo.Conditions;
            }

            switch (condition)
            {
                case ECondition.Stiff:
                case ECondition.KnockBack:
                case ECondition.Stun:
                case ECondition.Fear:
                    if (null != enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.DamageNormal].animation
                        && 0 < enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.DamageNormal].animation.Length)
                    {
                        animCondition = enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.DamageNormal].animation;
                        isConditionAnim = true;
                    }
                    break;
                case ECondition.KnockDown:
                    if (null != enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.KnockDown].animation
                        && 0 < enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.KnockDown].animation.Length)
                    {
                        animCondition = enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.KnockDown].animation;
                        isConditionAnim = true;
                    }
                    break;
            }

        }
        // Plays a random clip from the chosen set and restarts the timer that the Process* helpers
        // compare with the clip length.
        if (isConditionAnim)
        {
            string strCondAnimation = ChangeAnimRandomArray(0, animCondition, out animConditionIdx, false);
            beginTimeCondition = Time.time;
        }
    }

    /// <summary>
    /// ApplyConditionForce.
    /// </summary>
    private void ApplyConditionForce(float forceMultiple = 1.0f)
    {
        // Reads the condition, the force flag, the force vector and three frame values, each
        // through the same skill, combo, ally precedence. Force is applied only when the flag is
        // set and the condition is stiff, knock-back, stun or fear, so knock-down gets none here.
        if (null != playerSkillInfo || null != playerComboInfo || null != allianceSkillInfo)
        {
            ECondition condition = ECondition.MAX_;
            if (null != playerSkillInfo)
            {
                condition = playerSkillInfo.Conditions;
            }
            else if (null != playerComboInfo)
            {
                condition = playerComboInfo.Conditions;
            }
            else if (null != allianceSkillInfo)
            {
                condition = allianceSkillInfo.Conditions;
            }

            bool isForceExist = false;
            if (null != playerSkillInfo)
            {
                isForceExist = playerSkillInfo.ConditionForceExist;
            }
            else if (null != playerComboInfo)
            {
                isForceExist = playerComboInfo.ConditionForceExist;
            }
            else if (null != allianceSkillInfo)
            {
                isForceExist = allianceSkillInfo.ConditionForceExist;
            }

            Vector3 conditionForce = Vector3.zero;
            // Packs the begin, free and end frames into x, y and z so they can be passed as one
            // set to ConditionForce.
            Vector3 frames = Vector3.zero;
            if (null != playerSkillInfo)
            {
                conditionForce = playerSkillInfo.ConditionForce;
            }
            else if (null != playerComboInfo)
            {
                conditionForce = playerComboInfo.ConditionForce;
            }
            else if (null != allianceSkillInfo)
            {
                conditionForce = allianceSkillInfo.ConditionForce;
            }
            if (null != playerSkillInfo)
            {
                frames.x = playerSkillInfo.ConditionBeginFrame;
                frames.y = playerSkillInfo.ConditionFreeFrame;
                frames.z = playerSkillInfo.ConditionEndFrame;
            }
            else if (null != playerComboInfo)
            {
                frames.x = playerComboInfo.ConditionBeginFrame;
                frames.y = playerComboInfo.ConditionFreeFrame;
                frames.z = playerComboInfo.ConditionEndFrame;
            }
            else if (null != allianceSkillInfo)
            {
                frames.x = allianceSkillInfo.ConditionBeginFrame;
                frames.y = allianceSkillInfo.ConditionFreeFrame;
                frames.z = allianceSkillInfo.ConditionEndFrame;
            }

            if (isForceExist)
            {
                rigidMass = enemyActor.MineProperty.Mass;
                switch (condition)
                {
                    case ECondition.Stiff:
                    case ECondition.KnockBack:
                    case ECondition.Stun:
                    case ECondition.Fear:
                        rigidAwake = true;
                        rigidDamping = 0.9f;
                        // Pushes away from the player: horizontal direction times force.z, plus
                        // force.y upward, times forceMultiple. For example, a unit direction (0.6,
                        // 0, 0.8) with force.z 5 and force.y 2 gives (3, 2, 4).
                        rigidRevision = (enemyActor.transform.position - playerActor.transform.position).normalized;
                        rigidRevision.y = 0.0f;
                        rigidRevision *= conditionForce.z;
                        rigidRevision += Vector3.up * conditionForce.y;
                        rigidRevision *= forceMultiple;

                        StartCoroutine(ConditionForce(rigidRevision, frames.x, frames.y, frames.z));
                        // Started by name so that ConditionEnd can stop it with StopCoroutine by
                        // name.
                        StartCoroutine("StopRigidBody");
                        break;
                }
            }
        }
    }
    /// <summary>
    /// OnCounterAttacked.
    /// </summary>
    private IEnumerator OnCounterAttacked()
    {
        // While the player is in a sequence, waits a single frame before continuing. It does not
        // wait for the sequence to end.
        if (IsInPlayerSequence())
        {
            yield return null;
        }

        counterAttackedCondition = false;
        // Clears the counter-attack flag, then starts the after-image, the counter sound effect
        // and the slow-motion timer together.
        StartCoroutine(ShowAfterImage());
        AudioManager.Instance.PlaySe(StrDataManager.Instance.GetString(EStringIndex.SE_INGAME_MONSTER_COUNTER));
        StartCoroutine(ShowSlowMotion());
    }

    private void ShowCancelEffect()
    {
        GameObject effectTarget = null;
        // Attaches the effect to the first child whose name contains "-Hips". Without such a child
        // nothing is spawned.
        Util.ObjectFunc.FindInChildren(gameObject, (t) =>
        {
            return (t.name.Contains("-Hips"));
        }, ref effectTarget);
        if (null == effectTarget)
        {
            return;
        }

        GameObject effect = AssetBundleManager.Instance.GetInGameEffect("pfxbank_part_attack_cancel_J_on");
        if (null != effect)
        {
            GameObject instance = (GameObject)Instantiate(effect);

            // Sets a zero local position but an identity world rotation, so the effect follows the
            // hips' position without taking their orientation.
            instance.transform.parent = effectTarget.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// ShowAfterImage.
    /// </summary>
    private IEnumerator ShowAfterImage()
    {
        // Runs only when no after-image exists. It retries each frame until the model set and the
        // effect asset are both available, and gives up if enemyActor becomes null.
        if (null == afterImageEffectModel)
        {
            while (true && null != enemyActor)
            {
                EnemyTotalSet enemySet = enemyActor.GetComponentInChildren<EnemyTotalSet>();
                if (null != enemySet)
                {
                    GameObject gameObjectModel = enemySet.Model;

                    // The field briefly holds the loaded asset. If that is null the loop retries,
                    // and once it is found the field is replaced by the spawned copy.
                    afterImageEffectModel = AssetBundleManager.Instance.GetInGameEffect(strAfterImageEffectName);
                    if (afterImageEffectModel)
                    {
                        // The copy is placed with the model's world position, rotation and scale.
                        // It stays until DestroyAfterImageEffectModel removes it.
                        afterImageEffectModel = (GameObject)Instantiate(afterImageEffectModel);
                        afterImageEffectModel.transform.position = gameObjectModel.transform.position;
                        afterImageEffectModel.transform.rotation = gameObjectModel.transform.rotation;
                        afterImageEffectModel.transform.localScale = gameObjectModel.transform.localScale;

                        break;
                    }
                }

                yield return null;
            }
        }
    }

    /// <summary>
    /// ShowSlowMotion.
    /// </summary>
    private IEnumerator ShowSlowMotion()
    {
        float startTime = Time.time;
        float deltaTime = 0.0f;
        // The duration comes from the first enemy table entry's counter-attack slow time.
        float CheckTime = EXPTableManager.Instance.GetEnemyInfoByIndex(0).CounterAttackedSlowTime.time;

        DALNORELUtil.TimeScaleManager.Instance.SetDefault();

        // Elapsed time is sampled only in frames with no short-skill event showing, but it is
        // measured from startTime. Time spent during an event therefore counts once sampling
        // resumes, and the event only delays the finish until it ends.
        while(CheckTime >= deltaTime)
        {
            yield return null;

	        if (!ShortSkillManager.Instance.CheckEventShowing())
	        {
	            deltaTime = Time.time - startTime;
	        }
        }

        DALNORELUtil.TimeScaleManager.Instance.SetDefault();

        // 카운터 사운드 중지.
        AudioManager.Instance.StopSe();
        yield return null;
    }

    public void DestroyAfterImageEffectModel()
    {
        // Safe to call more than once, because the field is nulled after destruction.
        if (null != afterImageEffectModel)
        {
            Destroy(afterImageEffectModel);
            afterImageEffectModel = null;
        }
    }

    /// <summary>
    /// DeathingBegin.
    /// </summary>
    private void DeathingBegin()
    {
        // 아이템을 끌어당기기 위해 부모 관계를 깬다.
        InGameInitializer.Instance.targetRuneObject.transform.parent = null;
        InGameInitializer.Instance.targetRuneObject.SetActive(false);

        // The agent is disabled so the corpse no longer moves or holds a navmesh position. Allied
        // enemies do not start the drop-item search.
        navMeshAgent.enabled = false;
        if (enemyActor.MineProperty.AISet.AIFSMType != EnemyAISet.AIType.Alliance)
        {
            StartCoroutine(CoFindDropItem());
        }

        // 죽는 모습.
        int animIdx = enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation.Length;
        // Adds 100, 200 or 500 kill points for small, middle or large score types, refreshes the
        // player's score gauge and counts the kill for its type. Other score types add nothing.
        if (enemyActor.MineProperty.AISet.ScoreType == EnemyAISet.AIScoreType.Small)
        {
            InGameData.MonsterKillScore += 100;
            InGameInitializer.Instance.PlayerActorInst.UpdateScoreGauge();
            ++InGameData.MonsterTypeScore[(int)InGameBattleScore.EMonsterTypeScore.Small];
        }
        else if (enemyActor.MineProperty.AISet.ScoreType == EnemyAISet.AIScoreType.Middle)
        {
            InGameData.MonsterKillScore += 200;
            InGameInitializer.Instance.PlayerActorInst.UpdateScoreGauge();
            ++InGameData.MonsterTypeScore[(int)InGameBattleScore.EMonsterTypeScore.Middle];
        }
        else if (enemyActor.MineProperty.AISet.ScoreType == EnemyAISet.AIScoreType.Large)
        {
            InGameData.MonsterKillScore += 500;
            InGameInitializer.Instance.PlayerActorInst.UpdateScoreGauge();
            ++InGameData.MonsterTypeScore[(int)InGameBattleScore.EMonsterTypeScore.Large];
        }

        // A ragdoll fades through its own fading component. Without one, the death timer starts
        // now and the actor's own component is used.
        if (null != enemyActor.RagdollObj)
        {
            fadingRecur = enemyActor.RagdollObj.GetComponent<FadingEnemyRecur>();
        }
        else
        {
            deathingStartTime = Time.time;
            fadingRecur = enemyActor.GetComponent<FadingEnemyRecur>();
        }

        // Enemies without a ragdoll play a random death clip. Its start time drives the dissolve
        // in DeathingProc.
        if (enemyActor.MineProperty.AISet.NotRagdoll == true)
        {
            string strChangeAnimRandom = ChangeAnimRandomArray(0, enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation, out deathAnimationIdx, true);
            fdeathStartTime = Time.time;
        }

        isDeathingFade = false;

        if (null != enemyActor.ShadowPlane)
        {
            enemyActor.ShadowPlane.SetActive(false);
        }

        // Bosses and the daily adventure mode use a zero fade time.
        if (enemyActor.IsBossAI)
        {
            kDeathFadingTime = 0.0f;
        }
        
        if(GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
        {
            kDeathFadingTime = 0.0f;
        }
    }


    private void startDissolve()
    {
        GameObject target = enemyActor.GetComponentInChildren<EnemyTotalSet>().Model;

        // The renderer list is built only once. Each mesh or skinned renderer then gets its own
        // instance of the dissolve material carrying the old main texture, so repeated calls only
        // restart the timing.
        if (skinned_MeshRenderersSet == null)
        {
            skinned_MeshRenderersSet = target.GetComponentsInChildren<Renderer>();

            foreach (Renderer render in skinned_MeshRenderersSet)
            {
                if (((render as MeshRenderer) != null) || ((render as SkinnedMeshRenderer) != null))
                {
                    Texture mainTexture = render.material.mainTexture;

                    Material newMaterial;
                    Object obj = Instantiate(AssetBundleManager.Instance.GetInGameMaterial("dissolve"));
                    newMaterial = obj as Material;
                    newMaterial.SetTexture("_MainTex", mainTexture);

                    render.sharedMaterial = newMaterial;
                }
            }
        }

        // runDisslove reads this start time for the shader's time value.
        startDissolveTime = Time.time;
        StartCoroutine("runDisslove");

    }




    /// <summary>
    /// DeathingProc.
    /// </summary>
    private IEnumerator DeathingProc()
    {
        while (true)
        {
            float timeValue = Time.time;

            float fTime = (Time.time - deathingStartTime);


            // Fading starts at most once, guarded by isDeathingFade. After the no-ragdoll path
            // starts it, later frames drop into the branches below, whose own isDeathingFade
            // checks stop any restart.
            if (!isDeathingFade && enemyActor.MineProperty.AISet.NotRagdoll == true)
            {
                // fRecordTime seconds after the death clip starts, begins the dissolve and the
                // fade. DestroyOwner is the callback for when fading finishes.
                if ((Time.time - fdeathStartTime) >= fRecordTime)
                {
                    startDissolve();

                    // 페이드 아웃 코루틴.
                    OnEnemyDeathing onEnemyDestroyEvent = DestroyOwner;
                    FadeOutRecursive.StartFading(thisObj, anim[KnightGlobal.GetAnimationName(enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation[deathAnimationIdx])], anim, kDeathFadingTime, onEnemyDestroyEvent);

                    isDeathingFade = true;
                }


            }

            else if (null != fadingRecur)
            {
                // The threshold uses the death clip's current playback time, not its length. For
                // example, at clip time 1.4 the fade starts once more than 0.4 seconds have passed
                // since deathingStartTime.
                if ((Time.time - deathingStartTime) > ((anim[KnightGlobal.GetAnimationName(enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation[deathAnimationIdx])].time) / 3.5f))
                {
                    if (!isDeathingFade)
                    {
                        fadingRecur.StartFading(kDeathFadingTime, DestroyOwner);
                        isDeathingFade = true;
                    }
                }
            }
            else
            {
                if ((Time.time - deathingStartTime) > ((anim[KnightGlobal.GetAnimationName(enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation[deathAnimationIdx])].time) / 3.5f))
                {
                    if (!isDeathingFade)
                    {
                        OnEnemyDeathing onEnemyDestroyEvent = DestroyOwner;
                        FadeOutRecursive.StartFading(thisObj, anim[KnightGlobal.GetAnimationName(enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation[deathAnimationIdx])], anim, kDeathFadingTime, onEnemyDestroyEvent);
                        isDeathingFade = true;
                    }
                }
            }




            // The loop has no exit of its own and keeps checking every frame.
            yield return null;
        }
    }


    private IEnumerator runDisslove()
    {
        if (enemyActor != null)
        {


            float value = 0.0f;

            while (true)
            {
                // Stops when the actor or this object no longer exists. Otherwise it updates the
                // renderers every frame.
                if (enemyActor == null || gameObject == null)
                    break;
                // Renderers are fetched again each frame, and at least one is needed for the color
                // read below.
                Renderer[] RenderComponets = enemyActor.gameObject.GetComponentsInChildren<Renderer>();

                value += Time.deltaTime * 0.3f;

                Color colorCache = RenderComponets[0].material.GetColor("_AddedColor");

                // Every channel is overwritten, so _AddedColor becomes opaque white whatever the
                // first renderer held.
                colorCache.r = 1.0f;
                colorCache.g = 1.0f;
                colorCache.b = 1.0f;
                colorCache.a = 1.0f;

                foreach (Renderer render in RenderComponets)
                {
                    render.material.SetColor("_AddedColor", colorCache);

                    // Feeds the shader the seconds since startDissolve ran.
                    render.material.SetFloat("_time", Time.time - startDissolveTime);
                }

                yield return null;
            }
        }
    }

    /// <summary>
    /// DestroyOwner.
    /// </summary>
    private void DestroyOwner()
    {
        // The handler is called before destruction, so listeners still see the actor. It must be
        // assigned.
        onEnemyDestroyHandler();

        Destroy(enemyActor.gameObject);
    }

    /// <summary>
    /// DeathingEnd.
    /// </summary>
    private void DeathingEnd()
    {
    }

    /// <summary>
    /// EscapeBegin.
    /// </summary>
    private void EscapeBegin()
    {
        // Escape uses the run speed and fast-move clips and resets the chase effect slots it
        // shares with pursuit and post-attack retreat.
        navMeshAgent.speed = enemyActor.MineProperty.AISet.SpeedRun;

        ChangeAnimRandomArray(0, enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveFastKey].animation, out chaseAnimationIdx, true);
        if (null == chaseEffElapsed)
        {
            chaseEffElapsed = new float[2];
        }
        for (int i = 0; i < 2; ++i)
        {
            chaseEffElapsed[i] = float.MaxValue;
        }

        if (null == chaseEffFired)
        {
            chaseEffFired = new bool[2];
        }
        for (int i = 0; i < 2; ++i)
        {
            chaseEffFired[i] = false;
        }
    }

    /// <summary>
    /// EscapeProc.
    /// </summary>
    private IEnumerator EscapeProc()
    {
        float randTime = Random.value;

        while (true)
        {
            if (GetPlayerDist() < enemyActor.MineProperty.AISet.PlayerMissingRange)
            {
                randTime -= Time.deltaTime;
                if (randTime < 0.0f)
                {
                    randTime = 0.0f;
                }

                // Builds a flee target: a unit vector away from the player, plus eight times a
                // unit vector from the away offset with up to 4 units of random jitter, both
                // flattened. The target is about 9 units away when the two vectors line up.
                Vector3 direction = enemyActor.gameObject.transform.position - playerActor.transform.position;
                direction.y = 0.0f;
                direction.Normalize();
                Vector3 orthogonal = ((enemyActor.gameObject.transform.position - playerActor.transform.position) + Random.insideUnitSphere * 4.0f).normalized;
                orthogonal.y = 0.0f;
                orthogonal.Normalize();
                Vector3 destination = direction + orthogonal * 8;

                Vector3 waypoint1 = enemyActor.transform.position;
                NavMeshHit hit;
                // NavMeshAgent.Raycast returns true when the navmesh blocks the straight path, and
                // hit holds the stopping point.
                if (navMeshAgent.Raycast(enemyActor.transform.position + destination, out hit))
                {
                    waypoint1 = hit.position;

                    Vector3 waypoint2 = destination;
                    if (navMeshAgent.Raycast(enemyActor.transform.position - destination, out hit))
                    {
                        waypoint2 = hit.position;

                        // When both directions are blocked, it goes to whichever blocked point is
                        // farther from the enemy.
                        if ((waypoint1 - enemyActor.transform.position).magnitude > (waypoint2 - enemyActor.transform.position).magnitude)
                        {
                            navMeshAgent.SetDestination(waypoint1);
                        }
                        else
                        {
                            navMeshAgent.SetDestination(waypoint2);
                        }
                    }
                    else
                    {
                        // The opposite direction is clear, but the enemy still goes to the forward
                        // blocking point.
                        navMeshAgent.SetDestination(waypoint1);
                    }
                }
                else
                {
                    navMeshAgent.SetDestination(enemyActor.transform.position + destination);
                }
                navMeshAgent.Resume();
            }
            else
            {
                // Out of missing range, it stops steering and waits for a full fast-move animation
                // pass.
                yield return StartCoroutine(PlayEnemyMoveAnimation(EnemyBasicAnimationSetData.Type.MoveFastKey));
            }

            yield return null;
        }
    }

    /// <summary>
    /// EscapeEnd.
    /// </summary>
    private void EscapeEnd()
    {
        // Halts the escape movement so the next state starts from rest.
        navMeshAgent.Stop(true);
    }

    /// <summary>
    /// FleeingBegin.
    /// </summary>
    private void FleeingBegin()
    {
    }

    /// <summary>
    /// FleeingProc.
    /// </summary>
    private IEnumerator FleeingProc()
    {
        // Yields once and finishes, with no fleeing behaviour.
        yield return null;
    }

    /// <summary>
    /// FleeingEnd.
    /// </summary>
    private void FleeingEnd()
    {
    }

    /// <summary>
    /// IdleBegin.
    /// </summary>
    private void IdleBegin()
    {
        ChangeIdleAnim();
        // Idle length is drawn between the actor's idle minimum and maximum.
        randDuration = UnityEngine.Random.Range(enemyActor.MineProperty.AISet.IdleTimeMin, enemyActor.MineProperty.AISet.IdleTimeMax);
        // Resets the two idle effect slots in the same way as the other movement states.
        if (null == idleEffElapsed)
        {
            idleEffElapsed = new float[2];
        }
        for (int i = 0; i < 2; ++i)
        {
            idleEffElapsed[i] = float.MaxValue;
        }

        if (null == idleEffFired)
        {
            idleEffFired = new bool[2];
        }
        for (int i = 0; i < 2; ++i)
        {
            idleEffFired[i] = false;
        }
    }

    /// <summary>
    /// IdleProc.
    /// </summary>
    private IEnumerator IdleProc()
    {
        // Hands the FSM the Idle enumerator to drive this state.
        return Idle();
    }

    /// <summary>
    /// IdleEnd.
    /// </summary>
    private void IdleEnd()
    {
    }

    /// <summary>
    /// MoveTriggerBegin.
    /// </summary>
    private void MoveTriggerBegin()
    {
        ChangeAnimRandomArray(0.0f, enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveFastKey].animation, out MoveTriggerAnimationIdx, true);
        if (null == MoveTriggerEffElapsed)
        {
            MoveTriggerEffElapsed = new float[2];
        }
        for (int i = 0; i < 2; ++i)
        {
            MoveTriggerEffElapsed[i] = float.MaxValue;
        }

        if (null == MoveTriggerEffFired)
        {
            MoveTriggerEffFired = new bool[2];
        }
        for (int i = 0; i < 2; ++i)
        {
            MoveTriggerEffFired[i] = false;
        }

        // Snaps every spawn waypoint to the nearest navmesh point within 5 units, with the -1 area
        // mask accepting all areas. The shared waypoint transforms are moved in place on each
        // entry.
        int iWayCnt = EnemySpawnPoints.WayPoints.Length;
        WayPointMoveZone objWayPoint;
        NavMeshHit objHitResult;
        for (int i = 0; i < iWayCnt; ++i)
        {
            objWayPoint = EnemySpawnPoints.WayPoints[i];
            if (NavMesh.SamplePosition(objWayPoint.transform.position, out objHitResult, 5.0f, -1))
            {
                objWayPoint.transform.position = objHitResult.position;
            }
        }
    }

    /// <summary>
    /// MoveTriggerProc.
    /// </summary>
    private IEnumerator MoveTriggerProc()
    {
        // Hands the FSM the MoveTrigger enumerator to drive this state.
        return MoveTrigger();
    }

    /// <summary>
    /// MoveTriggerEnd.
    /// </summary>
    private void MoveTriggerEnd()
    {
    }

    /// <summary>
    /// PostAttack_AwayBegin.
    /// </summary>
    private void PostAttack_AwayBegin()
    {
        // The agent is resumed at run speed so the retreat in the Proc handler moves at once.
        navMeshAgent.speed = enemyActor.MineProperty.AISet.SpeedRun;
        navMeshAgent.Resume();

        ChangeAnimRandomArray(0, enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveFastKey].animation, out chaseAnimationIdx, true);
        if (null == chaseEffElapsed)
        {
            chaseEffElapsed = new float[2];
        }
        for (int i = 0; i < 2; ++i)
        {
            chaseEffElapsed[i] = float.MaxValue;
        }

        if (null == chaseEffFired)
        {
            chaseEffFired = new bool[2];
        }
        for (int i = 0; i < 2; ++i)
        {
            chaseEffFired[i] = false;
        }
    }

    /// <summary>
    /// PostAttack_AwayProc.
    /// </summary>
    private IEnumerator PostAttack_AwayProc()
    {
        while(true)
        {
            if (GetPlayerDist() < enemyActor.MineProperty.AISet.PlayerMissingRange)
            {
                // Each frame aims 5 units straight away from the player. For example, with the
                // player 2 units behind, the target is 5 units further ahead.
                Vector3 sourcePosition = navMeshAgent.transform.position;
                Vector3 direction = (sourcePosition - playerActor.transform.position).normalized;
                direction *= 5.0f;

                // 직선 경로.
                navMeshAgent.SetDestination(sourcePosition + direction);
            }
            else
            {
                // Beyond missing range it stops steering and waits for a full fast-move animation
                // pass.
                yield return StartCoroutine(PlayEnemyMoveAnimation(EnemyBasicAnimationSetData.Type.MoveFastKey));
            }

            yield return null;
        }
    }

    /// <summary>
    /// PostAttack_AwayEnd.
    /// </summary>
    private void PostAttack_AwayEnd()
    {
        // Halts the retreat movement before the next state starts.
        navMeshAgent.Stop(true);
    }

    /// <summary>
    /// PursuitBegin.
    /// </summary>
    private void PursuitBegin()
    {
        navMeshAgent.speed = enemyActor.MineProperty.AISet.SpeedRun;
        navMeshAgent.Resume();

        ChangeAnimRandomArray(0, enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveFastKey].animation, out chaseAnimationIdx, true);
        if (null == chaseEffElapsed)
        {
            chaseEffElapsed = new float[2];
        }
        for (int i = 0; i < 2; ++i)
        {
            chaseEffElapsed[i] = float.MaxValue;
        }

        if (null == chaseEffFired)
        {
            chaseEffFired = new bool[2];
        }
        for (int i = 0; i < 2; ++i)
        {
            chaseEffFired[i] = false;
        }

        // Clears any earlier skill choice, so pursuit does not act on a decision made in an
        // earlier state.
        skillDecisionIdx = -1;
    }
}
