/// <summary>
/// Skill depth.
/// </summary>
public enum ESkillDepth
{
	Normal = 0,
}
