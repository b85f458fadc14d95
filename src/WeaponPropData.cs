using System;

/// <summary>
/// A row of the weapon property table: a weapon's elemental property (WeaponData_TorraLor.Ability).
/// </summary>
[Serializable]
public class WeaponPropData
{
	public int		Code;
	public string	Name;
	public string	IconName;
}
