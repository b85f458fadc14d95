using System;

/// <summary>
/// The gear a character is dressed in for a cinematic (set in the sequence's inspector).
/// </summary>
[Serializable]
public class CharacterItemInfoChangeEquip
{
	public int CharacterCode;
	public int WeaponCode;
	public int BodyCode;
	public int HelmetCode;
	public int GlovesCode;
	public int ShoesCode;
}
