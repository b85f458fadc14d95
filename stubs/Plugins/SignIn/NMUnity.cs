// Stand-in for the platform sign-in SDK (engine bridge, settings, views): see README.md.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>Holds the SDK's MonoBehaviour, created on first use and kept across scene loads.</summary>
public class NMUnity
{
	static NMUnity instance;
	NMUnityController controller;

	public static NMUnity Instance
	{
		get
		{
			if (instance == null)
				instance = new NMUnity();
			return instance;
		}
	}

	public NMUnityController Controller
	{
		get
		{
			if (controller == null)
			{
				GameObject go = new GameObject("NMUnityController");
				UnityEngine.Object.DontDestroyOnLoad(go);
				controller = go.AddComponent<NMUnityController>();
			}
			return controller;
		}
	}
}

/// <summary>
/// Runs the SDK's coroutines and keeps the game's callbacks by handler number. Native requests
/// answer at once with an empty success: null for a single value, an empty list for a list.
/// </summary>
public class NMUnityController : MonoBehaviour
{
	public static Dictionary<int, object> sHandlerMap = new Dictionary<int, object>();
	static int lastHandlerNum;

	public static int getHandlerNum()
	{
		return ++lastHandlerNum;
	}

	public static void nm_weChat_requestMyProfile(int handlerNum)
	{
		AnswerEmpty(handlerNum, "WeChat.RequestMyProfile");
	}

	public static void nm_weChat_requestFriends(int handlerNum)
	{
		AnswerEmpty(handlerNum, "WeChat.RequestFriends");
	}

	static void AnswerEmpty(int handlerNum, string api)
	{
		object handler;
		if (!sHandlerMap.TryGetValue(handlerNum, out handler))
			return;
		sHandlerMap.Remove(handlerNum);
		Delegate d = handler as Delegate;
		if (d == null)
			return;
		ParameterInfo[] ps = d.Method.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			Type t = ps[i].ParameterType;
			if (t == typeof(NMResult))
				args[i] = new NMResult(api, 0, "OK");
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				args[i] = Activator.CreateInstance(t);
		}
		d.DynamicInvoke(args);
	}
}

/// <summary>Settings the game hands to the SDK.</summary>
public static class NMConfiguration
{
	static string gameCode = string.Empty;
	static string zone = string.Empty;
	static bool useLog = true;

	public static string GetGameCode() { return gameCode; }
	public static void SetZone(string value) { zone = value; }
	public static void SetUseLog(bool value) { useLog = value; }
	internal static bool UseLog { get { return useLog; } }
}

public static class NMLog
{
	public static void Log(string message)
	{
		if (NMConfiguration.UseLog)
			Debug.Log("[NM] " + message);
	}
}

public enum NMUiViewState
{
	OPENED,
	FAILED,
	CLOSED,
	REWARDED
}

/// <summary>Notice and promotion views: there is nothing to show, so each closes at once.</summary>
public static class NMUiView
{
	public delegate void ViewDelegate(NMUiViewState viewState);

	public static void ShowNoticeView(int viewID, ViewDelegate callback)
	{
		if (callback != null)
			callback(NMUiViewState.CLOSED);
	}

	public static void ShowPromotionView(int viewID, ViewDelegate callback)
	{
		if (callback != null)
			callback(NMUiViewState.CLOSED);
	}
}

/// <summary>The SDK's service set-up: succeeds at once and loads no service constants.</summary>
public class NMGMC2ServiceManager
{
	public delegate void InitializeDelegate(NMResult result);

	static NMGMC2ServiceManager instance;
	Dictionary<string, string> constantDic = new Dictionary<string, string>();

	public static NMGMC2ServiceManager Instance
	{
		get
		{
			if (instance == null)
				instance = new NMGMC2ServiceManager();
			return instance;
		}
	}

	/// <summary>Sends no request, so there is no WWW to return.</summary>
	public WWW Initialize(InitializeDelegate callback)
	{
		if (callback != null)
			callback(new NMResult("NMGMC2ServiceManager.Initialize", 0, "OK"));
		return null;
	}

	public Dictionary<string, string> GetConstantDic()
	{
		return constantDic;
	}
}

public class NMEditorSessionManager
{
	static NMEditorSessionManager instance;

	public static NMEditorSessionManager Instance
	{
		get
		{
			if (instance == null)
				instance = new NMEditorSessionManager();
			return instance;
		}
	}

	public void SetLanguage()
	{
	}
}
