using UnityEngine;

/// <summary>
/// Easing curves over t in 0..1.
/// </summary>
public static class Easing
{
	public static class Exponential
	{
		/// <summary>
		/// Starts slow and speeds up: 2^(10(t-1)), 0 at t = 0.
		/// </summary>
		public static float easeIn(float t)
		{
			return (t <= 0f) ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		}

		/// <summary>
		/// Starts fast and slows down: 1 - 2^(-10t), 1 at t = 1.
		/// </summary>
		public static float easeOut(float t)
		{
			return (t >= 1f) ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}
}
