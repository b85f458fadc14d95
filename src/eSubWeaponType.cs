/// <summary>
/// The grip of an eWeaponType, used for the per-grip effect pools.
/// </summary>
public enum eSubWeaponType
{
	Shield = 0,
	Dual,
	Great,
	MAX_,
}
