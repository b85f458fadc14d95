/// <summary>
/// Attack reach.
/// </summary>
public enum EAttackType
{
	Melee = 0,
	Range,
}
