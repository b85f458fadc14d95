/// <summary>
/// The currency a thing is sold for.
/// </summary>
public enum eSaleType
{
	None = 0,
	Gold,
	Crystal,
	FriendShip,
	HeavenStone,
	Portal,
}
