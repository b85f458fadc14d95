using UnityEngine;

/// <summary>
/// Percentages and distances that steer an enemy's choices: chase or rear chase, what to do after
/// an attack, counter attacks, escape and no-damage chances.
/// </summary>
public class EnemyAIProbSet : MonoBehaviour
{
	public int ChasePercent;
	public int RearChasePercent;
	public float RearDistance;

	public int PostAttack_ChasePercent;
	public int PostAttack_AwayPercent;
	public float PostAttack_AwayDistance;

	public float IdleTime;

	// chance (percent) of stepping in rather than around while moving into skill range
	public float Approach;

	public int NoDamagePercent;

	public int NoDamageAttackPercent;
	public int NoDamageAttackSkillIdx;
	public int DamageAttackPercent;
	public int DamageAttackSkillIdx;

	public int HPCounterAttackPercent;
	public float HPCounterAttackHPRatio;
	public int HPCounterAttackMaxCount;
	public int HPCounterAttackSkillIdx;

	public int EscapePercent;
	public float EscapeHPRatio;
	public int EscapeMaxCount;
	public float EscapeDistance;
}
