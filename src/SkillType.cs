/// <summary>
/// Enemy skill slots.
/// </summary>
public enum SkillType
{
	MAX_ = 8,
}
