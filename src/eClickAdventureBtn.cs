/// <summary>
/// The result button that led to the reload: 0 main, 1 confirm, 2 inventory, 3 retry.
/// </summary>
public enum eClickAdventureBtn
{
	Main = 0,
	Confirm = 1,
	Inven = 2,
	Retry = 3,
	None,
}
