using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The start of the general monster AI: StartAI takes the actor's sets, sizes the skill
/// cooldowns and chances, sets the skill filters and enters Idle (or MoveTrigger when the zone
/// has waypoints). beq is the name some parts use for the same actor as enemyActor.
/// </summary>
public partial class EnemyAIFSMGeneral
{
    private EnemyActor beq { get { return enemyActor; } }

    public override void StartAI()
    {
        enemyActor = GetComponent<EnemyActor>();
        aiSet = enemyActor.MineProperty.AISet;
        aiProbSet = enemyActor.MineProperty.AIProbSet;
        totalset = enemyActor.TotalSet;
        currentTargetActor = null;

        navMeshAgent.updateRotation = true;
        navMeshAgent.angularSpeed = float.MaxValue;
        navMeshAgent.acceleration = float.MaxValue;
        navMeshAgent.stoppingDistance = 0f;

        CapsuleCollider myCapsule = enemyActor.GetComponentInChildren<CapsuleCollider>();
        if (null != myCapsule)
        {
            m_fMyCapsuleRadius = myCapsule.radius;
            navMeshAgent.radius = myCapsule.radius;
        }
        if (null != playerActor)
        {
            CapsuleCollider playerCapsule = playerActor.GetComponentInChildren<CapsuleCollider>();
            if (null != playerCapsule)
                m_fPlayerActorCapsuleRadius = playerCapsule.radius;
        }

        anim = enemyActor.ModelPref.animation;
        anim.Stop();

        EnemySpawnPoints = enemyActor.enemyZone;

        constDictConditionPriority = new Dictionary<ECondition, ConditionPriority>();
        constDictConditionPriority.Add(ECondition.BlowUp, ConditionPriority.BlowUp);
        constDictConditionPriority.Add(ECondition.KnockDown, ConditionPriority.KnockDown);
        constDictConditionPriority.Add(ECondition.KnockBack, ConditionPriority.KnockBack);
        constDictConditionPriority.Add(ECondition.Stiff, ConditionPriority.Stiff);

        // Every skill starts ready: a 3 s cooldown starts at -3.
        EnemySkillInfoSData[] skills = enemyActor.MineProperty.SkillInfoSet.SkillInfoData;
        skillCoolTimeStart = new float[skills.Length];
        skillProbs = new float[skills.Length];
        skillDepth = new int[skills.Length];
        for (int i = 0; i < skills.Length; ++i)
        {
            skillCoolTimeStart[i] = -skills[i].SkillCoolTime;
            skillProbs[i] = skills[i].SkillRate;
            skillDepth[i] = (int)skills[i].SkillDepth;
        }

        // A skill can be picked once it has cooled down and its range holds the nearer target.
        dgCondArr = new EXPHelper.dgGenericProbCondition[2];
        dgCondArr[0] = IsSkillCooledDown;
        dgCondArr[1] = IsSkillInRange;

        createdPosition = enemyActor.transform.position;
        loadAIComplete = true;
        isStartAI = true;

        EnterIdleOrMoveState();
    }
}
