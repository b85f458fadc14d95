/// <summary>
/// Why the inventory refused an action: the item is worn, or it belongs to another character.
/// </summary>
public enum InvenException
{
	EXP_EQUIPMENT = 0,
	EXP_DIFFERENTCHARACTER,
}
