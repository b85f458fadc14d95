/// <summary>
/// The weapon skill a weapon pair gives; value + 1 is the ItemSecondaryType weapon number.
/// </summary>
public enum WeaponSkillType
{
	WeaponEquipFail = -1,
	SideWinder = 0,
}
