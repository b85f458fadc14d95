using System;

/// <summary>
/// The raw weapon row (code, class, type, name) as a friend's equipment carries it.
/// </summary>
[Serializable]
public class WeaponData : DBInfomation
{
	public eWeaponType	Type;
}
