/// <summary>
/// Buff kinds; BuffData BuffType holds the value.
/// </summary>
public enum eBuffType
{
	IncreasAttack = 1,
	IncreasDefence,
	IncreaseHP_Persent,
	IncreaseHP_Absolute,
	AutoSkill,
}
