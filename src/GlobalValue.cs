/// <summary>
/// Conversions of the frame-based timings.
/// </summary>
public static class GlobalValue
{
	/// <summary>
	/// Seconds of one frame at 30 frames a second.
	/// </summary>
	public const float FRAMETOTIME_30 = 1f / 30f;
}
