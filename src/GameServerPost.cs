using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Posts a JSON request to a page of the game server (HttpGameServer.URLBase) and hands the parsed
/// answer to the callback, or null when the request fails. Used by the ranking and guild
/// requests, which have no HttpGameServer protocol of their own.
/// </summary>
public static class GameServerPost
{
	public static void Send<Req, Res>(string page, Req req, Action<Res> ret) where Res : class
	{
		GameClient.Instance.StartCoroutine(SendProc<Req, Res>(HttpGameServer.URLBase + page, req, ret));
	}

	private static IEnumerator SendProc<Req, Res>(string url, Req req, Action<Res> ret) where Res : class
	{
		byte[] body = Encoding.UTF8.GetBytes(JsonParse.Serialize(req));
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["Content-Type"] = "application/json";
		WWW www = new WWW(url, body, headers);
		yield return www;

		Res res = null;
		if (string.IsNullOrEmpty(www.error))
			res = JsonParse.Deserialize<Res>(www.text);
		if (ret != null)
			ret(res);
	}
}
