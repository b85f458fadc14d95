/// <summary>
/// A weapon as an equipment slot sees it: its grip kind decides which hand slots it fits.
/// </summary>
public class ItemWeaponData
{
	public ItemSecondaryType SecondaryType;
}
