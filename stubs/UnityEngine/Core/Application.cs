// Stand-in for the Unity engine (not the engine): see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class Application
	{
		static string persistentPath = Path.Combine(Path.GetTempPath(), "standin-persistent");
		static string dataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
		internal static int levelIndex;
		internal static string levelName = "";
		// Level names by build index; the host may fill it.
		internal static List<string> LevelNames = new List<string>();
		internal static bool quitRequested;
		internal static List<KeyValuePair<AsyncOperation, Action>> pendingLoads = new List<KeyValuePair<AsyncOperation, Action>>();

		internal static void SetPaths(string persistent, string data)
		{
			if (persistent != null)
				persistentPath = persistent;
			if (data != null)
				dataFolder = data;
			PlayerPrefs.Forget();
		}

		public static string persistentDataPath
		{
			get { return persistentPath; }
		}

		public static string dataPath
		{
			get { return dataFolder; }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataFolder, "StreamingAssets"); }
		}

		public static string temporaryCachePath
		{
			get { return Path.Combine(persistentPath, "Cache"); }
		}

		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static bool runInBackground { get; set; }

		public static ThreadPriority backgroundLoadingPriority { get; set; }

		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int loadedLevel
		{
			get { return levelIndex; }
		}

		public static string loadedLevelName
		{
			get { return levelName; }
		}

		public static int levelCount
		{
			get { return LevelNames.Count; }
		}

		static void Record(int index, string name)
		{
			levelIndex = index;
			levelName = name;
		}

		static AsyncOperation Queue(int index, string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			pendingLoads.Add(new KeyValuePair<AsyncOperation, Action>(op, () =>
			{
				if (!additive)
				{
					Scene.UnloadLevel();
					Record(index, name);
				}
				if (Engine.LevelLoaded != null)
					Engine.LevelLoaded(name);
			}));
			return op;
		}

		static int IndexOf(string name)
		{
			return LevelNames.IndexOf(name);
		}

		static string NameOf(int index)
		{
			return index >= 0 && index < LevelNames.Count ? LevelNames[index] : "Level" + index;
		}

		// Done at the end of the frame (as the engine does): unloads the scene objects, records the
		// level, lets the host make the level's content (Engine.LevelLoaded), completes the load.
		internal static void RunPendingLoads()
		{
			foreach (KeyValuePair<AsyncOperation, Action> load in pendingLoads.ToArray())
			{
				if (!load.Key.allowSceneActivation)
				{
					load.Key.progressValue = 0.9f;
					continue;
				}
				pendingLoads.Remove(load);
				load.Value();
				load.Key.Complete();
			}
		}

		public static void LoadLevel(int index)
		{
			Queue(index, NameOf(index), false);
		}

		public static void LoadLevel(string name)
		{
			Queue(IndexOf(name), name, false);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return Queue(index, NameOf(index), false);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Queue(IndexOf(name), name, false);
		}

		public static void LoadLevelAdditive(int index)
		{
			Queue(index, NameOf(index), true);
		}

		public static void LoadLevelAdditive(string name)
		{
			Queue(IndexOf(name), name, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			return Queue(index, NameOf(index), true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Queue(IndexOf(name), name, true);
		}

		/// <summary>
		/// Only sets a flag for the host to read; Unity's Quit ends the running player.
		/// </summary>
		public static void Quit()
		{
			quitRequested = true;
		}

		/// <summary>
		/// Does nothing in this stub; Unity opens the URL in the device's browser or handler app.
		/// </summary>
		public static void OpenURL(string url)
		{
		}

		/// <summary>
		/// ExternalCall here and ExternalEval below do nothing; in Unity they run script in the web
		/// page that hosts the player.
		/// </summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
		}

		public static void ExternalEval(string script)
		{
		}

		internal static void Reset()
		{
			levelIndex = 0;
			levelName = "";
			quitRequested = false;
			pendingLoads.Clear();
		}
	}
}
