using UnityEngine;

/// <summary>
/// Small game-wide helpers.
/// </summary>
public static class DALNORELUtil
{
	public class TimeScaleManager
	{
		private static TimeScaleManager instance;

		public static TimeScaleManager Instance
		{
			get
			{
				if (instance == null)
					instance = new TimeScaleManager();
				return instance;
			}
		}

		/// <summary>
		/// Puts the game back to normal speed.
		/// </summary>
		public void SetDefault()
		{
			Time.timeScale = 1f;
		}
	}
}
