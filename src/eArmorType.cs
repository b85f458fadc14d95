/// <summary>
/// Armor parts; ArmorData.Category1 holds one of these values.
/// </summary>
public enum eArmorType
{
	Helmet = 1,
	Body,
	Gloves,
	Shoes,
}
