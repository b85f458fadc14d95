/// <summary>
/// What a step of an achievement gives: a catalogue item and its amount.
/// </summary>
public class AchievementReward
{
	public int ItemCode;
	public int Amount;

	public AchievementReward(int itemCode, int amount)
	{
		ItemCode = itemCode;
		Amount = amount;
	}

	/// <summary>
	/// The sprite of the reward item.
	/// </summary>
	public string ItemIcon
	{
		get { return InGameData.GetSpriteNameFromItemCode(ItemCode); }
	}

	public string ItemName
	{
		get { return DataManager.Instance.GetItemNameFromPostTable(ItemCode); }
	}
}
