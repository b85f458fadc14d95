/*
 * Drives an enemy through a set of behaviour states. Most states have a Begin and End hook plus a
 * coroutine that is started and stopped by name. ChangeState is the switch point: it closes the
 * current state, stores the new one, then opens it. The counter-attack and escape hooks shown here
 * also enter their states through it. Targeting alternates between the player and the nearest live
 * object tagged "ContentBoss". The distance helpers write currentTargetActor or giantActor as a
 * side effect, so later reads depend on which helper ran last. Animation picks use
 * cumulative-threshold random rolls, and a cloud-control time window makes the chase coroutine
 * exit early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class EnemyAIFSMGeneral : EnemyAIFSM
{
    public event OnEnemyDestroyDelegate OnEmenyDestroy;

    /// <summary>
    /// Current state. ChangeState reads it to pick which End hook and coroutine to stop before
    /// overwriting it.
    /// </summary>
    private FSMState state;
    private Animation anim;
    private EnemyAISet aiSet;
    private EnemyAIProbSet aiProbSet;
    /// <summary>
    /// Nearest live "ContentBoss" actor found by GetAllianceDist, which clears it first, so it is
    /// null when none is alive. AroundMoveEnd, ChasingEnd and RearChasingProc read it.
    /// </summary>
    private EnemyActor currentTargetActor;
    /// <summary>
    /// Nearest live "ContentBoss" actor found by GetGiantDist. Unlike currentTargetActor it is
    /// never cleared there, so it keeps its last value when no candidate is alive.
    /// </summary>
    private EnemyActor giantActor;
    private Vector3 createdPosition;
    private float randDuration;
    private bool isRecogPlayer;
    private float idleAccTime;
    private Vector3 wanderingFoward;
    private Vector3 wanderingPrevPos;
    private float wanderingAccTime;
    private Vector3 navPrevForwardDir;
    private float attackRateAccTime;
    /// <summary>
    /// Per-skill time stamps indexed by skillDecisionIdx. ChangeAttackAnim writes Time.time into
    /// the slot when a skill starts.
    /// </summary>
    private float[] skillCoolTimeStart;
    /// <summary>
    /// The reset loops in RearChasingProc write indices 0 to SkillType.MAX_ - 1, so the array must
    /// hold at least that many entries. Entry 0 gates the player attack check there.
    /// </summary>
    private float[] skillProbs;
    private int[] skillDepth;
    private int deathingAnimIdx;
    private float deathingStartTime;
    private FadingEnemyRecur fadingRecur;
    private bool isDeathingFade;
    private EnemyZone EnemySpawnPoints;
    private EXPHelper.dgGenericProbCondition[] dgCondArr;
    private EXPHelper.dgGenericProbCondition[] dgCondArr2;
    private bool useNextSkill;
    private bool loadAIComplete;
    private int nIgnoreSkillidx;
    private EnemyTotalSet totalset;
    private PlayerSkillInfo[] enemyMoreSkill;
    private float[] moreskillCoolTimeStart;
    private float[] moreskillProbs;
    private UILabel lbDistance;
    private Coroutine PlayDelayedSkillEffCorPtr;

    /// <summary>
    /// Compares the centre distance with the sum of both capsule radii plus a 0.05 margin, so true
    /// means the capsules touch or nearly touch. Example: radii 0.5 and 0.4 give a threshold of
    /// 0.95. Full 3D positions are used, so a height difference adds to the distance.
    /// </summary>
    public bool CheckTooClosePlayer()
    {
        Vector3 vMyBodyPos = gameObject.transform.position;
        Vector3 vPlayerBodyPos = playerActor.transform.position;

        if ((vPlayerBodyPos - vMyBodyPos).magnitude < (m_fPlayerActorCapsuleRadius + m_fMyCapsuleRadius + 0.05f))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Only records the window and changes no state. IsCCAfterConditionState later measures the
    /// time elapsed since m_fCCStartTime against m_fCCDurationTime.
    /// </summary>
    public void SetCloudControl(int nType, float fDurationTime)
    {
        m_nCloudControlType = nType;
        m_fCCStartTime = Time.time;
        m_fCCDurationTime = fDurationTime;
    }

    /// <summary>
    /// True only while a type other than None is set and fewer than m_fCCDurationTime seconds have
    /// passed since SetCloudControl. The type is not reset here, so once the window ends the result
    /// is false on time alone. Example: duration 5 set at time 10 stays true until just before 15.
    /// </summary>
    private bool IsCCAfterConditionState()
    {

        if ((EnemyCC_Type)m_nCloudControlType == EnemyCC_Type.None)
            return false;

        if (Time.time - m_fCCStartTime < m_fCCDurationTime)
            return true;
        else
        return false;
    }

    /// <summary>
    /// Two-phase transition: the first switch ends the old state with its hook and then stops its
    /// named coroutine, and the second switch stores and starts the new one. Unity's string
    /// StopCoroutine only stops coroutines started with the same string, so Begin cases must keep
    /// using the matching name. Re-entering the current state ends and restarts it. Deathing has no
    /// End case and None has no Begin case.
    /// </summary>
    public void ChangeState(FSMState stateWill)
    {
        switch (state)
        {
            default:
            case FSMState.None:
                break;
            case FSMState.Spawn:
                SpawnEnd();
                StopCoroutine("SpawnProc");
                break;
            case FSMState.Idle:
                IdleEnd();
                StopCoroutine("IdleProc");
                break;
            case FSMState.AttackIdle:
                AttackIdleEnd();
                StopCoroutine("AttackIdleProc");
                break;
            case FSMState.Wandering:
                WanderingEnd();
                StopCoroutine("WanderingProc");
                break;
            case FSMState.Chasing:
                ChasingEnd();
                StopCoroutine("ChasingProc");
                StopCoroutine("RearChasingProc");
                break;
            case FSMState.Attacking:
                AttackingEnd();
                // Both names are stopped here, while the second switch starts only AttackingProc.
                StopCoroutine("Attacking");
                StopCoroutine("AttackingProc");
                break;
            case FSMState.Fleeing:
                FleeingEnd();
                StopCoroutine("FleeingProc");
                break;
            case FSMState.Condition:
                ConditionEnd();
                StopCoroutine("ConditionProc");
                break;
            case FSMState.CloudControlled:
                CloudControlledEnd();
                StopCoroutine("CloudControlledProc");
                break;
            case FSMState.MoveTrigger:
                MoveTriggerEnd();
                StopCoroutine("MoveTriggerProc");
                break;
            // PostAttack_Away, Escape and AroundMove all run CoStepBackForce, so leaving any of
            // them stops that shared coroutine.
            case FSMState.PostAttack_Away:
                PostAttack_AwayEnd();
                StopCoroutine("CoStepBackForce");
                break;
            case FSMState.Escape:
                EscapeEnd();
                StopCoroutine("CoStepBackForce");
                break;
            case FSMState.AroundMove:
                AroundMoveEnd();
                StopCoroutine("CoStepBackForce");
                break;

            case FSMState.BossAppear:
                bossAppearEnd();
                StopCoroutine("bossAppearProc");
                break;


        }
        
        // The new state is stored before its Begin hook runs, so Begin code and the coroutines see
        // the new value.
        state = stateWill;
        int randSum = 0;
        int rand=0;

        switch (state)
        {
            case FSMState.Spawn:
                SpawnBegin();
                StartCoroutine("SpawnProc");
                break;
            case FSMState.Idle:
                IdleBegin();
                StartCoroutine("IdleProc");
                break;
            case FSMState.AttackIdle:
                AttackIdleBegin();
                StartCoroutine("AttackIdleProc");
                break;
            case FSMState.Wandering:
                WanderingBegin();
                StartCoroutine("WanderingProc");
                break;
            case FSMState.Chasing:
                ChasingBegin();

                // Without an AI probability set, the enemy takes the forward chase.
                if (null != aiProbSet)
                {
                    randSum = aiProbSet.ChasePercent + aiProbSet.RearChasePercent;
                    if (0 < randSum)
                    {
                        // Weighted pick between the forward and rear approach. The int Range upper
                        // bound is exclusive, so rand runs from 0 to randSum inclusive. Example:
                        // 70 and 30 give rand 0..100; values 0..70 start ChasingProc and 71..100
                        // start RearChasingProc, so the forward side gets one extra value.
                        rand = UnityEngine.Random.Range(0, randSum + 1);

                        // 전방 어프로치
                        if ((aiProbSet.ChasePercent >= rand))
                            StartCoroutine("ChasingProc");
                        // 후방 어프로치
                        else if ((aiProbSet.ChasePercent + aiProbSet.RearChasePercent >= rand))
                            StartCoroutine("RearChasingProc");
                    }
                }else
                    StartCoroutine("ChasingProc");
                break;
            case FSMState.Attacking:
                AttackingBegin();
                StartCoroutine("AttackingProc");
                break;
            case FSMState.Fleeing:
                FleeingBegin();
                StartCoroutine("FleeingProc");
                break;
            case FSMState.Condition:
                ConditionBegin();
                StartCoroutine("ConditionProc");
                break;
            case FSMState.CloudControlled:
                CloudControlledBegin();
                StartCoroutine("CloudControlledProc");
                break;
            case FSMState.MoveTrigger:
                MoveTriggerBegin();
                StartCoroutine("MoveTriggerProc");
                break;
            case FSMState.Deathing:
                DeathingBegin();
                StartCoroutine("DeathingProc");
                break;
            case FSMState.PostAttack_Away:
                PostAttack_AwayBegin();
                StartCoroutine("CoStepBackForce");
                break;
            case FSMState.Escape:
                EscapeBegin();
                StartCoroutine("CoStepBackForce");
                break;
            case FSMState.AroundMove:
                AroundMoveBegin();
                StartCoroutine("CoStepBackForce");
                break;
            case FSMState.BossAppear:
                bossAppearBegin();
                StartCoroutine("bossAppearProc");
                break;

        }
    }

    public FSMState GetCurrentState()
    {
        return state;
    }

    /// <summary>
    /// Joins consecutive points into a polyline. Null or fewer than two points draw nothing.
    /// </summary>
    void DrawLines(Vector3[] pot)
    {
        if (pot == null) return;

        for (int j = 0; j < pot.Length - 1; j++)
            Gizmos.DrawLine(pot[j], pot[j + 1]);
    }

    public Vector3[] AroundPos; //For DrawLine Test!;
    public GameObject AroundTarget;
    GUIStyle LabelStyle;
    /// <summary>
    /// Editor gizmo hook that draws AroundPos in red only while the state is AroundMove.
    /// </summary>
    private void OnDrawGizmos ()
    {
        if (LabelStyle == null)
        {
            LabelStyle = new GUIStyle();
            LabelStyle.fontSize = 18;
            LabelStyle.normal.textColor = Color.white;
        }

        if (state == EnemyAIFSMGeneral.FSMState.AroundMove)
        {
            Gizmos.color = Color.red;
            DrawLines(AroundPos);
        }
    }

    /// <summary>
    /// Escapes that have succeeded so far. Action_Escape stops rolling once this reaches
    /// aiProbSet.EscapeMaxCount.
    /// </summary>
    private int iCurrEscapeCount;
    /// <summary>
    /// Successful HP counter-attacks, capped by HPCounterAttackMaxCount in Action_HPCounterAttack.
    /// </summary>
    private int iCurrHPCounterAttack;

    /// <summary>
    /// Stops the nav agent and turns the enemy on the horizontal plane toward either the player or
    /// currentTargetActor. With isSearchPriorityPlayer set, the target wins only when the player is
    /// beyond PlayerSeachRange; otherwise it wins when the nearest live "ContentBoss" is closer
    /// than the player. The priority branch does not call GetAllianceDist, so currentTargetActor is
    /// whatever an earlier call left.
    /// </summary>
    private void AroundMoveEnd()
    {
        bool isChaseBoss = false;

        if (aiSet.isSearchPriorityPlayer)
        {
            if (enemyActor.MineProperty.AISet.PlayerSeachRange < GetPlayerDist())
                isChaseBoss = true;
        }
        else
        {

            // GetAllianceDist also refreshes currentTargetActor, and the facing code below relies
            // on that.
            if (GetAllianceDist() < GetPlayerDist())
                isChaseBoss = true;
        }

        navMeshAgent.Stop(true);

        Vector3 forToPlayer = playerActor.transform.position - enemyActor.transform.position;
        if (isChaseBoss && currentTargetActor != null)
            forToPlayer = currentTargetActor.transform.position - enemyActor.transform.position;

        // Normalize, drop y, then normalize again, so forward becomes a horizontal unit vector
        // even when the target stands higher or lower.
        forToPlayer.Normalize();
        forToPlayer.y = 0.0f;
        enemyActor.transform.forward = forToPlayer.normalized;

    }

    /// <summary>
    /// Scans every GameObject tagged "ContentBoss", skips ones without an EnemyActor or already
    /// dead, and keeps the nearest. The value 10000 means nothing has been found yet and is also
    /// returned when no candidate survives. The winner's child CapsuleCollider radius is cached for
    /// the surface-distance maths. Because of the &gt;= test, the later of two equally near
    /// candidates wins.
    /// </summary>
    private float GetAllianceDist()
    {
        // 강제 보스 구현
        GameObject[] Gians = GameObject.FindGameObjectsWithTag("ContentBoss");
        float fReturnDist = 10000.0f;
        float fDist = 0.0f;
        EnemyActor Gian   = null;

        // Clearing first means a failed search leaves both references null rather than pointing at
        // an earlier target.
        currentTargetActor = enemyActor.EnemyTargetActor = null;

        for (int i = 0; i < Gians.Length; i++)
        {
            Gian = Gians[i].GetComponent<EnemyActor>();
            if (null == Gian) continue;

            if (Gian.IsDead) continue;
            fDist = (Gians[i].transform.position - enemyActor.transform.position).magnitude;
            if (fReturnDist == 10000.0f)
            {
                fReturnDist = fDist;
                enemyActor.EnemyTargetActor = currentTargetActor = Gian;
                // The winner must have a CapsuleCollider among its children. Its radius feeds the
                // target distance calculation in RearChasingProc.
                m_fTargetActorCapusleRadius = currentTargetActor.GetComponentInChildren<CapsuleCollider>().radius;
            }
            else if(fReturnDist >= fDist)
            {
                fReturnDist = fDist;
                enemyActor.EnemyTargetActor = currentTargetActor = Gian;
                m_fTargetActorCapusleRadius = currentTargetActor.GetComponentInChildren<CapsuleCollider>().radius;
            }
            Gian = null;
        }
        return fReturnDist;
    }

    /// <summary>
    /// Uses the same nearest search as GetAllianceDist, but writes only giantActor and touches
    /// neither currentTargetActor nor the cached radius.
    /// </summary>
    private float GetGiantDist()
    {
        // 강제 보스 구현
        GameObject[] Gians = GameObject.FindGameObjectsWithTag("ContentBoss");
        float fReturnDist = 10000.0f;
        float fDist = 0.0f;
        EnemyActor Gian = null;
        for (int i = 0; i < Gians.Length; i++)
        {
            Gian = Gians[i].GetComponent<EnemyActor>();
            if (null == Gian) continue;

            if (Gian.IsDead) continue;
            fDist = (Gians[i].transform.position - enemyActor.transform.position).magnitude;
            if (fReturnDist == 10000.0f)
            {
                fReturnDist = fDist;
                giantActor = Gian;
             }
            else if (fReturnDist >= fDist)
            {
                fReturnDist = fDist;
                giantActor = Gian;
            }
            Gian = null;
        }
        return fReturnDist;
    }
    /// <summary>
    /// Fetches the player from InGameInitializer when the reference is missing, then returns the
    /// full 3D centre distance.
    /// </summary>
    private float GetPlayerDist()
    {
        if (playerActor == null)
        {
            playerActor = InGameInitializer.Instance.PlayerActorInst;
        }

        float fDist = (playerActor.transform.position-enemyActor.transform.position).magnitude;
        return fDist;
    }

    /// <summary>
    /// Indexes the animation set by the enum's integer value, so the enum order must match the
    /// order of AnimSetData.
    /// </summary>
    private EnemyBasicAnimationSetData GetCurrentAnimSetData(EnemyBasicAnimationSetData.Type aType)
    {
        return enemyActor.MineProperty.AnimSet.AnimSetData[(int)aType];
    }

    // firstProb : 0 ~ 1 평등, 0 초과 ~ 1 미만까지, 첫번째 들은 유니크 한 확률이 적용된다.
    private string ChangeAnimRandomArray(float firstProb, AnimationClip[] anims, out int index, Boolean _bBlend = true)
    {
        // Empty input plays nothing and returns an empty string with index 0.
        if (anims.Length == 0)
        {
            index = 0;
            return string.Empty;
        }

        float prefProb = 0.0f;
        // A firstProb of 0 means an even split, so with 4 clips every clip gets 0.25.
        if (firstProb == 0.0f)
            prefProb = 1.0f / anims.Length;
        else
            prefProb = firstProb;

        // One threshold per clip; the expression equals anims.Length.
        float[] randValues = new float[1 + anims.Length - 1];

        for (int i = 0; i < randValues.Length; i++)
        {
            if (i == 0)
                randValues[i] = prefProb;
            else
            {
                // Each other clip gets (1 - first) / (n - 1), so the thresholds reach 1. Example:
                // 4 clips with firstProb 0.4 give 0.4, 0.6, 0.8, 1.0.
                randValues[i] = (1.0f - prefProb) / (anims.Length - 1);
                randValues[i] += randValues[i - 1];
            }
        }

        // A roll past the last threshold falls back to the last clip.
        int playingIndex = randValues.Length - 1;

        // Random.value lies in 0..1, and the first threshold above the roll selects the clip.
        float randomRetValue = UnityEngine.Random.value;

        for (int i = 0; i < randValues.Length; i++)
        {
            if (randValues[i] > randomRetValue)
            {
                playingIndex = i;
                break;
            }
        }

        index = playingIndex;

        // Stopping first makes an already playing clip start fresh instead of continuing.
        if (anim.IsPlaying(anims[playingIndex].name))
            anim.Stop(anims[playingIndex].name);

        // If the Animation component has no state for the clip, nothing plays and an empty string
        // is returned, although index is already set.
        if (anim[anims[playingIndex].name] == null)
            return string.Empty;

        // CrossFade blends from the current clip, while Play switches at once.
        if(_bBlend)
            anim.CrossFade(anims[playingIndex].name);
        else
            anim.Play(anims[playingIndex].name);

        return anims[playingIndex].name;
    }

    /// <summary>
    /// Leaves idle running if any idle clip is already playing, so it only picks a clip when idle
    /// has been interrupted. Otherwise the first clip gets 0.7 and each other clip gets 0.3 divided
    /// by the total clip count, so the thresholds stop short of 1 and the last clip also takes the
    /// remainder. Example with 3 clips: thresholds 0.7, 0.8, 0.9, and rolls of 0.9 or more play
    /// clip 2, giving it 0.2. The pick is stored in idleAnimationIdx.
    /// </summary>
    private void ChangeIdleAnim()
    {
        for (int i = 0; i < enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.IDLE].animation.Length; i++)
        {
            if (anim.IsPlaying(enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.IDLE].animation[i].name))
                return;
        }
        float[] randValues = new float[1 + enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.IDLE].animation.Length - 1];

        for (int i = 0; i < randValues.Length; i++)
        {
            if (i == 0)
                randValues[i] = 0.7f;
            else
            {
                randValues[i] = 0.3f / enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.IDLE].animation.Length;
                randValues[i] += randValues[i - 1];
            }
        }

        idleAnimationIdx = randValues.Length - 1;

        float randomRetValue = UnityEngine.Random.value;

        for (int i = 0; i < randValues.Length; i++)
        {
            if (randValues[i] > randomRetValue)
            {
                idleAnimationIdx = i;
                break;
            }
        }

        if (!anim.IsPlaying(enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.IDLE].animation[idleAnimationIdx].name))
            anim.CrossFade(enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.IDLE].animation[idleAnimationIdx].name);
    }

    /// <summary>
    /// Plays the clip of the skill at skillDecisionIdx, so that index must be set first. The same
    /// Time.time goes into the per-skill cool-time slot and into MineProperty.SkillStartTime.
    /// useNextSkill is then rerolled against NextRate; NextRate 0.25 sets it on roughly a quarter
    /// of calls. The three event checks run after the clip starts.
    /// </summary>
    void ChangeAttackAnim()
    {
        anim.Play(enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].AnimClip.name);
        skillCoolTimeStart[skillDecisionIdx] = enemyActor.MineProperty.SkillStartTime = Time.time;
        useNextSkill = false;

        float rand = UnityEngine.Random.Range(0.0f, 1.0f);
        if (rand <= enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].NextRate)
        {
            useNextSkill = true;
        }

        CheckEventColliderOff();
        CheckEventGameObjectDisable();
        CheckEventMoveGameObject();

    }

    /// <summary>
    /// Spawns the casting area effect for the current skill after the effect's DelayTime.
    /// skillDecisionIdx is read after the wait, so it reflects the skill chosen at that moment. For
    /// non-WIND enemies the effect is sized by the skill's EnableDistance and parented to the drop
    /// target or to the enemy. For WIND it is sized 0 and parented to the target.
    /// </summary>
    private IEnumerator PlayDelayedSkillEff(EnemySkillEffectData skillSetInfoData)
    {
        if (0.0f < skillSetInfoData.DelayTime)
            yield return new WaitForSeconds(skillSetInfoData.DelayTime);

        EnemySkillEffectData eff = skillSetInfoData;
        CastingAreaEffect effPlay;
        Vector3 circleEffPos = Vector3.zero;

        if (enemyActor.MineProperty.EnemyElementState != EnemyTotalSet.ElementKind.WIND)
        {
            effPlay = effPlay = CastingAreaEffect.Instantiate(eff.Name,
                                    Vector3.zero,
                                    Vector3.zero,
                                    enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].EnableDistance);

            // Only this effect is lifted by CastingEffectHeight (0.05) and given the texture
            // array; other effects sit at local zero.
            if ("TargetpointCircleYank" == effPlay.EffectName)
            {
                circleEffPos.y = CastingEffectHeight;

                if (texture2DArray != null)
                    effPlay.SetTexture2DArray(texture2DArray);
            }

            effPlay.transform.parent = eff.IsAdhereDropPos ? enemyActor.TargetPosition : enemyActor.transform;
            effPlay.SetLayerKind(IFUtil.GetLayerStrByLayerNum(enemyActor.ActorLayerKind));
            // Local position is set after parenting, so it is relative to the chosen parent.
            effPlay.transform.localPosition = circleEffPos;
        }
        else
        {
            effPlay = effPlay = CastingAreaEffect.Instantiate(eff.Name,
                                    Vector3.zero,
                                    Vector3.zero,
                                    0.0f);

            // The WIND branch does not reset the local position after parenting.
            effPlay.transform.parent = enemyActor.TargetPosition;
            effPlay.SetLayerKind(IFUtil.GetLayerStrByLayerNum(enemyActor.ActorLayerKind));
        }

        EnemySkillInfo skillInfoSet = enemyActor.MineProperty.SkillInfoSet;

        effPlay.ActivatorEffectTransform = enemyActor.transform;
        // The effect's play time comes from the skill's ExplosionDelayTime.
        effPlay.EffectPlayTime = skillInfoSet.SkillInfoData[skillDecisionIdx].ExplosionDelayTime;

        // Waits one frame, then turns the enemy to the target's forward when the effect adheres to
        // the drop position or the element is WIND.
        yield return 0;
        if (enemyActor.MineProperty.EnemyElementState != EnemyTotalSet.ElementKind.WIND)
        {
            enemyActor.transform.forward = eff.IsAdhereDropPos ? enemyActor.TargetPosition.forward : enemyActor.transform.forward;
        }
        else
        {
            enemyActor.transform.forward = enemyActor.TargetPosition.forward;
        }
    }

    /// <summary>
    /// Heads for a point behind the player, then re-evaluates on every pass. It exits on an active
    /// cloud-control window or death, and falls back to Wandering when the commander is gone or the
    /// player is dead. It switches to Attacking once EnemySkillable allows it. Each pass also
    /// decides between the nearest "ContentBoss" and the player, refreshes the distance label and
    /// re-targets the nav agent. The coroutine leaves only through ChangeState or yield break.
    /// </summary>
    private IEnumerator RearChasingProc()
    {
        enemyActor.transform.rotation = Quaternion.LookRotation(playerActor.transform.position - enemyActor.transform.position);

        // The target point lies PertPlayerDistance behind the player, opposite the player's
        // facing. Example: a player at the origin facing +z with a distance of 2 gives (0,0,-2).
        Vector3 movePos = playerActor.transform.position + (-playerActor.transform.forward * aiSet.PertPlayerDistance);
        RearChasingNavMesh(movePos);

        bool isRearChase = false;

        while (true)
        {
            if (IsCCAfterConditionState())
                yield break;
            if (enemyActor.IsDead)
                yield break;

            enemyActor.TargetPosition = this.playerActor.transform;
            // 플레이어가 죽었을 때
            if (GameInfo.Instance.CommanderExist == false)
            {
                ChangeState(FSMState.Wandering);
                yield break;
            }

            if (playerActor.IsDead)
            {
                ChangeState(FSMState.Wandering);
                yield break;
            }
            bool isChaseGiant = false;

            // With player priority, the boss is chased only when it is within PlayerSeachRange.
            // Otherwise it is chased when the nearest boss is closer than the player or, failing
            // that, within ChaseRange. Only the second branch calls GetAllianceDist, which
            // refreshes currentTargetActor.
            if (aiSet.isSearchPriorityPlayer)
                isChaseGiant = (GetGiantDist() < enemyActor.MineProperty.AISet.PlayerSeachRange);            
            else
            {
                
                isChaseGiant = (GetAllianceDist() < GetPlayerDist());
                if(!isChaseGiant)
                    isChaseGiant = (GetGiantDist() < aiSet.ChaseRange);  
            }

            if (isChaseGiant)
            {
                if (null != currentTargetActor)
                {
                    // 강제 보스 구현
                    enemyActor.IsAttack = enemyActor.EnemySkillable(currentTargetActor);

                    if (enemyActor.IsAttack)
                    {
                        // Before Attacking, this stamps the attack time, clears every skill
                        // weight, selects skill 0 and lets the actor compute cool-times.
                        attackRateAccTime = Time.time;
                        for (int j = 0; j < ((int)SkillType.MAX_); j++)
                        {
                            skillProbs[j] = 0.0f;
                        }

                        skillDecisionIdx = 0;

                        enemyActor.SkillCoolTimeDecision();

                        ChangeState(FSMState.Attacking);
                        yield break;
                    }

                    // Surface-to-surface distance is the centre distance minus both radii and the
                    // 0.05 margin. Example: 3 apart with radii 0.5 and 0.4 gives 2.05.
                    float dist = (currentTargetActor.transform.position - enemyActor.transform.position).magnitude - (m_fTargetActorCapusleRadius + m_fMyCapsuleRadius + 0.05f);
                    yield return 0;
                    UpdateUINameLabelBar(lbDistance, dist);
                    if (IsCCAfterConditionState())
                        yield break;
                    if (enemyActor.IsDead)
                        yield break;

                }
                else
                {
                    // No live target: the player reference is refreshed. With player priority the
                    // chase continues by destination only; otherwise the enemy wanders.
                    playerActor = InGameInitializer.Instance.PlayerActorInst;

                    if (aiSet.isSearchPriorityPlayer == true)
                    {
                        isRearChase = true; ;
                    }
                    else
                    {
                        ChangeState(FSMState.Wandering);
                        yield break;
                    }
                }
            }
            else if (playerActor == null || GameInfo.Instance.CommanderExist == false)
            {
                ChangeState(FSMState.Wandering);
                yield break;
            }
            else
            {
                // 강제 보스 구현
                if ((skillProbs.Length > 0) && (skillProbs[0] > 0))
                {
                    // Runs only when skillProbs[0] is positive. If it does not run, the IsAttack
                    // test below sees the value left from earlier.
                    enemyActor.IsAttack = enemyActor.EnemySkillable(playerActor);
                }

                if (enemyActor.IsAttack)
                {
                    attackRateAccTime = Time.time;
                    for (int j = 0; j < ((int)SkillType.MAX_); j++)
                    {
                        skillProbs[j] = 0.0f;
                    }

                    skillDecisionIdx = 0;

                    enemyActor.SkillCoolTimeDecision(); // 스킬(공격가능한) 쿨타임 계산하여 돌아오기


                    ChangeState(FSMState.Attacking);
                    yield break;
                }

                // Same surface distance, using the player's capsule radius.
                float dist = (playerActor.transform.position - enemyActor.transform.position).magnitude - (m_fPlayerActorCapsuleRadius + m_fMyCapsuleRadius + 0.05f);
                yield return 0;
                UpdateUINameLabelBar(lbDistance, dist);
                if (IsCCAfterConditionState())
                    yield break;
                if (enemyActor.IsDead)
                    yield break;
                else
                    yield return 0;

                // Beyond the enemy's ChaseRange the chase is abandoned for Wandering.
                if (enemyActor.MineProperty.AISet.ChaseRange < dist)
                {
                    ChangeState(FSMState.Wandering);
                    yield break;
                }
            }

            enemyActor.TargetPosition = playerActor.transform;
            Vector3 for2Player;

            if (isRearChase)
            {
                // Uses the player's own MineProperty.AISet.PlayerSeachRange. Beyond it the nav
                // destination is currentTargetActor; within it the destination is the player.
                if (playerActor.MineProperty.AISet.PlayerSeachRange < (enemyActor.transform.position - playerActor.transform.position).magnitude)

                {
                    NavMeshOnlyDestinationSetting(currentTargetActor);
                }
                else
                {
                    NavMeshOnlyDestinationSetting(playerActor);
                }
            }
            else
            {
                if (playerActor.MineProperty.AISet.PlayerSeachRange < (enemyActor.transform.position - playerActor.transform.position).magnitude)
                {
                    // In non-rear mode, RecognitionNavMesh heads for the target and the body is
                    // turned flat toward it.
                    RecognitionNavMesh(currentTargetActor);
                    for2Player = currentTargetActor.transform.position - enemyActor.transform.position;
                    for2Player.Normalize();
                    for2Player.y = 0.0f;
                    enemyActor.transform.forward = for2Player.normalized;
                }
                else
                {
                    RecognitionNavMesh(playerActor);
                }
            }


            yield return 0;
            if (IsCCAfterConditionState())
                yield break;
            if (enemyActor.IsDead)
                yield break;
            else
                yield return 0;
        }
    }

    /// <summary>
    /// Same facing logic as AroundMoveEnd, but with null checks on currentTargetActor, so a missing
    /// target leaves the enemy facing the player.
    /// </summary>
    private void ChasingEnd()
    {
        bool isChaseBoss = false;

        if (aiSet.isSearchPriorityPlayer)
        {
            if (enemyActor.MineProperty.AISet.PlayerSeachRange < GetPlayerDist())
                isChaseBoss = true;
        }
        else
        {

            if (GetAllianceDist() < GetPlayerDist())
                isChaseBoss = true;
        }

        navMeshAgent.Stop(true);

        Vector3 forToPlayer = playerActor.transform.position - enemyActor.transform.position;
        if (isChaseBoss)
        {
            if (currentTargetActor != null)
            {
                if (currentTargetActor.transform != null)
                    forToPlayer = currentTargetActor.transform.position - enemyActor.transform.position;
            }
        }

        forToPlayer.Normalize();
        forToPlayer.y = 0.0f;
        enemyActor.transform.forward = forToPlayer.normalized;

    }

    /// <summary>
    /// Stops all animation and pins the rigidbody velocity to force for endFrame frames, copying it
    /// into playerComboInfo.E_Force. rigidAwake stays false meanwhile, which mutes OnCollisionStay,
    /// and is set true after the last frame. Example: an endFrame of 3 applies the velocity on
    /// three frames.
    /// </summary>
    private IEnumerator StepForce(Vector3 force, float beginFrame, float freeFrame, float endFrame)
    {
        enemyActor.animation.Stop();

        for (int i = 0; i < endFrame; ++i)
        {

            rigidAwake = false;
            Vector3 vec = force;
            playerComboInfo.E_Force = vec;
            this.gameObject.rigidbody.velocity = vec;

            yield return 0;
        }
        rigidAwake = true;
    }

    /// <summary>
    /// Waits until beginFrame frames, counted at 60 per second, have passed since
    /// startDissolveTime; beginFrame 30 means 0.5 s. Then, each frame, it swaps _deathingShader
    /// onto every active renderer in skinned_MeshRenderersSet, sets white colour and velocity, and
    /// drives _Dissolve by Lerp(-1, 1.5, t). The loop ends once 0.75 s have accumulated, so the
    /// last value written stays below 0.875.
    /// </summary>
    private IEnumerator CoRagdollShading(float beginFrame, float frame)
    {
        while (true) // originCoDeath 함수에서 물리 상태가 되면 시간을 카운팅 하니까.
        {
            if (beginFrame <= (Time.time - startDissolveTime) * 60.0f)
                break;
            yield return 0;
        }

        float elapsedTime = 0.0f;
        float LerpTime = 0f;
        while (true)
        {
            elapsedTime += Time.deltaTime;
            if (0 < elapsedTime)
            {
                LerpTime += Time.deltaTime;
                if (0.75f <= LerpTime)
                    break;

                if (LerpTime >= 1)
                    LerpTime = 1.0f;

                Renderer[] l_renderers = this.skinned_MeshRenderersSet;
                if (l_renderers != null)
                {
                    for (int i = 0; i < l_renderers.Length; ++i)
                    {
                        if (null != l_renderers[i])
                        {
                            if (l_renderers[i].gameObject.activeSelf)
                            {
                                for (int j = 0; j < l_renderers[i].materials.Length; j++)
                                {
                                    float transposureAmount = Mathf.Lerp(-1.0f, 1.5f, LerpTime);
                                    l_renderers[i].materials[j].SetFloat("_Dissolve", transposureAmount);

                                    l_renderers[i].materials[j].shader = this._deathingShader;
                                    l_renderers[i].materials[j].color = Color.white;

                                    // Only renderers whose name contains
                                    // SKINNED_RENDERER_MESH_NAME get the cached dissolve texture.
                                    if (l_renderers[i].gameObject.name.Contains(InGameManager.SKINNED_RENDERER_MESH_NAME) == true)
                                    {
                                        // #. 텍스쳐
                                        l_renderers[i].materials[j].SetTexture("_DissolveMap", cachingTexture);
                                    }
                                    // #. 쉐이더 속도 
                                    l_renderers[i].materials[j].SetVector("_Velocity", new Vector4(0.0f, 0.0f, -1.0f, 0.15f));
                                }
                            }

                        }


                    }
                }
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Waits _fTime seconds when positive. Then, if dropItemName has been set, it runs DropItemTime
    /// to completion.
    /// </summary>
    private IEnumerator CoDropItem(float _fTime, Transform _tr)
    {
        if (0.0f < _fTime)
            yield return new WaitForSeconds(_fTime);

        if (false == string.IsNullOrEmpty(dropItemName))
            yield return StartCoroutine(DropItemTime(_tr));
    }

    private IEnumerator CoFindDropItem()
    {
        return CoSetDefaultED();
    }

    /// <summary>
    /// Rolls 0..100 inclusive and fires when the percent is at least the roll, so a percent of 30
    /// succeeds on 31 of 101 values. The separate 0 &lt; test matters, because with 0 a roll of 0
    /// would still pass. On success the configured skill index is set before entering Attacking, so
    /// that state starts with that skill selected.
    /// </summary>
    public override void Action_NoDamageCounterAttack()
    {
        if (null != aiProbSet)
        {
            if(0 < aiProbSet.NoDamageAttackPercent)
            {
                int rand = UnityEngine.Random.Range(0, 101);
                if (aiProbSet.NoDamageAttackPercent >= rand)
                {
                    skillDecisionIdx = aiProbSet.NoDamageAttackSkillIdx;
                    ChangeState(FSMState.Attacking);
                }
            }
        }
    }

    /// <summary>
    /// Same roll as the no-damage hook, using DamageAttackPercent and DamageAttackSkillIdx.
    /// </summary>
    public override void Action_DamageCounterAttack()
    {
        if (null != aiProbSet)
        {
            if (0 < aiProbSet.DamageAttackPercent)
            {
                int rand = UnityEngine.Random.Range(0, 101);
                if (aiProbSet.DamageAttackPercent >= rand)
                {
                    skillDecisionIdx = aiProbSet.DamageAttackSkillIdx;
                    ChangeState(FSMState.Attacking);
                }
            }
        }
    }

    /// <summary>
    /// Tries an escape when fewer than EscapeMaxCount escapes have succeeded, fHPRatio is at or
    /// below EscapeHPRatio and the percent is positive. Example: with a ratio of 0.3, HP 0.25 gets
    /// to roll and HP 0.4 does not. It returns true only when the state changed, and only successes
    /// count toward the cap.
    /// </summary>
    public override bool Action_Escape(float fHPRatio)
    {
        if (null != aiProbSet)
        {
            if (iCurrEscapeCount < aiProbSet.EscapeMaxCount
                && fHPRatio <= aiProbSet.EscapeHPRatio
                && 0 < aiProbSet.EscapePercent)
            {
                int rand = UnityEngine.Random.Range(0, 101);
                if (aiProbSet.EscapePercent >= rand)
                {
                    iCurrEscapeCount += 1;
                    ChangeState(FSMState.Escape);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same gating as Action_Escape, using the HPCounterAttack fields. On success it also selects
    /// HPCounterAttackSkillIdx before entering Attacking.
    /// </summary>
    public override bool Action_HPCounterAttack(float fHPRatio)
    {
        if (null != aiProbSet)
        {
            if (iCurrHPCounterAttack < aiProbSet.HPCounterAttackMaxCount
                && fHPRatio <= aiProbSet.HPCounterAttackHPRatio
                && 0 < aiProbSet.HPCounterAttackPercent)
            {
                int rand = UnityEngine.Random.Range(0, 101);
                if (aiProbSet.HPCounterAttackPercent >= rand)
                {
                    iCurrHPCounterAttack += 1;
                    skillDecisionIdx = aiProbSet.HPCounterAttackSkillIdx;
                    ChangeState(FSMState.Attacking);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The flag is set before ChangeState, so ChasingBegin and the chase coroutines can read it.
    /// </summary>
    public void OnAttackSpecailSkill()
    {
        bUseSpecailSkill = true;
        ChangeState(FSMState.Chasing);
    }

    private float rigidMass = 1.0f;
    private float rigidDamping = .0f;
    /// <summary>
    /// False while StepForce drives the rigidbody and true afterwards. OnCollisionStay only pushes
    /// when it is true.
    /// </summary>
    private bool rigidAwake;

    /// <summary>
    /// Set by OnCollisionStay to a small horizontal push away from a contact.
    /// </summary>
    private Vector3 rigidVelocity;
    private Vector3 rigidForce;
    private Vector3 rigidGravityForce;
    private Vector3 rigidRevision;
    private float rigidYOffset;

    [HideInInspector]
    public bool bPostHitAtkOnce;
    [HideInInspector]
    public bool bPostDamageAtkOnce;

    private static int MAXAROUNDCURVE = 1;
    private static float rigidFriction = 3.0f;
    private static float rigidGravity = -3.0f;
    
    private static float CastingEffectHeight = 0.05f;
    
    private float kDeathFadingTime = 3.0f; // 디졸브 시간

    private bool bComplusionATK;
    private bool bUseSpecailSkill;

    [HideInInspector]
    public bool bRevolve = false;

    List<EnemyActor> enemylist = new List<EnemyActor>();

    /// <summary>
    /// While rigidAwake is true, takes the first contact that is not above the enemy's position
    /// plus rigidYOffset. It sets rigidVelocity to 0.1 along the flat direction away from that
    /// contact. Higher contacts are skipped, and the loop stops after the first usable one.
    /// </summary>
    void OnCollisionStay(Collision collisionInfo)
    {
        if (rigidAwake)
        {
            foreach (ContactPoint Cont in collisionInfo.contacts)
            {
                // Collisions whose other object is this same GameObject are ignored.
                if (collisionInfo.gameObject == base.gameObject)
                    continue;

                if (Cont.point.y > this.transform.position.y + rigidYOffset)
                    continue;

                Vector3 dir = Cont.point - this.gameObject.transform.position;
                dir = -dir.normalized;
                dir.y = 0;
                rigidVelocity = dir * 0.1f;
                break;
            }
        }
    }

    private string strfloat;

    float fTemp;

    private Dictionary<ECondition, ConditionPriority> constDictConditionPriority;
    private Dictionary<ECondition, ConditionPriority> constComboDictConditionPriority;
    private Dictionary<ECondition, ConditionPriority> constDashDictConditionPriority;
    private Dictionary<ECondition, ConditionPriority> constAllianceDictConditionPriority;

    private float[] aroundEffElapsed;
    private bool[] aroundEffFired;
    private int aroundAnimationIdx;
    private bool bEventColliderOff;
    private CapsuleCollider capsuleCollider;

    private Dictionary<string, Transform> EventGameobjectDisableList = new Dictionary<string, Transform>();
    private Dictionary<string, EventMoveGameObjectInfo> EventMoveGameObjectList = new Dictionary<string, EventMoveGameObjectInfo>();

    private int bossApeearSkillIndex = -1;
    private bool bossApeearexist;


    // 연속 재생을 위한 각 Frame별 Check
    private float[] chaseEffElapsed;
    private bool[] chaseEffFired;
    private int chaseAnimationIdx;

    /// <summary>
    /// Index into SkillInfoSet.SkillInfoData and skillCoolTimeStart. The counter-attack hooks and
    /// RearChasingProc set it before entering Attacking.
    /// </summary>
    private int skillDecisionIdx;

    private bool counterAttackedCondition;

    private PlayerComboInfoData playerComboInfo;
    private PlayerSkillInfoSData playerSkillInfo;
    private EnemySkillInfoSData allianceSkillInfo;
    private PlayerDashInfoData playerDashInfo;

    private float beginTimeCondition;

    private bool isConditionAnim;
    private AnimationClip[] animCondition;
    private int animConditionIdx;


    private bool isStandUp;
    private ECondition eCondition = ECondition.MAX_;

    private GameObject afterImageEffectModel;

    private CounterAttackedStunStep counterAttackedStunStep;

    private string dropItemName;

    private float fdeathStartTime;

    private float changeDissolvetTime = 2f;

    private int deathAnimationIdx;
    private Renderer[] skinned_MeshRenderersSet;

    /// <summary>
    /// Reference time for the start delay in CoRagdollShading.
    /// </summary>
    private float startDissolveTime;

    private float[] idleEffElapsed;
    private bool[] idleEffFired;
    /// <summary>
    /// Written by ChangeIdleAnim with the chosen idle clip.
    /// </summary>
    private int idleAnimationIdx;

    [HideInInspector]
    public bool foundPlayer;


    // Move Triger
    private float[] MoveTriggerEffElapsed;
    private bool[] MoveTriggerEffFired;
    private int MoveTriggerAnimationIdx;
    // Move Triger End




    private float[] wanderEffElapsed;
    private bool[] wanderEffFired;
    private int wanderAnimationIdx;

    private bool bAgaintAttack;

    private float deathingFadeStartTime;

    private float m_fCCDurationTime = 5.0f; // 5초
    /// <summary>
    /// Time.time recorded by SetCloudControl; IsCCAfterConditionState measures elapsed time from
    /// it.
    /// </summary>
    private float m_fCCStartTime;
    /// <summary>
    /// Holds an EnemyCC_Type value as an int. None disables the window check.
    /// </summary>
    private int m_nCloudControlType;

    private string m_strPoolName;
    private GameObject m_goCCEffect;

    /// <summary>
    /// Capsule radii that turn centre distances into surface gaps in CheckTooClosePlayer and
    /// RearChasingProc. GetAllianceDist refreshes the target radius.
    /// </summary>
    private float m_fMyCapsuleRadius;
    private float m_fPlayerActorCapsuleRadius;
    private float m_fTargetActorCapusleRadius;
}
