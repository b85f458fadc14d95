using UnityEngine;

/// <summary>
/// The AI settings of one enemy prefab: which FSM runs it, ranges, speeds, timers, stats and
/// rewards. EnemyDBSetSerilizer fills it from the monster table.
/// </summary>
public class EnemyAISet : MonoBehaviour
{
	public enum AIType
	{
		General,
		Alliance,
		Boss,
		EnemyMove,
		AllianceMove,
		GoldBox,
		BossRaid,
	}

	public enum AIScoreType
	{
		Small,
		Middle,
		Large,
	}

	public enum AIAbilityType
	{
		None,
		Fire,
		Ice,
		Lightning,
	}

	/// <summary>
	/// Older name of the general FSM type.
	/// </summary>
	public static class EAIFSMType
	{
		public const AIType Normal = AIType.General;
	}

	public enum InvokingDangerType
	{
		None,
	}

	public enum EnemyType
	{
		Normal,
	}

	public AIType AIFSMType;
	public AIScoreType ScoreType;
	public AIAbilityType AbilityType;
	public InvokingDangerType AInvokingDangerType;
	public EnemyType enemyType;

	public float SpeedWalk;
	public float SpeedRun;
	public float SpeedCompulusion;
	public float AttackDelay;
	public bool NotRagdoll;
	public float IdleTimeMin;
	public float IdleTimeMax;
	public float WanderingDistance;
	public float PlayerSeachRange;
	public float PlayerMissingRange;
	public float AttackRangeMin;
	public float AttackRangeMax;
	public float RearChaseDistance;
	public float RearChaseDistanceBack;
	public int CallEnemyDamageCount;
	public int EnemyCountMin;
	public int EnemyCountMax;
	public int CallEnemyDamageHpPercent;
	public int EnemyHpPercentMin;
	public int EnemyHpPercentMax;
	public bool IgnoreCallEnemy;
	public bool isSearchPriorityPlayer;
	public bool isFightPriorirtyPlayer;
	public bool isWaypointIgnore;
	public bool isForceFight;
	public bool IsFixed;

	public int HP;
	public float Mass;
	public int Defence;
	public int AttackDamageMin;
	public int AttackDamageMax;
	public int Attack_Fire;
	public int Attack_Ice;
	public int Attack_Lightning;
	public int Defence_Fire;
	public int Defence_Ice;
	public int Defence_Lightning;
	public int rwdGold;
	public int rwdExp;

	// chase, attack and wander ranges and timers
	public float ChaseRange;
	public float chaseSqrDistance;
	public float AttackRange;
	public float AvoidRange;
	public float AttackRate;
	public float PertPlayerDistance;
	public float RotateTime;
	public float WanderingTimeMin;
	public float WanderingTimeMax;
	public bool ExitArea;
	public bool AutoTakeAggroOnDmg;

	// calling the group: damage count and HP percent that trigger the call
	public int DamageCountValue;
	public int CallTriggerCheckHpPercent;

	// chances (percent) of resisting each hit condition
	public int conditionIgnorePercent;
	public int knockBackIgnorePercent;
	public int knockDownIgnorePercent;
	public int blowUpIgnorePercent;

	// drops: ItemObj[i] drops with probability[i] (0..1), dropTime seconds after death
	public GameObject[] ItemObj;
	public float[] probability;
	public float dropTime;
}
