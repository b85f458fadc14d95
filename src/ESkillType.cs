/// <summary>
/// Skill kinds.
/// </summary>
public enum ESkillType
{
	Normal = 0,
}
