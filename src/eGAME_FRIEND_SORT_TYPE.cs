/// <summary>
/// Game friend list sort orders.
/// </summary>
public enum eGAME_FRIEND_SORT_TYPE
{
	GAME_FRIEND_SORT_NAME = 0,
	GAME_FRIEND_SORT_DATE,
}
