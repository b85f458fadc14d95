// Stand-in for the billing SDK (receipt verification): see README.md.

/// <summary>One verified store transaction handed back to the game after a purchase.</summary>
public class VerifyTransaction
{
	public string itemId;
	public int itemAmt;
}
