using UnityEngine;

/// <summary>
/// A character model kept for the out-game screens, with the codes of the gear it wears. Also
/// used as the description of the model a screen asks the pool for.
/// </summary>
public class CharResInfo_OutGame
{
	public GameObject CharModel;

	public int Character_Code;
	public int Weapon_Code = -1;
	public int ArmorBody_Code;
	public int ArmorHelmet_Code;
	public int ArmorGloves_Code;
	public int ArmorShoes_Code;

	/// <summary>
	/// Puts weapon _weaponCode in the model's hands when it holds another one, with the basic
	/// animations of its weapon type (as the lobby's model has them).
	/// </summary>
	public void Change_Weapon(int _weaponCode)
	{
		if (Weapon_Code == _weaponCode)
			return;

		Weapon_Code = _weaponCode;
		UIShopManager.Instance.EquipUpdate((eCharacterCode)Character_Code, CharModel, -1, _weaponCode);
	}

	/// <summary>
	/// Dresses the model in the given armour when any piece differs from what it wears.
	/// </summary>
	public void Change_Armor(int _bodyCode, int _helmetCode, int _glovesCode, int _shoesCode)
	{
		if (ArmorBody_Code == _bodyCode && ArmorHelmet_Code == _helmetCode && ArmorGloves_Code == _glovesCode && ArmorShoes_Code == _shoesCode)
			return;

		ArmorBody_Code = _bodyCode;
		ArmorHelmet_Code = _helmetCode;
		ArmorGloves_Code = _glovesCode;
		ArmorShoes_Code = _shoesCode;
		UIShopManager.Instance.InitAromrMeshData(CharModel, Character_Code, _bodyCode, _helmetCode, _glovesCode, _shoesCode);
	}
}
