/*
 * Runs the player character's per-state behaviour as frame-by-frame coroutines. The routines cover
 * moving toward a target and choosing the next state, turning in place, reacting to a hit
 * condition, dashing at a target, and waiting out a crowd-control effect. Each one yields once per
 * frame, and most finish by calling ChangeState and then yield break, which hands control to
 * another state's routine. They share fields of the partial class: TargetAgent, eTargetType,
 * selectSkillInfo, rigidAwake, the condition animation index and timers, and the navMeshAgent
 * whose destination and speed they set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PlayerStateFSMGeneral : PlayerStateFSM
{
    /// <summary>
    /// Moves the character toward TargetAgent and picks the next state (Attacking, Dash or
    /// AttackIdle) from skill selection, target type and distance. Otherwise it keeps steering the
    /// navMeshAgent. The loop runs only while movement is not locked, so once IsLockMovement is
    /// true the coroutine ends without changing state.
    /// </summary>
    private IEnumerator UpdateIdle()
    {
        // In cinematic mode the character is held on the idle clip with zero movement, and the
        // routine ends after this one pass without a state change.
        if (owner.IsCinematic)
        {
            if (Property.anim.IsPlaying(Property.animIdle.name) == false)
            {
                Property.anim.Play(Property.animIdle.name);
            }

            Property.movement.movementDirection = Vector3.zero;
        }
        else if (InGameInitializer.Instance.m_bWaitStart == true &&
                (GlobalVar.GameMode == EGameMode.E_GM_STORY ||
                    GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE ||
                    GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
            )
        {
            // While the game is still waiting to start in story, daily adventure or boss raid
            // mode, the state re-enters Idle instead of moving.
            ChangeState(FSMState.Idle);
        }
        else
        {
            PlayerBasicAnimationSetData run = null;
            AnimationState animStateRun = null;
            float[] runSpeed = null;
            // Run animation data is fetched once here. animStateRun and runSpeed are then reused
            // every frame for the run clip speed and for effect sync.
            GetAnimSetData(PlayerBasicAnimationSetData.Type.Run, Property.animRun.name, out run, out runSpeed, out animStateRun);

            // Target re-query timer. While a target exists, FindTarget is called once 0.5 seconds
            // of deltaTime have built up. On any frame with no target it is called at once.
            float checkTargetTime = 0.0f;
            float checkTargetInterval = 0.5f;

            Vector3 distance;

            while (Property.moveCtrl.IsLockMovement() == false)
            {
                // Without auto play, the loop continues only while a skill is in use; otherwise it
                // returns to Idle.
                if (!InGameData.AutoPlay)
                {
                    if (!Property.IsUseSkill)
                    {
                        ChangeState(FSMState.Idle);
                        yield break;
                    }

                }

                // The cinematic check is repeated each frame so a cinematic that starts mid-move
                // stops the character at once.
                if (owner.IsCinematic)
                {
                    if (Property.anim.IsPlaying(Property.animIdle.name) == false)
                    {
                        Property.anim.Play(Property.animIdle.name);
                    }

                    Property.movement.movementDirection = Vector3.zero;
                    yield break;
                }

                // Example: at 60 frames per second deltaTime is about 0.0167, so the 0.5 interval
                // is reached after about 30 frames, and then the timer resets to zero.
                checkTargetTime += Time.deltaTime;
                if (TargetAgent == null)
                {
                    FindTarget(false);
                    checkTargetTime = 0.0f;
                }
                if (checkTargetInterval <= checkTargetTime)
                {
                    FindTarget(false);
                    checkTargetTime = 0.0f;
                }

                // If re-querying still found nothing, wait a frame and try again rather than
                // touching a null target below.
                if (TargetAgent == null)
                {
                    yield return null;
                    continue;
                }

                // Sets eTargetType from the target's tag. The trigger and waypoint branches
                // further down depend on it.
                _SetTargetType(TargetAgent.tag);
                distance = TargetAgent.transform.position - owner.transform.position;

                // While climbing, only a flattened unit direction scaled by 3 is applied. With y
                // zeroed, movement stays horizontal, and the rest of the loop is skipped for that
                // frame.
                if (IsClimbing(TargetAgent))
                {
                    Vector3 t = distance;
                    t.y = 0;
                    t.Normalize();
                    Property.movement.movementDirection = t * 3.0f;
                    yield return null;
                    continue;
                }
                else if (IsAttacking())
                {
                    // While IsAttacking reports true, the frame is skipped so no state change or
                    // steering happens.
                    yield return null;
                    continue;
                }

                // walk, run
                {
                    if (Property.anim.IsPlaying(Property.animRun.name) == false)
                    {
                        Property.anim.Play(Property.animRun.name);
                    }
                    // The run clip speed equals 2 * revSpeed - 0.5, clamped between 0.5 and
                    // animWalkSpeed. Example: revSpeed 0.5 gives 0.5, and revSpeed 1.0 gives 1.5
                    // before the clamp.
                    animStateRun.speed = Mathf.Clamp(0.5f + (revSpeed - 0.5f) / 0.5f, 0.5f, animWalkSpeed);
                    // runEffElapsed and runEffFired are passed by ref, so effect timing state
                    // lives in fields and carries over between frames.
                    FireEffSyncAnim(ref run, ref animStateRun, ref runEffElapsed, ref runEffFired, ref runSpeed);
                }

                // A target whose Actor has HP below zero is skipped this frame. Targets without an
                // Actor pass through.
                Actor targetActor = TargetAgent.GetComponent<Actor>();
                if (targetActor != null && targetActor.HP < 0)
                {
                    yield return null;
                    continue;
                }

                float distanceToTarget = distance.magnitude;

                // 목표을 찾았으면, 공격으로 변경됨.
                if (GlobalVar.GameMode == EGameMode.E_GM_STORY || GlobalVar.GameMode == EGameMode.E_GM_QUEST)
                {
                    // This applies only in story or quest mode, and only when the UseBuffItems
                    // entry at index 3 returns a positive value.
                    if (owner.UseBuffItems[3].get() > 0)
                    {

                        // If no skill is selected yet, SelectSkill is tried first. When it reports
                        // true through bSelectType, the state switches to Attacking at any
                        // distance. Otherwise the switch waits until the target is within
                        // selectSkillRange.
                        if (selectSkillInfo == null)
                        {
                            bool bSelectType = false;
                            SelectSkill(out bSelectType);

                            if (bSelectType == true)
                            {
                                ChangeState(FSMState.Attacking);
                                yield break;
                            }
                        }

                        if (selectSkillInfo != null && distanceToTarget < selectSkillRange)
                        {
                            ChangeState(FSMState.Attacking);
                            yield break;
                        }
                    }
                }
                // 돌진할 수없는 거리라면 일어제자리에서 공격
                if (IsDashInfoValid() == false)
                {
                    // This check comes before the target-type split, so when IsDashInfoValid is
                    // false, triggers and waypoints also send the character to AttackIdle.
                    ChangeState(FSMState.AttackIdle);
                    yield break;
                }

                // Targets other than triggers and waypoints are treated as Actors and checked for
                // death, dash range and attack range.
                if (eTargetType != TARGETTYPE.E_TRIGGER &&
                eTargetType != TARGETTYPE.E_WAYPOINT)
                {
                    Actor match = TargetAgent.GetComponent<Actor>();
                    // A dead target is cleared, so the next routine has to acquire a new one.
                    if (match.IsDead)
                    {
                        TargetAgent = null;
                        ChangeState(FSMState.AttackIdle);
                        yield break;
                    }
                    if (EnableDash() == true)
                    {
                        // Example: with MinRange 3 and MaxRange 10, a distance of 5 starts a Dash
                        // and a distance of 2 goes straight to Attacking. A distance of 12 matches
                        // neither, so the character keeps moving.
                        if (Property.DashInfoData.MinRange <= distanceToTarget &&
                            Property.DashInfoData.MaxRange >= distanceToTarget)
                        {
                            ChangeState(FSMState.Dash);
                            yield break;
                        }
                        else if (distanceToTarget < Property.DashInfoData.MinRange)
                        {
                            ChangeState(FSMState.Attacking);
                            yield break;
                        }
                    }
                    else
                    {
                        // Without a dash, the attack range comes from GetContinuousDistance, fed
                        // with the target's collider radius, so larger targets are engaged from
                        // farther away.
                        float attackRange = GetContinuousDistance(match.MainCollider.radius);
                        if (distanceToTarget < attackRange)
                        {
                            ChangeState(FSMState.Attacking);
                            yield break;
                        }
                    }
                }
                // 웨이포인트의 경우
                if (eTargetType == TARGETTYPE.E_WAYPOINT)
                {
                    // When the agent reports exactly zero remaining distance to a waypoint, the
                    // target is re-queried and one frame passes before the destination is set
                    // again.
                    if (navMeshAgent.remainingDistance == 0)
                    {

                        FindTarget(false);
                        yield return null;
                    }
                }

                // 이동
                navMeshAgent.destination = TargetAgent.transform.position;

                // Each pass of the loop takes one frame.
                yield return null;
            }
        }
    }

    /// <summary>
    /// Turns the character in place toward the comeback point's facing, or toward the target, while
    /// no skill or combo is active. When the turn completes it switches to AttackIdle.
    /// </summary>
    private IEnumerator UpdateAttack()
    {
        Vector3 currentDirection = Vector3.zero;
        Vector3 revDirection = Vector3.zero;

        PlayerBasicAnimationSetData run = null;
        AnimationState animStateRun = null;
        float[] runSpeed = null;

        // In every mode except guild war, a missing target is filled from PathObjectManager using
        // the owner's position.
        if (null == TargetAgent && GlobalVar.GameMode != EGameMode.E_GM_GUILD_WAR)
        {
            TargetAgent = PathObjectManager.Instance.GetDistance(owner.transform.position, true);
        }

        // With neither a target nor a comeback point there is nothing to face, so the routine goes
        // to AttackIdle.
        if (null == TargetAgent && CombackPoint == null)
        {
            ChangeState(FSMState.AttackIdle);
            yield break;
        }

        GetAnimSetData(PlayerBasicAnimationSetData.Type.Run, Property.animRun.name, out run, out runSpeed, out animStateRun);

        // A comeback point takes precedence. Its forward vector and the current facing are
        // flattened and normalized, while the target direction is used as it is.
        if (CombackPoint != null)
        {
            revDirection = CombackPoint.forward;
            currentDirection = owner.transform.forward;
            revDirection.y = 0;
            currentDirection.y = 0;
            revDirection.Normalize();
            currentDirection.Normalize();
        }
        else
        {
            revDirection = TargetAgent.transform.position - owner.transform.position;
            currentDirection = owner.transform.forward;
        }

        float revAngle = Vector3.Angle(currentDirection, revDirection);
        float elapsedAngle = 0.0f;

        // A zero angle would make elapsedAngle / revAngle divide by zero. With the tiny value, the
        // first step of 3 is capped to revAngle, the fraction becomes 1, and the turn ends on the
        // first frame.
        if (revAngle == 0)
        {
            revAngle = 0.000000001f;
        }

        while (true)
        {
            // Rotation advances only while both skill and combo IDs are -1. Otherwise the loop
            // just yields.
            if (Property.CurSkillID == -1 && Property.curComboID == -1)
            {
                // The attack idle clip starts only when no animation is playing at all.
                if (Property.anim.isPlaying == false)
                {
                    if (Property.anim.IsPlaying(Property.animAttackIdle.name) == false)
                    {
                        Property.anim.Play(Property.animAttackIdle.name);
                    }
                }

                animStateRun.speed = Mathf.Clamp(0.5f + (revSpeed - 0.5f) / 0.5f, 0.5f, animWalkSpeed);
                FireEffSyncAnim(ref run, ref animStateRun, ref runEffElapsed, ref runEffFired, ref runSpeed);
                // The turn advances by a fixed 3 per frame, so its duration depends on frame rate.
                // Example: a 90-degree turn takes 30 frames.
                elapsedAngle += 3.0f;

                if (revAngle <= elapsedAngle)
                {
                    elapsedAngle = revAngle;
                }

                Vector3 lookAtDir = Vector3.Lerp(currentDirection, revDirection, elapsedAngle / revAngle);
                owner.transform.forward = lookAtDir.normalized;

                // Exact equality is reliable here because elapsedAngle was assigned revAngle
                // directly above.
                if (revAngle == elapsedAngle)
                {
                    ChangeState(FSMState.AttackIdle);
                    yield break;
                }
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Plays the hit reaction for enemySkillInfo.Conditions and fires one-shot effects when the
    /// clip passes its two begin frames. KnockDown plays in two phases, the knockdown clip and then
    /// a stand-up clip. KnockBack, Stun and Fear end when rigidAwake turns false. Other conditions
    /// end when the clip's length has elapsed. Each exit goes to CloudControlled if
    /// IsCCAfterConditionState is true, otherwise to Idle.
    /// </summary>
    private IEnumerator UpdateCondition()
    {
        // An immortal player skips the reaction entirely, and this state sets no next state.
        if (PlayerActor.bImmortal)
        {
            yield break;
        }
        bool flying = false;

        if (0 < enemySkillInfo.ConditionForce.y)
        {
            flying = true;
        }

        bool doStandUpAnim = false;
        bool checkNoDamagedAnim = false;
        bool killerKnockDownAnim = false;
        bool bInit = false;

        float rigidYOffsetBuf = rigidYOffset;
        bool[] bCheckFrame = new bool[2];
        float[] animFrame = new float[2];
        PlayerBasicAnimationSetData.Type type = PlayerBasicAnimationSetData.Type.MAX_;

        // Stiff, KnockBack, Stun and Fear share the KnockBack animation set, and KnockDown has its
        // own. Any other condition leaves the type as MAX_.
        switch (enemySkillInfo.Conditions)
        {
            case ECondition.Stiff:
            case ECondition.KnockBack:
            case ECondition.Stun:
            case ECondition.Fear:
                type = PlayerBasicAnimationSetData.Type.KnockBack;
                break;
            case ECondition.KnockDown:
                type = PlayerBasicAnimationSetData.Type.KnockDown;
                break;
        }

        PlayerBasicAnimationSetData info = GetCurrentAnimSetData(type);

        // animConditionIdx is a shared field that selects which clip variant is tracked. animState
        // supplies the playback time compared against the markers.
        AnimationState animState = Property.anim[info.animation[animConditionIdx].name];
        for (int i = 0; i < animFrame.Length; ++i)
        {
            bCheckFrame[i] = false;
            // Begin frames are converted to seconds with GlobalValue.FRAMETOTIME_30 so they can be
            // compared with animState.time.
            animFrame[i] = info.beginFrame[i] * GlobalValue.FRAMETOTIME_30;
        }

        while (true)
        {
            switch (enemySkillInfo.Conditions)
            {
                case ECondition.KnockDown:
                    if (isConditionAnim)
                    {
                        // On the first overrun of the knockdown clip length, a random StandUp clip
                        // is chosen and the timer restarts. On the second overrun the routine
                        // leaves the state. checkNoDamagedAnim marks which phase is active.
                        if (Time.time - beginTimeCondition > animCondition[animConditionIdx].length)
                        {
                            if (checkNoDamagedAnim == false)
                            {
                                type = PlayerBasicAnimationSetData.Type.StandUp;
                                animCondition = Property.animSet.AnimSetData[(int)type].animation;
                                ChangeAnimRandomArray(0.0f, animCondition, out animConditionIdx);
                                beginTimeCondition = Time.time;

                                info = GetCurrentAnimSetData(type);
                                animState = Property.anim[info.animation[animConditionIdx].name];
                                // The flags are reset so the stand-up clip's effects fire at its
                                // own begin frames.
                                for (int i = 0; i < animFrame.Length; ++i)
                                {
                                    bCheckFrame[i] = false;
                                    animFrame[i] = info.beginFrame[i] * GlobalValue.FRAMETOTIME_30;
                                }
                                checkNoDamagedAnim = true;
                            }
                            else
                            {
                                if (IsCCAfterConditionState())
                                {
                                    ChangeState(FSMState.CloudControlled);
                                }
                                else
                                {
                                    ChangeState(FSMState.Idle);
                                }
                                yield break;
                            }
                        }
                    }
                    // Each effect fires once, when clip time passes its marker. bCheckFrame
                    // prevents repeats.
                    for (int i = 0; i < animFrame.Length; ++i)
                    {
                        if (!bCheckFrame[i])
                        {
                            if (animState.time >= animFrame[i])
                            {
                                owner.PlayEffOneShot(info, i);
                                bCheckFrame[i] = true;
                            }
                        }
                    }
                    break;
                case ECondition.KnockBack:
                case ECondition.Stun:
                case ECondition.Fear:
                    // The physics-driven conditions end when rigidAwake is false. Velocity is
                    // cleared before leaving.
                    if (!rigidAwake)
                    {
                        rigidVelocity = Vector3.zero;

                        if (IsCCAfterConditionState())
                        {
                            ChangeState(FSMState.CloudControlled);
                        }
                        else
                        {
                            ChangeState(FSMState.Idle);
                        }
                        yield break;
                    }
                    for (int i = 0; i < animFrame.Length; ++i)
                    {
                        if (!bCheckFrame[i])
                        {
                            if (animState.time >= animFrame[i])
                            {
                                owner.PlayEffOneShot(info, i);
                                bCheckFrame[i] = true;
                            }
                        }
                    }
                    // Together with the yield at the end of the loop, this case waits two frames
                    // per pass.
                    yield return 0;
                    break;
                default:
                    // Stiff and any unlisted condition end by clip length, with no stand-up phase.
                    if (isConditionAnim)
                    {
                        if (Time.time - beginTimeCondition > animCondition[animConditionIdx].length)
                        {
                            if (IsCCAfterConditionState())
                            {
                                ChangeState(FSMState.CloudControlled);
                            }
                            else
                            {
                                ChangeState(FSMState.Idle);
                            }
                            yield break;
                        }
                    }
                    for (int i = 0; i < animFrame.Length; ++i)
                    {
                        if (!bCheckFrame[i])
                        {
                            if (animState.time >= animFrame[i])
                            {
                                owner.PlayEffOneShot(info, i);
                                bCheckFrame[i] = true;
                            }
                        }
                    }
                    break;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Dashes toward TargetAgent using the navMeshAgent. It starts the dash skill after a short
    /// delay and advances it to its second step, boosts speed only on straight approaches, and
    /// switches to Attacking on arrival, Idle when blocked or in cinematic mode, and AutoMove when
    /// the target changes or is lost.
    /// </summary>
    private IEnumerator UpdateDash()
    {
        Vector3 toTarget = Vector3.zero;
        bool dashEnable = true;

        // elapsed holds the dash's start time, so the difference below measures time since the
        // state began.
        float elapsed = Time.time;

        while (true)
        {
            if (owner.IsCinematic)
            {
                ChangeState(FSMState.Idle);
                Property.movement.movementDirection = Vector3.zero;
                yield break;
            }

            // Once a skill or combo is active, the dash hands over to Attacking.
            if (Property.CurSkillID != -1 || Property.curComboID != -1)
            {
                ChangeState(FSMState.Attacking);
                yield break;
            }
            else
            {
                // If the current target's name no longer matches strFirstTarget, the dash is
                // abandoned for AutoMove.
                if (strFirstTarget != null)
                {
                    if (TargetAgent != null)
                    {
                        string strTargetAgent = TargetAgent.name;

                        if (strFirstTarget.Equals(strTargetAgent) == false)
                        {
                            ChangeState(FSMState.AutoMove);
                            yield break;
                        }
                    }
                }

                // A lost target is re-queried with FindTarget(true), and the state still switches
                // to AutoMove.
                if (TargetAgent == null)
                {
                    FindTarget(true);

                    ChangeState(FSMState.AutoMove);
                    yield break;
                }

                float distance = 0;
                if (TargetAgent != null)
                {
                    float fDistanceOffset = 0.0f;
                    Object tempCollider = null;

                    // For a FriendActor in boss raid, the BattlePoint radius is used. Otherwise
                    // the target Actor's collider radius is used. tempCollider only records
                    // whether either was found.
                    if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID && owner is FriendActor)
                    {
                        BattlePoint bp = TargetAgent.GetComponent<BattlePoint>();

                        if (bp != null)
                        {
                            fDistanceOffset = bp.radius;
                            tempCollider = bp;
                        }

                    }
                    else
                    {
                        Actor match = TargetAgent.GetComponent<Actor>();
                        if (match != null)
                        {
                            fDistanceOffset = match.MainCollider.radius;
                            tempCollider = match;
                        }
                    }
                    Vector3 targetPosition = TargetAgent.gameObject.transform.position;

                    if (tempCollider != null)
                    {
                        float dashYOffset = 0.0f;

                        // Outside boss raid, the stand-off includes the target's radius. In boss
                        // raid it is zero.
                        if (GlobalVar.GameMode != EGameMode.E_GM_BOSSRAID)
                        {
                            dashYOffset = fDistanceOffset;
                        }
                        // The stand-off point lies on the line from target to owner. Example:
                        // target at origin, owner at (10,0,0), radius 1 and owner.colliderRadius
                        // 0.5 give (1.5,0,0).
                        targetPosition = TargetAgent.transform.position + (owner.transform.position - TargetAgent.transform.position).normalized * (dashYOffset + owner.colliderRadius);

                        toTarget = TargetAgent.transform.position - owner.transform.position;
                        toTarget.y = 0;
                        toTarget.Normalize();

                        // 보간값 없을 시 조이스틱으로 진행하던 방향 그대로 진행하지 않도록 조정.
                        if (Vector3.zero != Property.movement.contollerDirection)
                        {
                            // When the joystick is in use, the character steers to the target only
                            // if the stick points within 30 degrees of it. Otherwise the previous
                            // movementDirection is kept.
                            if (Vector3.Angle(Property.movement.contollerDirection, toTarget) < 30.0f)
                            {
                                Property.movement.movementDirection = toTarget;
                            }
                        }
                        else
                        {
                            Property.movement.movementDirection = toTarget;
                        }

                        if (dashEnable == true)
                        {
                            // The dash skill's first step fires once, more than 0.1 seconds after
                            // entering the state.
                            if (Time.time - elapsed > 0.1f)
                            {
                                OnDashSkill(0);
                                dashEnable = false;
                            }
                        }

                        // In dash step 0, the second step starts when the animation has stopped or
                        // AnimClip01 has reached its length.
                        switch (Property.curDashID)
                        {
                            case 0:
                                if (Property.anim.isPlaying == false)
                                {
                                    OnDashSkill(1);
                                }
                                else
                                {
                                    float AnimTime = Property.DashInfoData.AnimClip01.length;
                                    if (AnimTime <= Property.anim[Property.DashInfoData.AnimClip01.name].time)
                                    {
                                        OnDashSkill(1);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        // IsArrived also outputs the distance used by the boost logic below.
                        if (IsArrived(fDistanceOffset, dashYOffset, out distance))
                        {
                            ChangeState(FSMState.Attacking);
                            yield break;
                        }
                        if (IsBlocked())
                        {
                            ChangeState(FSMState.Idle);
                            yield break;
                        }
                    }
                    else
                    {
                        // With neither an Actor nor a BattlePoint on the target, the dash stops
                        // and dash speed is switched off.
                        ChangeState(FSMState.Idle);
                        Property.movement.bApplyDashSpeed = false;
                        yield break;
                    }

                    Vector3 distanceToCenter = TargetAgent.transform.position - transform.position;
                    float differenceOfAngle = Vector3.Angle(distanceToCenter, transform.forward);
                    // lastDistance is seeded on its first zero value so the growing-distance test
                    // does not trip at once.
                    if (lastDistance == 0) { lastDistance = distance; }

                    // if angle need > 45 or walking then disable boost
                    if (differenceOfAngle > 45 || distance > lastDistance || (navMeshAgent.path.corners.Length > 2))
                    {
                        navMeshAgent.speed = Property.movement.walkingSpeed;
                    }
                    else
                    {
                        navMeshAgent.speed = Property.movement.walkingSpeed * Property.DashInfoData.DashSpeed;
                    }
                    lastDistance = distance;

                    bool b = navMeshAgent.SetDestination(targetPosition);
                }

                // isDashing is set on every frame that reaches this point.
                isDashing = true;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Holds the character under the current crowd-control type until IsCCAfterConditionState turns
    /// false, then returns to Idle and resets it with SetCloudControl(eCC_None, 5.0f). Freeze does
    /// nothing, while Fear wanders in random directions.
    /// </summary>
    private IEnumerator UpdateCC()
    {
        while (true)
        {
            switch (m_nCloudControlType)
            {
                case (int)eCloudControlType.eCC_Freeze:
                    // do nothing
                    break;
                case (int)eCloudControlType.eCC_Fear:
                    // rigidAwake is kept true every Fear frame.
                    rigidAwake = true;

                    if (Time.time - m_fFearMoveSetTime > m_fFearMoveChangeInterval)
                    {
                        // The new heading is 30 to 330 degrees from the current facing, so it
                        // never lies within 30 degrees of straight ahead.
                        m_vecFearForward = Quaternion.AngleAxis(Random.Range(30.0f, 330.0f), new Vector3(0f, 1f, 0f)) * owner.transform.forward;
                        m_vecFearForward.y = 0.0f;
                        m_vecFearForward.Normalize();

                        m_fFearMoveSetTime = Time.time;
                        m_fFearMoveChangeInterval = GetFearChangeDirectionTime();

                        owner.transform.forward = m_vecFearForward;

                        // Velocity is zeroed first so each new heading starts from rest.
                        // ForceMode.Acceleration ignores mass, so a 0.02 physics step adds 14
                        // units per second of speed.
                        GetComponent<Rigidbody>().velocity = Vector3.zero;
                        GetComponent<Rigidbody>().AddForce(m_vecFearForward * 700.0f, ForceMode.Acceleration);
                    }

                    break;
            }

            if (IsCCAfterConditionState() == false)
            {
                ChangeState(FSMState.Idle);
                SetCloudControl((int)eCloudControlType.eCC_None, 5.0f);
                yield break;
            }

            yield return 0;
        }
    }

}
