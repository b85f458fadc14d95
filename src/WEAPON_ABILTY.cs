/// <summary>
/// Element of a weapon (Actor.WeaponAbilityProperty); 0 is none.
/// </summary>
public static class WEAPON_ABILTY
{
	public const int NONE = 0;
	public const int FIRE = 1;
	public const int ICE = 2;
	public const int THUNDER = 3;
}
