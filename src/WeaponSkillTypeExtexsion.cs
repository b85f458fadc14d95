/*
 * Inverse mapping: the skill value plus one with the 0x20000 flag set, so skill 3 becomes 0x20004.
 * IsTypeOf undoes both steps before comparing.
 */
using UnityEngine;

public static class WeaponSkillTypeExtexsion
{
    private const int WeaponTypeFlag = 0x20000;

    public static bool IsTypeOf(this WeaponSkillType weaponType, ItemSecondaryType aType)
    {
        return (int)weaponType == (((int)aType - 1) & ~WeaponTypeFlag);
    }

    public static ItemSecondaryType ToItemSecondaryType(this WeaponSkillType weaponType)
    {
        return (ItemSecondaryType)( ( (int)weaponType + 1 ) | WeaponTypeFlag );
    }
}
