// Stand-in for the Unity engine (not the engine): see README.md.
// Its own entry, not part of the engine's API: the host runs frames through it.
namespace UnityEngine.StandIn
{
	public static class Engine
	{
		static bool quitSent;

		// Called with a level's name once it has loaded (Application.LoadLevel*, and the level the
		// host starts in): the host makes what the level holds, as no scene is written.
		public static System.Action<string> LevelLoaded;

		// True once Application.Quit has been called.
		public static bool QuitRequested
		{
			get { return Application.quitRequested; }
		}

		public static void SetDataPaths(string persistentDataPath, string dataPath)
		{
			Application.SetPaths(persistentDataPath, dataPath);
		}

		// The platform Application.platform answers (Android unless set).
		public static void SetPlatform(RuntimePlatform platform)
		{
			Application.platform = platform;
		}

		// Maps build indices to level names for Application.LoadLevel*.
		public static void SetLevelNames(params string[] names)
		{
			Application.LevelNames.Clear();
			Application.LevelNames.AddRange(names);
		}

		// Records the level the host starts in; LevelLoaded makes its content.
		public static void SetLoadedLevel(int index, string name)
		{
			Application.levelIndex = index;
			Application.levelName = name;
			if (LevelLoaded != null)
				LevelLoaded(name);
		}

		// Runs one frame of deltaTime seconds (unscaled).
		public static void RunFrame(float deltaTime)
		{
			WWW.WaitWhileLoading(deltaTime);
			Time.frames++;
			Time.unscaledDeltaValue = deltaTime;
			Time.unscaledTimeValue += deltaTime;
			Time.deltaValue = deltaTime * Time.timeScale;
			Time.timeValue += Time.deltaValue;

			Time.inFixedStep = true;
			try
			{
				for (int i = 0; i < 10 && Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue; i++)
				{
					Time.fixedTimeValue += Time.fixedDeltaTime;
					Scene.FixedSteps++;
					Scene.CallAll("FixedUpdate", false);
					Physics.Simulate(Time.fixedDeltaTime);
					Scene.ResumeCoroutines(Wait.Fixed);
				}
			}
			finally
			{
				Time.inFixedStep = false;
			}
			if (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue)
				Time.fixedTimeValue = Time.timeValue;

			Scene.CallAll(null, true);
			Scene.CallAll("Update", false);
			Scene.RunInvokes();
			Scene.ResumeCoroutines(Wait.Frame);
			NavMeshAgent.StepAll(Time.deltaTime);
			Scene.CallAll("LateUpdate", false);
			Scene.ResumeCoroutines(Wait.EndOfFrame);
			Scene.RunPendingDestroys();
			Application.RunPendingLoads();
			if (Application.quitRequested && !quitSent)
			{
				quitSent = true;
				Scene.CallAll("OnApplicationQuit", false);
			}
			Input.EndFrame();
		}

		// Runs frames until Application.Quit or maxFrames; answers the number of frames run.
		public static int Run(int maxFrames, float deltaTime)
		{
			int n = 0;
			while (n < maxFrames && !QuitRequested)
			{
				RunFrame(deltaTime);
				n++;
			}
			return n;
		}

		// Runs frames until the condition holds (checked before each frame) or maxFrames; answers whether it held.
		public static bool RunUntil(System.Func<bool> condition, int maxFrames, float deltaTime)
		{
			for (int n = 0; n < maxFrames; n++)
			{
				if (condition())
					return true;
				RunFrame(deltaTime);
			}
			return condition();
		}

		// For tests: forgets every object, the time, the level, the level hook, the input and the
		// loaded placeholders.
		public static void Reset()
		{
			Scene.Clear();
			Physics.Reset();
			quitSent = false;
			LevelLoaded = null;
			Input.Reset();
			Time.Reset();
			Application.Reset();
			Resources.Reset();
			PlayerPrefs.Forget();
		}
	}
}
