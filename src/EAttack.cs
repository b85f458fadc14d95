/// <summary>
/// Boss attack kinds.
/// </summary>
public enum EAttack
{
	SKILL = 0,
}
