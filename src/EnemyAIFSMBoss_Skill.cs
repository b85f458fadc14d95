/*
 * Runs the boss's skill-use coroutines. Skill_Routine plays the skill animation set while counting
 * up from the idle time. It returns to Idle once casting time plus clip length is passed, clearing
 * the current skill when that skill is of SKILL type. AtkApgilityRoutine sends the agent on a dash
 * toward the current target and switches state in the same frame. Both index the skill table by
 * CurSkillID, so it must be a valid index on entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

#region ActorSkill
public partial class EnemyAIFSMBoss : EnemyAIFSM
{
    public IEnumerator Skill_Routine()
    {
        int index = 0;
        EnemyBasicAnimationSetData playeratkapgilityAni = enemyActor.MineProperty.AnimSet.AnimSetData[4];

        float[] eveladtime = new float[]
        { 
            playeratkapgilityAni.beginFrame[0] * 0.033333f,
            playeratkapgilityAni.beginFrame[1] * 0.033333f 
        };

        // idleAccTime starts at IdleTime and counts up each frame. With Casting 1.5 and an
        // animation length of 2, it exits once idleAccTime exceeds 3.5.
        idleAccTime = aiProbSet.IdleTime;// 생성값으로 나오게

        AnimationState atkapgilityanistate = anim[enemyActor.MineProperty.AnimSet.AnimSetData[4].animation[chaseAnimationIdx].name];

        EnemySkillInfoSData skillData = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];
        
        int skillCastingCount = 0;
        while (true)
        {
            // Stops at the first skill with a Move condition, so MoveVibration runs at most once
            // per frame.
            for (index = 0; index < enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length; ++index)
            {
                if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[index].Conditions == ECondition.Move)
                {
                    MoveVibration();
                    break;
                }
            }

            if (InGameInitializer.Instance.PlayerActorInst.IsDead == true || playerActor.IsCinematic == true)
            {
                ChangeState(FSMState.Idle);
                break;
            }

            // In non-stop loop mode a SKILL-type skill ends at once, before its time runs out.
            if (isNonStopLoop == true && skillData.EType3 == EAttack.SKILL)
            {
                enemyActor.MineProperty.CurSkillID = -1;

                ChangeState(FSMState.Idle);
                break;
            }

            // The check comes before this frame's increment, so the exit happens on the first
            // frame after the sum has already been exceeded.
            if (skillData.Casting + enemyActor.MineProperty.AnimSet.AnimSetData[4].animation[chaseAnimationIdx].length < idleAccTime)
            {
                
                if (skillData.EType3 == EAttack.SKILL)
                {
                    enemyActor.MineProperty.CurSkillID = -1;
                }

                    ++skillCastingCount;

                ChangeState(FSMState.Idle);
                break;
            }

            enemyActor.FireEffSyncAnim(ref playeratkapgilityAni, ref atkapgilityanistate, ref chaseEffElapsed, ref chaseEffFired, ref eveladtime);
            
            idleAccTime += Time.deltaTime;

            yield return null;
        }
    }

    public IEnumerator AtkApgilityRoutine()
    {
        EnemyBasicAnimationSetData playeratkapgilityAni = enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.AttackApproach];

        float[] eveladtime = new float[]
        { 
            playeratkapgilityAni.beginFrame[0] * 0.033333f,
            playeratkapgilityAni.beginFrame[1] * 0.033333f 
        };
        
        AnimationState atkapgilityanistate = anim[playeratkapgilityAni.animation[chaseAnimationIdx].name];

        EnemySkillInfoSData skillData = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];
        
        Vector3 forwardVec = Vector3.zero;
        Vector3 target = CurrentTargetActor.transform.position;
        // Local position of the first child's first child; its z value adds to the dash length.
        Vector3 dash = enemyActor.transform.GetChild(0).GetChild(0).localPosition;

		forwardVec = CurrentTargetActor.transform.position - enemyActor.transform.position;
        forwardVec = forwardVec.normalized;

        // ConditionForce.x of 4 and dash.z of 1 put the dash point 5 units toward the target. That
        // point is then snapped to the navmesh within 5 units, or the dash is dropped for Chasing.
        Vector3 dashTarget = forwardVec * (skillData.ConditionForce.x + dash.z) + enemyActor.transform.position;

        NavMeshHit hit;
        if( !NavMesh.SamplePosition(dashTarget, out hit, 5.0f, NavMesh.AllAreas) )
        {
            ChangeState(FSMState.Chasing);
            yield break;
        }
        target = hit.position;

        // The destination is set only when no path is still being computed.
        if (false == navMeshAgent.pathPending)
        {
            if (target.x != Mathf.Infinity)
            {
                navMeshAgent.destination = target;
            }
        }

        for (int i = 0; i < enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length; ++i)
        {
            if( enemyActor.MineProperty.SkillInfoSet.SkillInfoData[ i ].Conditions == ECondition.Move )
            {
                MoveVibration();
                break;
            }
        }

        // The routine doesn't wait for the agent to arrive. It changes state in the same frame the
        // destination is set, and it clears the skill unless the player is dead or in a cinematic.
        if (InGameInitializer.Instance.PlayerActorInst.IsDead == true || playerActor.IsCinematic == true)
        {
            ChangeState(FSMState.Idle);
        }
        else
        {
            enemyActor.MineProperty.CurSkillID = -1;
            ChangeState(FSMState.Chasing);
        }

        yield break;
    }
}

#endregion // ActorSkill
