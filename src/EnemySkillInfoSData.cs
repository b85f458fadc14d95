using UnityEngine;

/// <summary>
/// One enemy skill: the shared skill row plus the enemy's cooldown, casting, chaining, rotation,
/// hit-collider and condition values.
/// </summary>
[System.Serializable]
public class EnemySkillInfoSData : SkillInfoData
{
	/// <summary>
	/// Condition names the enemy code compares Conditions with.
	/// </summary>
	public static class EConditions
	{
		public const ECondition E_CONDITION_NO = ECondition.NoCondition;
	}

	/// <summary>
	/// Attack kinds the enemy code compares ATKType with.
	/// </summary>
	public static class ATKBox
	{
		public const EAttackType Melee = EAttackType.Melee;
		public const EAttackType Range = EAttackType.Range;
	}

	public EAttack EType3;

	// damage added to the attack (in 1/10000), cooldown and timing (seconds)
	public int SkillDamage;
	public float SkillCoolTime;
	public float SkillDelayTime;
	public float ActiveTime;
	public float Casting;

	// casting area effect
	public float EnableDistance;
	public float ExplosionDelayTime;

	// chained skill
	public int NextID;
	public float NextRate;
	public float NextStartFrame;
	public bool NextDirection;

	// turning while the skill plays
	public bool isRotation;
	public bool isLookAtTarget;
	public float RotateAngle;
	public float RotateBeginFrame;
	public float RotateEndFrame;

	// the melee colliders this skill turns on
	public int[] AllowCollNumber;

	// resisting conditions while this skill plays
	public bool IgnoreCondition;
	public float IgnoreConditionRate;
	public bool IgnoreSkillCondition;
}
