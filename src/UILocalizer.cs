/// <summary>
/// Keys of the localized texts set on UILocalize labels by name.
/// </summary>
public static class UILocalizer
{
	public enum eLocalKey
	{
		MaxEnchant,
		NotEnoughGemDoYouBuy,
		EnchantWeaponAllStat,
	}
}
