/// <summary>
/// The millions digit of an item code.
/// </summary>
public enum ITEM_CODE
{
	WEAPON = 2,
	ARMOR = 3,
	ACCESSORY = 4,
}
