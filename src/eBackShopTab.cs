/// <summary>
/// The shop tab the back button returns to.
/// </summary>
public enum eBackShopTab
{
	SHOP_BACK_PACKAGE = 0,
	SHOP_BACK_GEAR,
	SHOP_BACK_GOLD,
}
