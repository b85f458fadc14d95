using System.Collections.Generic;

/// <summary>
/// Receives the helpers picked in a friend picker when it closes.
/// </summary>
public delegate void SelectFriendInfoDelegate(List<HelperInfo> helpers);
