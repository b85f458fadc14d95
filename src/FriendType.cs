/// <summary>
/// Friend lists.
/// </summary>
public enum FriendType
{
	All = 0,
	Game,
	Kakao,
	Recommend,
	Country,
	Guild,
	Max,
}
