/// <summary>
/// Pet screen tabs.
/// </summary>
public enum ePetPage
{
	eManagement = 0,
	eBuy,
	eMix,
}
