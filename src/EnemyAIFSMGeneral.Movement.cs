/*
 * Drives an enemy's movement and the timing around it, using state-machine hooks: spawn, wander
 * and chase coroutines, a force push, timed skill effects and sounds, skill readiness tests, and a
 * shared registry of positions around a target. Settings come from beq.MineProperty (AI ranges,
 * animation sets, skill data). All movement goes through the shared navMeshAgent. Each *Proc
 * coroutine runs once per frame and leaves either by breaking out or by calling ChangeState.
 * WanderingBegin must run before WanderingProc, because it picks wanderAnimationIdx and resets the
 * wander effect arrays that WanderingProc reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class EnemyAIFSMGeneral : EnemyAIFSM
{
    /// <summary>
    /// Tracks four positions around a target (left, right, left-back, right-back). Each instance
    /// remembers which slot it claimed in slotType, but every read and write goes to the single
    /// static instance held in slots, so all users share one set of occupants.
    /// </summary>
    public class AroundTargetSlots
    {
        public GameObject Left;
        public GameObject Right;
        public GameObject LeftBack;
        public GameObject RightBack;

        /// <summary>
        /// The slot this instance last passed to SetSlot. ClearSlot reads it to know which shared
        /// entry to release.
        /// </summary>
        public SlotType slotType;

        /// <summary>
        /// The one shared registry. IsEmptySlot, SetSlot and ClearSlot act on its fields, not on
        /// the calling instance's own Left/Right/LeftBack/RightBack.
        /// </summary>
        public static AroundTargetSlots slots = new AroundTargetSlots();

        /// <summary>
        /// Reports whether the shared slot of the given type has no occupant.
        /// </summary>
        public bool IsEmptySlot(SlotType type)
        {
            switch (type)
            {
                case SlotType.Left:
                    return slots.Left == null ? true : false;
                case SlotType.Right:
                    return slots.Right == null ? true : false;
                case SlotType.LeftBack:
                    return slots.LeftBack == null ? true : false;
                case SlotType.RightBack:
                    return slots.RightBack == null ? true : false;
            }

            // Reached for SlotType.None, so None never counts as free.
            return false;
        }

        /// <summary>
        /// Records the slot type on this instance first, then stores obj in the matching shared
        /// field. Any earlier occupant is overwritten without a check, and passing None only
        /// records None.
        /// </summary>
        public void SetSlot(SlotType type, GameObject obj)
        {
            slotType = type;
            switch (slotType)
            {
                case SlotType.Left:
                    slots.Left = obj;
                    break;
                case SlotType.Right:
                    slots.Right = obj;
                    break;
                case SlotType.LeftBack:
                    slots.LeftBack = obj;
                    break;
                case SlotType.RightBack:
                    slots.RightBack = obj;
                    break;
            }
        }

        /// <summary>
        /// Releases only the shared slot this instance last set. If slotType is None, or the shared
        /// field now holds another object, that field is still nulled for the named type, or
        /// nothing happens for None.
        /// </summary>
        public void ClearSlot()
        {
            switch (slotType)
            {
                case SlotType.Left:
                    slots.Left = null;
                    break;
                case SlotType.Right:
                    slots.Right = null;
                    break;
                case SlotType.LeftBack:
                    slots.LeftBack = null;
                    break;
                case SlotType.RightBack:
                    slots.RightBack = null;
                    break;
            }
        }

        /// <summary>
        /// None is a "no slot" value. IsEmptySlot returns false for it, and SetSlot/ClearSlot
        /// change no shared field for it.
        /// </summary>
        public enum SlotType
        {
            None,
            Left,
            Right,
            LeftBack,
            RightBack
        }
    }

    /// <summary>
    /// Fires up to eight timed effect/sound entries from one skill data record. Each frame it
    /// checks every entry against beq.MineProperty.ElapsedSkillTime and fires each entry once, when
    /// its begin time is reached. The coroutine ends only after all eight have been marked done, so
    /// it lasts until the elapsed time passes the largest begin time among them.
    /// </summary>
    IEnumerator DelayedSkillEff(EnemySkillEffectData skillSetInfoData)
    {
        #region skill effect sound
        // One flag per entry. It stops an entry from firing again on later frames once its time
        // has passed.
        bool[] skillDoneFlags = new bool[8] { false, false, false, false, false, false, false, false };
        #endregion

        while (true)
        {
            // Cleared by any entry that is still waiting. It stays true only when every flag is
            // set.
            bool allSkillsDone = true;

            #region skill
            for (int skillIndex = 0; skillIndex < 8; ++skillIndex)
            {
                // Re-read for each entry, so entries later in the same frame see the current
                // elapsed skill time.
                float elapsedSkillTime = beq.MineProperty.ElapsedSkillTime;

                #region skill effect sound
                GameObject effectInstance = null;
                float beginTime = 0f;
                GameObject effectPrefab = null;
                string effectTransformName = "";
                Transform effectTransformDefault = null;
                bool useFixedPosition = false;
                AudioClip[] soundClips = null;
                float[] soundVolumes = null;

                switch (skillIndex)
                {
                    case 0:
                        // Begin frames are converted to seconds at 30 frames per second. For
                        // example, BeginFrame1 = 15 gives 15 × 0.033333335 ≈ 0.5 s, so entry 0
                        // fires on the first frame where ElapsedSkillTime ≥ 0.5.
                        beginTime = skillSetInfoData.BeginFrame1 * 0.033333335f;
                        effectPrefab = skillSetInfoData.EffDefault1;
                        effectTransformName = skillSetInfoData.EffTransName1;
                        effectTransformDefault = skillSetInfoData.EffTransDefault1;
                        useFixedPosition = skillSetInfoData.FixedPosition1;
                        soundClips = skillSetInfoData.SndDefault1;
                        soundVolumes = skillSetInfoData.SndDefaultVol1;
                        break;
                    case 1:
                        beginTime = skillSetInfoData.BeginFrame2 * 0.033333335f;
                        effectPrefab = skillSetInfoData.EffDefault2;
                        effectTransformName = skillSetInfoData.EffTransName2;
                        effectTransformDefault = skillSetInfoData.EffTransDefault2;
                        useFixedPosition = skillSetInfoData.FixedPosition2;
                        soundClips = skillSetInfoData.SndDefault2;
                        soundVolumes = skillSetInfoData.SndDefaultVol2;
                        break;
                    case 2:
                        beginTime = skillSetInfoData.BeginFrame3 * 0.033333335f;
                        effectPrefab = skillSetInfoData.EffDefault3;
                        effectTransformName = skillSetInfoData.EffTransName3;
                        effectTransformDefault = skillSetInfoData.EffTransDefault3;
                        useFixedPosition = skillSetInfoData.FixedPosition3;
                        soundClips = skillSetInfoData.SndDefault3;
                        soundVolumes = skillSetInfoData.SndDefaultVol3;
                        break;
                    case 3:
                        beginTime = skillSetInfoData.BeginFrame4 * 0.033333335f;
                        effectPrefab = skillSetInfoData.EffDefault4;
                        effectTransformName = skillSetInfoData.EffTransName4;
                        effectTransformDefault = skillSetInfoData.EffTransDefault4;
                        useFixedPosition = skillSetInfoData.FixedPosition4;
                        soundClips = skillSetInfoData.SndDefault4;
                        soundVolumes = skillSetInfoData.SndDefaultVol4;
                        break;
                    case 4:
                        beginTime = skillSetInfoData.BeginFrame5 * 0.033333335f;
                        effectPrefab = skillSetInfoData.EffDefault5;
                        effectTransformName = skillSetInfoData.EffTransName5;
                        effectTransformDefault = skillSetInfoData.EffTransDefault5;
                        useFixedPosition = skillSetInfoData.FixedPosition5;
                        soundClips = skillSetInfoData.SndDefault5;
                        soundVolumes = skillSetInfoData.SndDefaultVol5;
                        break;
                    case 5:
                        beginTime = skillSetInfoData.BeginFrame6 * 0.033333335f;
                        effectPrefab = skillSetInfoData.EffDefault6;
                        effectTransformName = skillSetInfoData.EffTransName6;
                        effectTransformDefault = skillSetInfoData.EffTransDefault6;
                        useFixedPosition = skillSetInfoData.FixedPosition6;
                        soundClips = skillSetInfoData.SndDefault6;
                        soundVolumes = skillSetInfoData.SndDefaultVol6;
                        break;
                    case 6:
                        beginTime = skillSetInfoData.BeginFrame7 * 0.033333335f;
                        effectPrefab = skillSetInfoData.EffDefault7;
                        effectTransformName = skillSetInfoData.EffTransName7;
                        effectTransformDefault = skillSetInfoData.EffTransDefault7;
                        useFixedPosition = skillSetInfoData.FixedPosition7;
                        soundClips = skillSetInfoData.SndDefault7;
                        soundVolumes = skillSetInfoData.SndDefaultVol7;
                        break;
                    case 7:
                        beginTime = skillSetInfoData.BeginFrame8 * 0.033333335f;
                        effectPrefab = skillSetInfoData.EffDefault8;
                        effectTransformName = skillSetInfoData.EffTransName8;
                        effectTransformDefault = skillSetInfoData.EffTransDefault8;
                        useFixedPosition = skillSetInfoData.FixedPosition8;
                        soundClips = skillSetInfoData.SndDefault8;
                        soundVolumes = skillSetInfoData.SndDefaultVol8;
                        break;
                }

                // An entry fires once its time is reached and it has not fired yet. Its flag is
                // set below even when it has no prefab and no sound.
                if (beginTime <= elapsedSkillTime && !skillDoneFlags[skillIndex])
                {
                    #region skill effect
                    if (null != effectPrefab)
                    {
                        // Takes a pooled instance keyed by the prefab name and the model name,
                        // rather than instantiating the prefab.
                        effectInstance = beq.EnemyEffectPool.PopEffect(effectPrefab.name, beq.TotalSet.Model.name, true);

                        // With a fixed position, the effect is parented to the enemy so it follows
                        // the enemy's motion.
                        if (true == useFixedPosition)
                        {
                            bool transformFound = false;
                            if (null != effectTransformName)
                            {
                                // Searches the enemy's own transform and all its descendants. The
                                // first transform whose name contains effectTransformName becomes
                                // the effect's parent, with zeroed local position and rotation.
                                Transform[] childTransforms = beq.transform.GetComponentsInChildren<Transform>();
                                foreach (Transform childTransform in childTransforms)
                                {
                                    if (childTransform.name.Contains(effectTransformName))
                                    {
                                        transformFound = true;
                                        effectInstance.transform.parent = childTransform;
                                        effectInstance.transform.localPosition = Vector3.zero;
                                        effectInstance.transform.localRotation = Quaternion.identity;
                                        break;
                                    }
                                }
                            }

                            // No matching child: the effect is parented to the enemy root and
                            // takes the enemy's rotation.
                            if (false == transformFound)
                            {
                                effectInstance.transform.parent = beq.transform;
                                effectInstance.transform.rotation = beq.transform.rotation;

                                // Outside the in-game state (bInGameEnter false), the effect is
                                // scaled to 0.6.
                                if (false == InGameData.bInGameEnter)
                                {
                                    effectInstance.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                }

                                if (null != effectTransformDefault)
                                {
                                    // The default transform's local position is treated as an
                                    // offset in the enemy's space, and its local rotation is added
                                    // on top of the enemy's rotation.
                                    effectInstance.transform.position = beq.transform.TransformPoint(effectTransformDefault.localPosition);
                                    effectInstance.transform.Rotate(effectTransformDefault.localRotation.eulerAngles, Space.Self);
                                }
                            }
                        }
                        else
                        {
                            // Without a fixed position, the effect is placed once in world space
                            // and detached (parent null), so it stays put while the enemy moves.
                            if (null != effectPrefab)
                            {
                                bool transformFoundAlt = false;
                                if (null != effectTransformName)
                                {
                                    Transform[] childTransformsAlt = beq.transform.GetComponentsInChildren<Transform>();
                                    foreach (Transform altChildTransform in childTransformsAlt)
                                    {
                                        if (altChildTransform.name.Contains(effectTransformName))
                                        {
                                            transformFoundAlt = true;
                                            effectInstance.transform.parent = null;
                                            effectInstance.transform.position = altChildTransform.position;
                                            effectInstance.transform.rotation = altChildTransform.rotation;
                                            break;
                                        }
                                    }
                                }

                                // Fallback when no child name matches. Position is the default
                                // transform's local offset taken through the enemy's transform.
                                // Rotation starts from the default transform's world rotation and
                                // then has its local Euler angles applied again in self space.
                                if (false == transformFoundAlt)
                                {
                                    effectInstance.transform.parent = null;
                                    // On this path effectTransformDefault is read without a null
                                    // test, so an entry that is not fixed and has no matching
                                    // child needs a default transform.
                                    effectInstance.transform.position = beq.transform.TransformPoint(effectTransformDefault.localPosition);
                                    effectInstance.transform.rotation = effectTransformDefault.rotation;

                                    if (false == InGameData.bInGameEnter)
                                    {
                                        effectInstance.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                    }

                                    effectInstance.transform.Rotate(effectTransformDefault.localRotation.eulerAngles, Space.Self);
                                }
                            }
                        }
                    }
                    #endregion skill effect

                    #region skill effect sound
                    // Sound is independent of the effect. An entry can play a clip with no prefab,
                    // and the reverse.
                    if (null != soundClips && 0 < soundClips.Length)
                    {
                        // EXPHelper.Probability picks the clip index from the clip count. The same
                        // index selects the volume, so soundVolumes needs at least as many entries
                        // as soundClips.
                        int soundIndex = EXPHelper.Probability(soundClips.Length);
                        if (null != soundClips[soundIndex])
                        {
                            if (null != beq.MineProperty.AudSource)
                            {
                                if (true == OptionManager.Instance._isEnabledEffect)
                                {
                                    // Plays only when the enemy has an audio source and the effect
                                    // option is enabled. A null clip at the chosen index plays
                                    // nothing for that entry.
                                    beq.MineProperty.AudSource.PlayOneShot(soundClips[soundIndex], soundVolumes[soundIndex]);
                                }
                            }
                        }
                    }
                    #endregion skill effect sound

                    // Marked done whether or not anything was spawned or played, so a missing
                    // prefab or a disabled sound option does not keep the coroutine alive.
                    skillDoneFlags[skillIndex] = true;
                }

                // Entries that are already done, or that have just fired, keep allSkillsDone true.
                // Any pending entry clears it.
                allSkillsDone &= skillDoneFlags[skillIndex];
                #endregion skill effect sound
            }

            // Finishes in the same frame the last entry fires. Otherwise it waits one frame and
            // re-checks all eight.
            if (true == allSkillsDone)
            {
                break;
            }
            else
            {
                yield return 0;
            }
            #endregion
        }
    }

    /// <summary>
    /// Chase state. Each frame it keeps the chase animation playing, backs away when the player is
    /// inside AttackRangeMin, tries to pick an in-range skill after backing off or after reaching a
    /// destination, drops to Idle when the player is lost, and otherwise sends the agent to a point
    /// offset past the player. It exits through ChangeState or when the enemy dies.
    /// </summary>
    IEnumerator PursuitProc2()
    {
        EnemyBasicAnimationSetData animSetData = beq.MineProperty.AnimSet.AnimSetData[3];
        // Two effect begin frames from animation set 3, converted to seconds, for FireEffSyncAnim.
        float[] blendFrames = { animSetData.beginFrame[0] * 0.033333335f, animSetData.beginFrame[1] * 0.033333335f };

        AnimationState chaseAnimState = anim[beq.MineProperty.AnimSet.AnimSetData[3].animation[chaseAnimationIdx].name];

        // Scales the back-off direction. It stays 1 in this coroutine.
        float moveScale = 1f;
        // positionTickSet: a chase destination has been issued and not yet reached.
        // orbitInitialized: the one-time side offset has been used. attackPending: skill selection
        // should be tried on following frames.
        bool positionTickSet = false;
        bool orbitInitialized = false;
        bool attackPending = false;

        while (true)
        {
            if (beq.IsDead)
            {
                break;
            }

            // Re-crossfades only when the chase clip stopped, so a clip already playing is not
            // restarted every frame.
            if (false == anim.IsPlaying(beq.MineProperty.AnimSet.AnimSetData[3].animation[chaseAnimationIdx].name))
            {
                anim.CrossFade(beq.MineProperty.AnimSet.AnimSetData[3].animation[chaseAnimationIdx].name);
            }

            #region add flame
            // MoveVibration is called once per skill whose condition is Move, so two such skills
            // trigger it twice per frame.
            for (int skillLoopIndex = 0; skillLoopIndex < beq.MineProperty.SkillInfoSet.SkillInfoData.Length; ++skillLoopIndex)
            {
                if (beq.MineProperty.SkillInfoSet.SkillInfoData[skillLoopIndex].Conditions == ECondition.Move)
                {
                    MoveVibration();
                }
            }
            #endregion

            // exception case
            if (playerActor.IsDead || true == InGameInitializer.Instance.PlayerActorInst.IsCinematic)
            {
                ChangeState(FSMState.Idle);
                break;
            }

            // chase process
            float playerDist = GetPlayerDist();

            bool targetIsAlliance = false;

            // Too close: step back so the distance ends 0.1 beyond AttackRangeMin. This clears the
            // issued destination and arms skill selection for the frame after the enemy is out of
            // range again.
            if (beq.MineProperty.AISet.AttackRangeMin > playerDist)
            {
                // player arrives
                positionTickSet = false;
                attackPending = true;

                Vector3 directionToTarget = Vector3.zero;
                Vector3 targetPosition = Vector3.zero;
                float offsetDistance = 0f;

                if ((aiSet.isFightPriorirtyPlayer))
                {
                    // Points from the target to the enemy, i.e. away from the target. It is
                    // normalized before y is zeroed, so on uneven ground its length can be below
                    // 1.
                    directionToTarget = (beq.transform.position - playerActor.transform.position).normalized;
                    directionToTarget.y = 0f;

                    targetPosition = playerActor.transform.position;
                    // Example: AttackRangeMin 3 and a player 2 units away give 3 − 2 + 0.1 = 1.1,
                    // so the sample point is 1.1 units further from the player.
                    offsetDistance = beq.MineProperty.AISet.AttackRangeMin - GetPlayerDist() + 0.1f;
                }
                else if ((null != currentTargetActor))
                {
                    directionToTarget = (beq.transform.position - currentTargetActor.transform.position).normalized;
                    directionToTarget.y = 0f;

                    targetPosition = currentTargetActor.transform.position;
                    offsetDistance = beq.MineProperty.AISet.AttackRangeMin - GetAllianceDist() + 0.1f;
                }
                else
                {
                    directionToTarget = (beq.transform.position - playerActor.transform.position).normalized;
                    directionToTarget.y = 0f;

                    targetPosition = playerActor.transform.position;
                    offsetDistance = beq.MineProperty.AISet.AttackRangeMin - GetPlayerDist() + 0.1f;
                }

                Vector3 offsetDirection = directionToTarget * moveScale;
                offsetDirection.y = 0f;

                Vector3 sweepDir = offsetDistance * offsetDirection;

                Vector3 samplePosition = sweepDir + beq.transform.position;

                // for parameter bug
                bool samplePositionFailed = false;
                NavMeshHit navMeshHit;
                // Snaps the back-off point to the nav mesh within 0.1 units over all areas (mask
                // −1). The hit position is used whether or not the sample succeeded.
                if (false == NavMesh.SamplePosition(samplePosition, out navMeshHit, 0.1f, -1))
                {
                    samplePositionFailed = true;
                }

                targetPosition = navMeshHit.position;

                // The destination is changed only when no path is being computed and the sampled x
                // is not infinite.
                if (false == navMeshAgent.pathPending)
                    if (targetPosition.x != Mathf.Infinity)
                        navMeshAgent.destination = targetPosition;

                // effect
                beq.FireEffSyncAnim(ref animSetData, ref chaseAnimState, ref chaseEffElapsed, ref chaseEffFired, ref blendFrames);

                // Skips skill selection and the lost-target test this frame. Those run only once
                // the enemy is at least AttackRangeMin away.
                yield return 0;
                continue;
            }
            else if (true == attackPending)
            {
                // select skill
                if (EXPHelper.GenericProbRealtime(skillProbs, skillDepth, dgCondArr, out skillDecisionIdx))
                {
                    // confirm skill selection
                    float skillRangeMax = beq.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].SkillRangeMax;

                    // A skill was chosen. It is used only if the player is within its maximum
                    // range; otherwise the choice is reset and tried again next frame, because
                    // attackPending stays true.
                    if (skillRangeMax >= playerDist)
                    {
                        // Attacks only once attackRateAccTime has exceeded AttackDelay. Otherwise
                        // it waits in AttackIdle, which keeps the chosen skillDecisionIdx.
                        if (beq.MineProperty.AISet.AttackDelay < attackRateAccTime)
                            ChangeState(FSMState.Attacking);
                        else
                            ChangeState(FSMState.AttackIdle);
                        break;
                    }
                    else
                    {
                        // −1 marks "no skill chosen" for the states that read skillDecisionIdx.
                        skillDecisionIdx = -1; //reset 
                    }
                }
                else
                {
                    skillDecisionIdx = -1;
                }
            }


            // The player is beyond PlayerMissingRange, so the chase ends.
            if (beq.MineProperty.AISet.PlayerMissingRange < playerDist)
            {
                // target is lost
                ChangeState(FSMState.Idle);
                break;
            }

            // AI state is updated (include setting of target position)
            if (positionTickSet == false)
            {
                // A new destination is issued only once per arrival. Until the agent gets within 1
                // unit, the else branch just watches for arrival.
                positionTickSet = true;

                // Random.Range with int bounds returns 0 or 1, so each side is picked with equal
                // chance: 0 gives −1, 1 gives +1.
                int randomSide = UnityEngine.Random.Range(0, 2);
                float strafeSign = 1f;

                if (randomSide == 0)
                    strafeSign = -1f;

                if (targetIsAlliance == true)
                {
                    #region shortest distance to target
                    Vector3 toTargetDirection = (currentTargetActor.transform.position - beq.transform.position);
                    toTargetDirection.Normalize();
                    toTargetDirection.y = 0f;

                    Vector3 rearOffsetAlliance = Vector3.zero;


                    if (orbitInitialized == false)
                    {
                        orbitInitialized = true;
                        rearOffsetAlliance = Vector3.Cross(toTargetDirection, Vector3.up) * strafeSign;

                        toTargetDirection += rearOffsetAlliance;
                        rearOffsetAlliance = toTargetDirection.normalized * aiProbSet.RearDistance;
                    }

                    if (false == navMeshAgent.pathPending)
                        navMeshAgent.destination = currentTargetActor.transform.position + rearOffsetAlliance;

                    beq.transform.forward = toTargetDirection.normalized;



                    #endregion
                }
                else
                {
                    #region shortest distance to player
                    // Direction from the enemy to the player. y is kept, so the facing below can
                    // tilt on slopes.
                    Vector3 toTargetDirection = (playerActor.transform.position - beq.transform.position);
                    toTargetDirection.Normalize();

                    Vector3 rearOffsetPlayer = Vector3.zero; ;

                    // First issue only: add a sideways unit vector to the approach direction and
                    // aim RearDistance along that diagonal past the player. Example: enemy at
                    // origin, player at (0,0,10), sign +1: Cross((0,0,1), up) = (−1,0,0), the sum
                    // (−1,0,1) normalizes to (−0.71,0,0.71), and RearDistance 4 puts the
                    // destination at about (−2.83,0,12.83).
                    if (orbitInitialized == false)
                    {
                        orbitInitialized = true;
                        rearOffsetPlayer = Vector3.Cross(toTargetDirection, Vector3.up) * strafeSign;

                        toTargetDirection += rearOffsetPlayer;
                        rearOffsetPlayer = toTargetDirection.normalized * aiProbSet.RearDistance;
                    }


                    // After the first issue rearOffsetPlayer stays zero, so later destinations are
                    // the player's own position.
                    if (false == navMeshAgent.pathPending)
                        navMeshAgent.destination = playerActor.transform.position + rearOffsetPlayer;

                    // Faces the diagonal on the first issue, and the player directly afterwards.
                    beq.transform.forward = toTargetDirection.normalized;

                    #endregion

                }
            }
            else
            {
                // Arrival within 1 unit, measured in 3D, allows a new destination next frame. Once
                // the side offset has been used, arrival also arms skill selection.
                if ((beq.transform.position - navMeshAgent.destination).magnitude <= 1.0f)
                {
                    positionTickSet = false;
                    if (orbitInitialized == true)
                    {
                        attackPending = true;
                    }
                }
            }
            
            yield return 0;
        }
    }

    /// <summary>
    /// Applies an external push. It freezes the agent's own steering (zero speed, no rotation),
    /// sets the mass and damping that ConditionForce is expected to use, waits for ConditionForce
    /// to finish, and then gives rotation control back.
    /// </summary>
    IEnumerator ConditionForceProc(Vector3 force, float beginFrame, float freeFrame, float endFrame)
    {
        navMeshAgent.Stop(true);
        navMeshAgent.updateRotation = false;

        navMeshAgent.angularSpeed = 0f;
        navMeshAgent.velocity = Vector3.zero;
        navMeshAgent.speed = 0f;
        // Resumed with speed and angular speed at zero, so the agent stays active but does not
        // move or turn by itself while the force runs.
        navMeshAgent.Resume();

        // rigidMass comes from the enemy's configured mass; damping is fixed at 0.9.
        rigidMass = beq.MineProperty.Mass;
        rigidDamping = 0.9f;

        // Waits for the nested coroutine to complete before restoring the agent.
        yield return StartCoroutine(ConditionForce(force, beginFrame, freeFrame, endFrame));

        // Skipped when the agent was disabled during the push. Speed is not changed here.
        if (navMeshAgent.enabled)
        {
            navMeshAgent.Stop(true);
            navMeshAgent.updateRotation = true;
            navMeshAgent.angularSpeed = float.MaxValue;
        }
    }

    /// <summary>
    /// Ends the chase: stops the agent and turns the enemy horizontally toward either the player or
    /// currentTargetActor.
    /// </summary>
    void PursuitEnd()
    {
        // True when search priority is on and the player is outside PlayerSeachRange, or when
        // search priority is off and the alliance target is nearer than the player. True selects
        // currentTargetActor, which must then be non-null.
        bool isPriorityPlayer = false;
        if (aiSet.isSearchPriorityPlayer)
        {
            if (beq.MineProperty.AISet.PlayerSeachRange < GetPlayerDist())
            {
                isPriorityPlayer = true;
            }
        }
        else
        {
            if (GetAllianceDist() < GetPlayerDist())
            {
                isPriorityPlayer = true;
            }
        }

        navMeshAgent.Stop(true);

        // The player is the default direction. It is replaced by the alliance target when the flag
        // above is set.
        Vector3 dir = playerActor.transform.position - beq.transform.position;

        if (true == isPriorityPlayer)
        {
            dir = currentTargetActor.transform.position - beq.transform.position;
        }

        // Normalized before y is zeroed and again on assignment, so the facing is a horizontal
        // unit vector unless the direction was purely vertical.
        dir.Normalize();
        dir.y = 0f;

        beq.transform.forward = dir.normalized; // AI enemy charactors look player after pursuit.
    }

    /// <summary>
    /// Starts the spawn clip only when the Animation component has a state with that name.
    /// </summary>
    void SpawnBegin()
    {
        if (null == anim[EnemySpawnPoints.SpawnAnimation.name])
            return;

        anim.Play(EnemySpawnPoints.SpawnAnimation.name);
    }

    /// <summary>
    /// Holds the spawn state for the clip's length. Unlike SpawnBegin, it does not test for a
    /// missing state, so the spawn clip must be present on the Animation.
    /// </summary>
    IEnumerator SpawnProc()
    {
        float animDuration = anim[EnemySpawnPoints.SpawnAnimation.name].length;

        yield return new WaitForSeconds(animDuration);
    }

    void SpawnEnd()
    {

    }

    /// <summary>
    /// Prepares wandering: a random duration, a halted non-rotating agent, a random horizontal
    /// facing, a random walk clip from set 2, and cleared effect timing for WanderingProc.
    /// </summary>
    void WanderingBegin()
    {
        // With float arguments, Random.Range can return any value from WanderingTimeMin to
        // WanderingTimeMax.
        randDuration = UnityEngine.Random.Range(beq.MineProperty.AISet.WanderingTimeMin, beq.MineProperty.AISet.WanderingTimeMax);

        // Same halt pattern as ConditionForceProc: stop, zero speed and turning, then resume, so
        // the agent is active but still.
        navMeshAgent.Stop(true);
        navMeshAgent.updateRotation = false;

        navMeshAgent.angularSpeed = 0f;
        navMeshAgent.velocity = Vector3.zero;
        navMeshAgent.speed = 0f;
        navMeshAgent.Resume();

        // Random direction inside the unit sphere, flattened and normalized. WanderingEnd uses it
        // as the final facing.
        wanderingFoward = UnityEngine.Random.insideUnitSphere;
        wanderingFoward.y = 0f;
        wanderingFoward.Normalize();
        wanderingPrevPos = Vector3.zero;

        // wandering animation (actually walk)
        ChangeAnimRandomArray(0f, beq.MineProperty.AnimSet.AnimSetData[2].animation, out wanderAnimationIdx, true);

        // The arrays are created once and reused. Each wander start resets both slots to
        // float.MaxValue and false, so effects from an earlier wander do not carry over.
        if (wanderEffElapsed == null)
        {
            wanderEffElapsed = new float[2];
        }
        for (int i = 0; i < 2; i++)
        {
            wanderEffElapsed[i] = float.MaxValue;
        }
        if (wanderEffFired == null)
        {
            wanderEffFired = new bool[2];
        }
        for (int i = 0; i < 2; i++)
        {
            wanderEffFired[i] = false;
        }
    }

    /// <summary>
    /// Wandering loop. Whenever no move is in progress it picks a destination relative to the
    /// player, then waits until the agent is within 1 unit of it before picking again. It leaves on
    /// death, or goes to Idle when the player is dead or in a cinematic.
    /// </summary>
    IEnumerator WanderingProc()
    {
        EnemyBasicAnimationSetData basicAnimSet = this.beq.MineProperty.AnimSet.AnimSetData[3];
        // Effect begin frames come from animation set 3, converted with EnemyActor.TimerInterval.
        // The animation state comes from set 2 at wanderAnimationIdx.
        float[] wanderingFrameVal = { basicAnimSet.beginFrame[0] * EnemyActor.TimerInterval, basicAnimSet.beginFrame[1] * EnemyActor.TimerInterval };

        AnimationState animState = anim[this.beq.MineProperty.AnimSet.AnimSetData[2].animation[wanderAnimationIdx].name];

        // false means a new destination is due on this frame; true means the enemy is walking to
        // the one already issued.
        bool EndCheck = false;

        while (true)
        {
            if (beq.IsDead)
            {
                break;
            }

            // add flame
            if (!anim.IsPlaying(this.beq.MineProperty.AnimSet.AnimSetData[2].animation[wanderAnimationIdx].name))
            {
                anim.CrossFade(this.beq.MineProperty.AnimSet.AnimSetData[2].animation[wanderAnimationIdx].name);
            }

            float playerDist = GetPlayerDist();

            #region add flame
            for (int skill = 0; skill < beq.MineProperty.SkillInfoSet.SkillInfoData.Length; ++skill)
            {
                if (beq.MineProperty.SkillInfoSet.SkillInfoData[skill].Conditions == ECondition.Move)
                {
                    MoveVibration();
                }
            }
            #endregion

            // exception case
            if (playerActor.IsDead || true == InGameInitializer.Instance.PlayerActorInst.IsCinematic)
            {
                ChangeState(FSMState.Idle);
                break;
            }

            Vector3 dir;
            // if EndCheck is false, in next update, enemy moves to player or ally based on role.
            if (false == EndCheck)
            {
                // Horizontal direction to the player. It is normalized before y is zeroed, so its
                // length can be below 1.
                Vector3 playerDir = playerActor.transform.position - beq.transform.position;
                playerDir.Normalize();
                playerDir.y = 0f;

                // The player is beyond the moving skill's maximum range: move toward the player
                // with probability Approach percent, otherwise toward a point rotated off the
                // player's direction. The distance is random between AttackRangeMin and that
                // SkillRangeMax.
                if (beq.MineProperty.SkillInfoSet.SkillInfoData[skillMovingIdx].SkillRangeMax < GetPlayerDist())
                {
                    //aggressiveness check
                    if (UnityEngine.Random.Range(0f, 100f) < probSet.Approach)
                    {
                        // the move distance lies between Attack Range Min and the skill's Range Max
                        float coord = UnityEngine.Random.Range(beq.MineProperty.AISet.AttackRangeMin, beq.MineProperty.SkillInfoSet.SkillInfoData[skillMovingIdx].SkillRangeMax);
                        dir = playerDir * coord;
                    }
                    else
                    {
                        // Random offset of 20 to 60 degrees, made negative half the time, so the
                        // sidestep goes to either side.
                        float gapAngle = UnityEngine.Random.Range(20f, 60f);
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            gapAngle *= -1f;
                        }

                        // Columns 0 and 2 form a rotation about the y axis. Example: gapAngle 30
                        // gives cos 0.866 and sin 0.5, and (0,0,1) maps to (0.5,0,0.866), 30
                        // degrees toward +x.
                        Matrix4x4 matrix = Matrix4x4.identity;
                        // 0.01745329f == 1 / 57.29578f
                        matrix.SetColumn(0, new Vector4(Mathf.Cos(gapAngle * 0.01745329f), 0f, -Mathf.Sin(gapAngle * 0.01745329f), 0f));
                        matrix.SetColumn(2, new Vector4(Mathf.Sin(gapAngle * 0.01745329f), 0f, Mathf.Cos(gapAngle * 0.01745329f), 0f));

                        float coord = UnityEngine.Random.Range(beq.MineProperty.AISet.AttackRangeMin, beq.MineProperty.SkillInfoSet.SkillInfoData[skillMovingIdx].SkillRangeMax);
                        dir = matrix.MultiplyVector(playerDir) * coord;
                    }
                }
                else
                {
                    // the move distance lies between Attack Range Min and the skill's Range Max
                    dir = playerDir * UnityEngine.Random.Range(beq.MineProperty.AISet.AttackRangeMin, beq.MineProperty.SkillInfoSet.SkillInfoData[skillMovingIdx].SkillRangeMax);
                }
                // prevent enemy attack when destination is start position
                if (true == InGameData.bInGameStart)
                {
                    // During the game start, a destination within 1 unit of startPosition, plus
                    // however far the player is inside AttackRangeMin, is replaced. Example:
                    // AttackRangeMin 3 and a player 2 units away give a limit of 2 units.
                    float distBias = 0f;
                    if (playerDist < aiSet.AttackRangeMin)
                    {
                        distBias += aiSet.AttackRangeMin - playerDist;
                    }

                    float distEps = 1f + distBias;
                    Vector3 isStopMove = startPosition - beq.transform.TransformPoint(dir);
                    isStopMove.y = 0f;

                    // Replacement is a sideways step perpendicular to the player, with random
                    // length and sign between −1 and 1, which moves the enemy off the start point.
                    if (distEps >= isStopMove.magnitude)
                    {
                        isStopMove = playerDir;
                        isStopMove.Normalize();
                        isStopMove.y = 0f;

                        dir = Vector3.Cross(isStopMove, Vector3.up) * UnityEngine.Random.Range(-1f, 1f);
                    }
                }

                dir.y = 0;
                // dir goes through TransformPoint, so it is applied as an offset in the enemy's
                // own space (rotation and scale included), not as a world offset.
                if (false == navMeshAgent.pathPending)
                    navMeshAgent.destination = beq.transform.TransformPoint(dir);


                // effect
                beq.FireEffSyncAnim(ref basicAnimSet, ref animState, ref wanderEffElapsed, ref wanderEffFired, ref wanderingFrameVal);
                // Set only after a destination is issued, so no new target is picked until
                // arrival.
                EndCheck = true;
            }
            else if ((beq.transform.position - navMeshAgent.destination).magnitude <= 1.0f)
            {
                // Arrival within 1 unit (3D distance) triggers a new pick next frame.
                EndCheck = false;
                if (true == InGameData.bInGameStart)
                {
                    // A static flag, so the first wandering enemy to reach a destination ends the
                    // start-position guard for all enemies.
                    InGameData.bInGameStart = false;
                }
            }



            yield return 0;
        }


        yield return 0;
    }

    /// <summary>
    /// Stops the agent, restores rotation with unlimited turn rate, and faces the direction chosen
    /// in WanderingBegin.
    /// </summary>
    void WanderingEnd()
    {
        navMeshAgent.Stop(true);
        navMeshAgent.updateRotation = true;

        navMeshAgent.angularSpeed = float.MaxValue;
        beq.transform.forward = wanderingFoward;
    }
    #region skill system

    /// <summary>
    /// Ready when at least SkillCoolTime seconds have passed since skillCoolTimeStart for that
    /// skill. Example: started at 10 s with cool time 5 s, ready from 15 s.
    /// </summary>
    bool IsSkillCooledDown(int objectIdx)
    {
        return (Time.time - skillCoolTimeStart[objectIdx]) >= beq.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].SkillCoolTime;
    }

    /// <summary>
    /// Tests the skill's range against the nearer of the player and the alliance target, so a close
    /// ally target can put a skill in range even when the player is far.
    /// </summary>
    bool IsSkillInRange(int objectIdx)
    {
        float distBias = GetPlayerDist();

        if (GetPlayerDist() > GetAllianceDist())
        {
            distBias = GetAllianceDist();
        }

        // Move-condition skills are excluded from range selection. Their range is used for
        // wandering distances instead.
        if (beq.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].Conditions == ECondition.Move)
        {
            return false;
        }

        // Both bounds are inclusive. Example: range 2 to 6, player at 8 and alliance at 5 gives 5,
        // which is in range.
        return (((beq.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].SkillRangeMin <= distBias) && (distBias <= beq.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].SkillRangeMax)) ? true : false);
    }
    #endregion

    /// <summary>
    /// Without waypoints the enemy idles; with any waypoints it enters MoveTrigger. WayPoints must
    /// be non-null.
    /// </summary>
    void EnterIdleOrMoveState()
    {
        if (EnemySpawnPoints.WayPoints.Length == 0)
        {
            // exception case
            ChangeState(FSMState.Idle);
        }
        else
        {
            ChangeState(FSMState.MoveTrigger);
        }
    }

    /// <summary>
    /// True only for an exact, case-sensitive name match.
    /// </summary>
    static bool IsExactNameMatch(GameObject obj)
    {
        if (obj.name == "Role0_SK_Player")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when the name contains the given text anywhere, so any suffix after it is accepted.
    /// </summary>
    static bool IsNameContaining(GameObject obj)
    {
        if (obj.name.Contains("Role0_SK_Alliance_"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Exact, case-sensitive name comparison, like IsExactNameMatch but against a different name.
    /// </summary>
    static bool IsAlternateNameMatch(GameObject obj)
    {
        if (obj.name == "Role0_SK_Corpse")
        {
            return true;
        }

        return false;
    }
}
