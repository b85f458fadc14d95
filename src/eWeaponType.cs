/// <summary>
/// Weapon kinds, three grips of three families. PlayerTotalSet.SetDatas is indexed by the value
/// (0 to 8); the family (eRootWeaponType) is value / 3 and the grip (eSubWeaponType) value % 3.
/// </summary>
public enum eWeaponType
{
	ShieldSword = 0,
	DualSword,
	GreatSword,
	ShieldAxe,
	DualAxe,
	GreatAxe,
	ShieldKatar,
	DualKatar,
	GreatKatar,
	/// <summary>
	/// MAX_ (9) also stands for "no weapon chosen yet".
	/// </summary>
	MAX_,
	/// <summary>
	/// ALL asks the shop for every weapon kind.
	/// </summary>
	ALL,
	None = -1,
	/// <summary>
	/// The plain sword is the dual sword.
	/// </summary>
	Sword = DualSword,
}
