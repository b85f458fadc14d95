/// <summary>
/// Friend list popups.
/// </summary>
public enum PopupType
{
	enull = 0,
	eDelete,
	eFriendVisit,
	eSendFriendShip,
}
