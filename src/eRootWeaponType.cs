/// <summary>
/// The weapon family of an eWeaponType, used for the per-family effect pools and bundles.
/// </summary>
public enum eRootWeaponType
{
	Sword = 0,
	Axe,
	Katar,
	MAX_,
}
