/// <summary>
/// Equipment kinds. A weapon kind carries the _WeaponTypeMask flag, and its low bits are its
/// WeaponSkillType plus one (see ItemSecondaryTypeExtexsion).
/// </summary>
public enum ItemSecondaryType
{
	None = 0,
	Head = 0x0001,
	Necklace = 0x0002,
	Shoulders = 0x0003,
	Torso = 0x0004,
	Belt = 0x0005,
	Hands = 0x0006,
	Ring = 0x0007,
	Legs = 0x0008,
	Feet = 0x0009,
	_WeaponTypeMask = 0x20000,
	OneHandSword = 0x20001,
	OneHandShield = 0x20002,
	TwoHandSword = 0x20003,
	TwoHandSpear = 0x20004,
}
