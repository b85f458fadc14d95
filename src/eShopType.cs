/// <summary>
/// The screen the shop was opened from.
/// </summary>
public enum eShopType
{
	eShop = 0,
	eInventory,
	eGameReady,
	eBossReady,
	ePVPReady,
	eRankPopup,
	eTraining,
}
