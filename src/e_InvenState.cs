/// <summary>
/// Inventory screens.
/// </summary>
public enum e_InvenState
{
	e_WEAPON_INVEN = 0,
	e_ARMOR_INVEN,
	e_ACCESSORY_INVEN,
	e_PET_INVEN,
	e_PET_NEST,
	e_SMITHY,
	_MAX,
}
