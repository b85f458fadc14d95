/*
 * Copies the AI tuning values of a MonsterData record onto the EnemyAISet found under an enemy
 * object, and back again. EnemyDBSetSerialize and EnemyDBSetApply both lead into AISetSerialize,
 * and the latter also honours the object's EnemyTotalSet opt-out flag. AISetSaveToMonsterData runs
 * the same field list in reverse. Integer flags become booleans by testing for a value above zero,
 * and integer codes become enum members by direct casts, so both directions must keep the same
 * field list to round-trip.
 */
using UnityEngine;

/// <summary>
/// DB와 AISet간 역직렬화/직렬화 (serialize/unserialize) 기능을 모아놓은 스크립트입니다.
/// </summary>
public class EnemyDBSetSerilizer
{
    #region serialize

    /// <summary>
    /// 전달한 MonsterData의 정보를 오브젝트의 EnemyAISet에 입력합니다.
    /// </summary>
    /// <param name='goEnemy'> 정보가 입력될 오브젝트(자식에 EnemyAISet가 존재해야합니다)</param>
    /// <param name='md'> 입력할 몬스터 data</param>
    public static void EnemyDBSetSerialize(GameObject goEnemy, MonsterData md)
    {
        // A null record leaves the object untouched.
        if (md == null)
            return;

        AISetSerialize(goEnemy, md);

        return;
    }


    #endregion

	#region unserialize

    public static void EnemyDBSetApply(GameObject goEnemy, MonsterData md)
    {
        // Skips the copy when the record is null or when m_bDontDBSet is set on the EnemyTotalSet.
        // That component is read from goEnemy itself, not from its children.
        if (md == null || goEnemy.GetComponent<EnemyTotalSet>().m_bDontDBSet)
            return;

        AISetSerialize(goEnemy, md);

        return;
    }

    public static void AISetSerialize(GameObject goTotalSet, MonsterData md)
    {
        // Objects that are inactive, or that sit under an inactive parent, are left unchanged.
        if (!goTotalSet.activeInHierarchy)
            return;

        // Takes the first EnemyAISet found on this object or its descendants, checking this object
        // first.
        EnemyAISet csAISet = goTotalSet.GetComponentInChildren<EnemyAISet>();

        csAISet.SpeedWalk = md.Speed_Walk;
		csAISet.SpeedRun = md.Speed_Run;
		csAISet.SpeedCompulusion = md.Speed_Compulusion;
		csAISet.AttackDelay = md.Attack_Delay;
        // Any positive value means true and 0 or a negative value means false. For example, 2
        // becomes true and is saved back as 1 by AISetSaveToMonsterData.
        if (md.Not_Ragdoll > 0)
            csAISet.NotRagdoll = true;
        else
            csAISet.NotRagdoll = false;
        csAISet.IdleTimeMin = md.Idle_Time_Min;
		csAISet.IdleTimeMax = md.Idle_Time_Max;
		csAISet.WanderingDistance = md.Wandering_Distance;
		csAISet.PlayerSeachRange = md.Player_Seach_Range;
		csAISet.PlayerMissingRange = md.Player_Missing_Range;
		csAISet.AttackRangeMin = md.Attack_Range_Min;
		csAISet.AttackRangeMax = md.Attack_Range_Max;
		csAISet.RearChaseDistance = md.Rear_Chase_Distance;
		csAISet.RearChaseDistanceBack = md.Rear_Chase_Distance_Back;
		csAISet.CallEnemyDamageCount = md.Call_Enemy_Damage_Count;
		csAISet.EnemyCountMin = md.Enemy_Count_Min;
		csAISet.EnemyCountMax = md.Enemy_Count_Max;
		// If the record holds a fractional value, the int conversion drops the fraction, so 49.9
		// becomes 49. The save direction assigns the value back without conversion.
		csAISet.CallEnemyDamageHpPercent = (int)md.Call_Enemy_Damage_Hp_Percent;
		csAISet.EnemyHpPercentMin = md.Enemy_Hp_Percent_Min;
		csAISet.EnemyHpPercentMax = md.Enemy_Hp_Percent_Max;
        if (md.Ignore_Call_Enemy > 0)
            csAISet.IgnoreCallEnemy = true;
        else
            csAISet.IgnoreCallEnemy = false;
        if (md.Is_Search_Priority_Player > 0)
            csAISet.isSearchPriorityPlayer = true;
        else
            csAISet.isSearchPriorityPlayer = false;
        if (md.Is_Fight_Priority_Player > 0)
            csAISet.isFightPriorirtyPlayer = true;
        else
            csAISet.isFightPriorirtyPlayer = false;
        if (md.Is_Waypoint_Ignore > 0)
            csAISet.isWaypointIgnore = true;
        else
            csAISet.isWaypointIgnore = false;
        
        // Enum casts do not validate, so a code with no matching member is stored as that raw
        // number.
        csAISet.AInvokingDangerType = (EnemyAISet.InvokingDangerType)md.AInvoking_Danger_Type;

		csAISet.AIFSMType = (EnemyAISet.AIType)md.AIFSMType;
		
		csAISet.enemyType = (EnemyAISet.EnemyType)md.Enemy_Type;

        csAISet.ScoreType = (EnemyAISet.AIScoreType)md.Score_Type;
	
		csAISet.AbilityType = (EnemyAISet.AIAbilityType)md.Ability_Type;
    }


