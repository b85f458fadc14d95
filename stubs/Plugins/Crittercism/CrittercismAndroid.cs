// Stand-in for the Crittercism crash-report SDK: see README.md.
using System;

/// <summary>Accepts the calls and reports nothing.</summary>
public static class CrittercismAndroid
{
	public static void Init(string appId)
	{
	}

	public static void SetUsername(string username)
	{
	}

	public static void LeaveBreadcrumb(string breadcrumb)
	{
	}

	public static void LogHandledException(Exception e)
	{
	}
}
