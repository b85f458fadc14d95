/*
 * Bit tests on ItemSecondaryType: a weapon type is the 0x20000 flag combined with the weapon skill
 * value plus one, so skill 3 corresponds to 0x20004.
 */
using UnityEngine;

public static class ItemSecondaryTypeExtexsion
{
    private const int WeaponTypeFlag = 0x20000;

    public static bool IsAKindOf(this ItemSecondaryType itemSecondaryType, ItemSecondaryType aType )
    {
        // True when every bit of aType is set, so an aType of 0 always matches.
        return (aType & itemSecondaryType) == aType;
    }

    public static bool IsTypeOf(this ItemSecondaryType itemSecondaryType, WeaponSkillType aType)
    {
        return itemSecondaryType.IsAKindOf( ItemSecondaryType._WeaponTypeMask ) &&
                 ( (int)aType + 1 ) == ( (int)itemSecondaryType & ~WeaponTypeFlag );
    }
    
    public static WeaponSkillType ToWeaponSkillType(this ItemSecondaryType itemSecondaryType)
    {
        return (WeaponSkillType)(((int)itemSecondaryType & ~WeaponTypeFlag) - 1);
    }
}