    #endregion
	
    #region tool_method

    /// <summary>
    /// Writes csAISet's values into md in place and returns that same md. A null csAISet returns md
    /// unchanged. Otherwise md must not be null.
    /// </summary>
    static public MonsterData AISetSaveToMonsterData(EnemyAISet csAISet, MonsterData md)
    {
        if (csAISet == null)
        {
            return md;
        }

        md.Speed_Walk = csAISet.SpeedWalk;
        md.Speed_Run = csAISet.SpeedRun;
        md.Speed_Compulusion = csAISet.SpeedCompulusion;
        md.Attack_Delay = csAISet.AttackDelay;
        // Booleans are saved as 1 or 0, which the greater-than-zero test used when loading turns
        // back into the same value.
        if (csAISet.NotRagdoll == true)
            md.Not_Ragdoll = 1;
        else
            md.Not_Ragdoll = 0;
        md.Idle_Time_Min = csAISet.IdleTimeMin;
        md.Idle_Time_Max = csAISet.IdleTimeMax;
        md.Wandering_Distance = csAISet.WanderingDistance;
        md.Player_Seach_Range = csAISet.PlayerSeachRange;
        md.Player_Missing_Range = csAISet.PlayerMissingRange;
        md.Attack_Range_Min = csAISet.AttackRangeMin;
        md.Attack_Range_Max = csAISet.AttackRangeMax;
        md.Rear_Chase_Distance = csAISet.RearChaseDistance;
        md.Rear_Chase_Distance_Back = csAISet.RearChaseDistanceBack;
        md.Call_Enemy_Damage_Count = csAISet.CallEnemyDamageCount;
        md.Enemy_Count_Min = csAISet.EnemyCountMin;
        md.Enemy_Count_Max = csAISet.EnemyCountMax;
        md.Call_Enemy_Damage_Hp_Percent = csAISet.CallEnemyDamageHpPercent;
        md.Enemy_Hp_Percent_Min = csAISet.EnemyHpPercentMin;
        md.Enemy_Hp_Percent_Max = csAISet.EnemyHpPercentMax;
        if (csAISet.IgnoreCallEnemy == true)
            md.Ignore_Call_Enemy = 1;
        else
            md.Ignore_Call_Enemy = 0;
        if (csAISet.isSearchPriorityPlayer == true)
            md.Is_Search_Priority_Player = 1;
        else
            md.Is_Search_Priority_Player = 0;
        if (csAISet.isFightPriorirtyPlayer == true)
            md.Is_Fight_Priority_Player = 1;
        else
            md.Is_Fight_Priority_Player = 0;
        if (csAISet.isWaypointIgnore == true)
            md.Is_Waypoint_Ignore = 1;
        else
            md.Is_Waypoint_Ignore = 0;
        
        // Enum members are saved as their underlying integer codes, and the loading casts turn
        // these back into the same members.
        md.AInvoking_Danger_Type = (int)csAISet.AInvokingDangerType;

        md.AIFSMType = (int)csAISet.AIFSMType;

        md.Enemy_Type = (int)csAISet.enemyType;

        md.Score_Type = (int)csAISet.ScoreType;

        md.Ability_Type = (int)csAISet.AbilityType;

        return md;
    }

	#endregion

}
