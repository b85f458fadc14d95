/// <summary>
/// Item codes of the rewards a quest pays in goods (see the mission reward icons).
/// </summary>
public class RewardItemList
{
	public enum RewardItem
	{
		GOLD = 7000100,
		GEM = 7001500,
	}
}
