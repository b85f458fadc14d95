/// <summary>
/// Element of a weapon (Actor.WeaponAbilityProperty); 0 is none. Same values as WEAPON_ABILTY.
/// </summary>
public static class eWeaponAbility
{
	public const int None = 0;
	public const int Fire = 1;
	public const int Ice = 2;
	public const int Lightning = 3;
}
