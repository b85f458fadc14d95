/// <summary>
/// Makes the cleared bool arrays the boss AI keeps its effect flags in.
/// </summary>
public static class BoolArrayFactory
{
	public static bool[] CreateBoolArray(int length)
	{
		return new bool[length];
	}
}
