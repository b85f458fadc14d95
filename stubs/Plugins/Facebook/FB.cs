// Stand-in for the Facebook SDK for Unity: see README.md.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public class FBResult
	{
		public FBResult(string text, string error)
		{
			Text = text;
			Error = error;
		}

		public string Text { get; private set; }
		public string Error { get; private set; }
	}

	/// <summary>
	/// Nobody can log in: Init calls back at once, Login answers cancelled, and every request
	/// answers at once with an error and no data.
	/// </summary>
	public static class FB
	{
		public static bool IsLoggedIn { get { return false; } }
		public static string AccessToken { get { return string.Empty; } }
		public static string UserId { get { return string.Empty; } }

		public static void Init(InitDelegate onInitComplete)
		{
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void Login(string scope, FacebookDelegate callback)
		{
			Answer(callback, "Login cancelled");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback)
		{
			Answer(callback, "Not logged in");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
		{
			Answer(callback, "Not logged in");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
		{
			Answer(callback, "Not logged in");
		}

		public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
		{
			Answer(callback, "Not logged in");
		}

		static void Answer(FacebookDelegate callback, string error)
		{
			if (callback != null)
				callback(new FBResult(string.Empty, error));
		}
	}
}
