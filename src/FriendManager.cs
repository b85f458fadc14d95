using System;
using System.Collections.Generic;

/// <summary>
/// Friend actions of the player: giving friendship points to a friend.
/// </summary>
public class FriendManager
{
	/// <summary>
	/// Gives one friendship point to the friend usn; complete gets the server's result code (1 is
	/// success). A failed request calls nothing.
	/// </summary>
	public void SendFriendShip(string myNickName, long usn, Action<int> complete)
	{
		List<long> usnList = new List<long>();
		usnList.Add(usn);
		HttpGameServer.RequestGiveFriendShipAll(usnList, (res) =>
		{
			if (res == null)
				return;
			if (complete != null)
				complete(res.resultCode);
		});
	}
}
