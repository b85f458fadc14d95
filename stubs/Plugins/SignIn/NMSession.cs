// Stand-in for the platform sign-in SDK (session core): see README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Signs in a local guest at once: a player id kept in PlayerPrefs, a fresh game token per sign-in,
/// no linked channel. Channel connects answer "cancelled by the user".
/// </summary>
public class NMSession
{
	public delegate void SignInDelegate(NMResult result, List<NMChannelConnectOption> channelConnectOptionList);
	public delegate void ConnectToChannelDelegate(NMResult result, List<NMChannelConnectOption> channelConnectOptionList);
	public delegate void ResultDelegate(NMResult result);

	const string GuestKey = "NMSession.GuestPlayerID";
	static NMSession instance;

	string playerID;
	string gameToken;

	public static bool CreateSession()
	{
		if (instance == null)
			instance = new NMSession();
		return true;
	}

	public static NMSession GetInstance()
	{
		return instance;
	}

	public void SignIn(SignInDelegate callback)
	{
		playerID = PlayerPrefs.GetString(GuestKey, string.Empty);
		if (playerID.Length == 0)
		{
			playerID = "guest-" + Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(GuestKey, playerID);
			PlayerPrefs.Save();
		}
		// Unlike the SDK's, which comes from its sign-in servers, this game token is a random GUID
		// made on the device, so a game server that checks tokens with the platform cannot verify
		// it.
		gameToken = Guid.NewGuid().ToString("N");
		NMLog.Log("SignIn guest " + playerID);
		if (callback != null)
			callback(new NMResult("NMSession.SignIn", 0, "OK"), new List<NMChannelConnectOption>());
	}

	/// <summary>Forgets the guest: the next SignIn makes a new player id.</summary>
	public void ResetSession()
	{
		playerID = null;
		gameToken = null;
		PlayerPrefs.DeleteKey(GuestKey);
	}

	public void ConnectToChannel(NMChannel channel, ConnectToChannelDelegate callback)
	{
		if (callback != null)
			callback(new NMResult("NMSession.ConnectToChannel", (int)NMResult.RESULT_CODE.USER_CANCELED, channel + " sign-in cancelled"), new List<NMChannelConnectOption>());
	}

	public void DisconnectFromChannel(NMChannel channel, ResultDelegate callback)
	{
		if (callback != null)
			callback(new NMResult("NMSession.DisconnectFromChannel", 0, "OK"));
	}

	/// <summary>Loading another player's connection switches to that player id.</summary>
	public void SelectChannelConnectOption(NMChannelConnectOption option, ResultDelegate callback)
	{
		if (option != null && option.Type == NMChannelConnectOptionType.LoadChannelConnection && !string.IsNullOrEmpty(option.PlayerID))
			playerID = option.PlayerID;
		if (callback != null)
			callback(new NMResult("NMSession.SelectChannelConnectOption", 0, "OK"));
	}

	public string GetPlayerID() { return playerID; }
	public string GetGameToken() { return gameToken; }
	public string GetRegion() { return string.Empty; }
	public string GetCountryCode() { return string.Empty; }

	/// <summary>A guest has no linked channel: null for every channel.</summary>
	public string GetChannelID(NMChannel channel) { return null; }
}

public class NMResult
{
	public enum RESULT_CODE
	{
		SUCCESS = 0,
		DISPLAY_MSG = 0x10001,
		USER_CANCELED = 0x10003,
		LOCAL_OTHER_PROCESSING = 0x10004,
		CANCEL_SEND_INVITE = 0x10005
	}

	string api;
	int code;
	string message;

	public NMResult(string api, int code, string message)
	{
		this.api = api;
		this.code = code;
		this.message = message;
	}

	public NMResult(string api, NMErrorType type, string message) : this(api, (int)type, message)
	{
	}

	public int Code { get { return code; } }

	public bool IsSuccess() { return code == 0; }

	public override string ToString()
	{
		return "[NMResult api=" + api + ", code=" + code + ", message=" + message + "]";
	}
}

public enum NMErrorType
{
	PROCESSING_FAILED = 0x10004
}

public enum NMChannel
{
	Renlaren,
	Facebook,
	GooglePlus,
	EveryFenreto,
	AppleGameCenter
}

public enum NMChannelConnectOptionType
{
	Cancel,
	CreateChannelConnection,
	LoadChannelConnection
}

public class NMChannelConnectOption
{
	public NMChannelConnectOption(NMChannelConnectOptionType type, NMChannel channel, string playerID)
	{
		Type = type;
		Channel = channel;
		PlayerID = playerID;
	}

	public NMChannelConnectOptionType Type { get; private set; }
	public NMChannel Channel { get; private set; }
	public string PlayerID { get; private set; }
}
