/// <summary>
/// Receives the grid index of a helper removed from the picked side list.
/// </summary>
public delegate void UnSelectFriendInfoDelegate(int gridIndex);
