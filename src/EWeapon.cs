/// <summary>
/// Helpers on the weapon kinds.
/// </summary>
public static class EWeapon
{
	/// <summary>
	/// The family of a weapon kind: value / 3 (ShieldAxe gives Axe).
	/// </summary>
	public static eRootWeaponType ConvertWType_ToRootWT(eWeaponType type)
	{
		return (eRootWeaponType)((int)type / 3);
	}

	public static string GetRootWeaponTypeName(eRootWeaponType type)
	{
		return type.ToString();
	}

	public static string GetSubWeaponTypeName(eSubWeaponType type)
	{
		return type.ToString();
	}
}
