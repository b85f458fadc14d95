/// <summary>
/// The answer to an achievement reward claim: the result and the item and amount given.
/// </summary>
public class ResponseReward
{
	public int resultCode;
	public int itemCode;
	public int amount;
}
