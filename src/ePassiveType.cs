/// <summary>
/// Passive skill kinds; SkillData S_Type holds the value.
/// </summary>
public enum ePassiveType
{
	E_ATK_UP = 1,
	E_PROTECT,
	E_DEFENSE_UP,
	E_DOT_HEAL_UP,
	E_CRI_PERCENT_UP,
	E_ATK_SPEED_UP,
	E_REVIVE,
	E_HEAL_UP,
	E_VAMPIRE,
	E_BUSERKER,
	E_CRI_DAMAGE_UP,
	E_MOVE_SPEED_UP,
}
