// Stand-in for the Unity engine (not the engine): see README.md.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		// Everything logged also goes here (the host and tests may listen).
		public static event Action<string, string> Logged;

		public static bool isDebugBuild
		{
			// Always true in this stub; Unity answers false in player builds that are not
			// development builds.
			get { return true; }
		}

		static void Write(string kind, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (typeof(Debug))
			{
				Console.Out.WriteLine(kind == "Log" ? text : kind + ": " + text);
				Console.Out.Flush();
			}
			Action<string, string> h = Logged;
			if (h != null)
				h(kind, text);
		}

		public static void Log(object message)
		{
			Write("Log", message);
		}

		public static void Log(object message, Object context)
		{
			Write("Log", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning", message);
		}

		public static void LogWarning(object message, Object context)
		{
			Write("Warning", message);
		}

		public static void LogError(object message)
		{
			Write("Error", message);
		}

		public static void LogError(object message, Object context)
		{
			Write("Error", message);
		}

		public static void LogException(Exception exception)
		{
			Write("Exception", exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write("Exception", exception);
		}

		public static void Break()
		{
		}

		public static void DebugBreak()
		{
		}

		/// <summary>
		/// Draws nothing in this stub; Unity shows such lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}
	}
}
