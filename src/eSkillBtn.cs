/// <summary>
/// Skill buttons.
/// </summary>
public enum eSkillBtn
{
	E_SKILL_1 = 0,
	E_SKILL_2,
	E_SKILL_3,
	E_SKILL_4,
	E_SKILLBTN_MAX,
}
