// Stand-in for the GrowMobile analytics SDK: see README.md.

/// <summary>Accepts the reports and sends nothing.</summary>
public static class GrowMobileSDK
{
	public static void reportOpen()
	{
	}

	public static void reportAction(string placement, string quantity)
	{
	}

	public static void reportInAppPurchase(string currency, float amount)
	{
	}
}
