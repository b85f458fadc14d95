/// <summary>
/// A span of ranks, start to end, of a cached ranking page.
/// </summary>
public class RankRange
{
	public int start;
	public int end;

	public RankRange(int start, int end)
	{
		this.start = start;
		this.end = end;
	}

	public RankRange(RankRange other)
	{
		this.start = other.start;
		this.end = other.end;
	}
}
