using System;
using UnityEngine;

/// <summary>
/// The bridge to the device's native side: app version, server type, network state and the
/// messages the native side sends. Off the device it answers from the engine: the build's own
/// version and server type, and the engine's network reachability.
/// </summary>
public static class NativeUtils
{
	/// <summary>
	/// The version and server type of this build when no native side answers.
	/// </summary>
	public const string BuildVersion = "1.0.0";
	public const string BuildServerType = "local";

	/// <summary>
	/// Whether the device was online at the last UpdateNetworkState.
	/// </summary>
	public static bool internetConnected = true;

	static Action<string> handlers;

	public static string GetVersion()
	{
		return BuildVersion;
	}

	public static string GetServerType()
	{
		return BuildServerType;
	}

	/// <summary>
	/// Reads the network state again; answers its name and sets internetConnected.
	/// </summary>
	public static string UpdateNetworkState()
	{
		NetworkReachability state = Application.internetReachability;
		internetConnected = (int)state != 0;
		return state.ToString();
	}

	/// <summary>
	/// Adds a receiver of the native side's messages.
	/// </summary>
	public static void AddEventHandler(Action<string> handler)
	{
		handlers += handler;
	}

	/// <summary>
	/// A message from the native side, passed on to every receiver.
	/// </summary>
	public static void OnNativeMessage(string message)
	{
		if (handlers != null)
			handlers(message);
	}
}
