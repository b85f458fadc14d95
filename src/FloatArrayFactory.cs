/// <summary>
/// Makes the zeroed float arrays the boss AI keeps its effect timers in.
/// </summary>
public static class FloatArrayFactory
{
	public static float[] CreateFloatArray(int length)
	{
		return new float[length];
	}
}
