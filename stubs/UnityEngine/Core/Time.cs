// Stand-in for the Unity engine (not the engine): see README.md.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static float timeValue, deltaValue, unscaledTimeValue, unscaledDeltaValue, fixedTimeValue;
		internal static int frames;
		internal static bool inFixedStep;
		static float scale = 1f;

		public static float time
		{
			get { return inFixedStep ? fixedTimeValue : timeValue; }
		}

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : deltaValue; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float unscaledTime
		{
			get { return unscaledTimeValue; }
		}

		public static float unscaledDeltaTime
		{
			get { return unscaledDeltaValue; }
		}

		/// <summary>
		/// This gives the frame's unscaled time, so it does not change within a frame; Unity reads
		/// the real clock here.
		/// </summary>
		public static float realtimeSinceStartup
		{
			get { return unscaledTimeValue; }
		}

		public static int frameCount
		{
			get { return frames; }
		}

		internal static void Reset()
		{
			timeValue = deltaValue = unscaledTimeValue = unscaledDeltaValue = fixedTimeValue = 0f;
			frames = 0;
			inFixedStep = false;
			scale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
