using System;

/// <summary>
/// Posts a JSON request to a page of the game server and hands the parsed answer to the callback,
/// or null when the request fails. Used by the ranking and guild requests, which have no
/// HttpGameServer protocol of their own; they go through HttpGameServer's request path.
/// </summary>
public static class GameServerPost
{
	public static void Send<Req, Res>(string page, Req req, Action<Res> ret) where Res : class
	{
		HttpGameServer.Post<Req, Res>(page, req, ret);
	}
}
