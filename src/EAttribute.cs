/// <summary>
/// Skill attributes.
/// </summary>
public enum EAttribute
{
	Normal = 0,
	Skill,
	Cast,
	BossAppear,
}
