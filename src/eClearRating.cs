/// <summary>
/// Stage clear ratings by play time; Rating_Max is slower than every rated time.
/// </summary>
public enum eClearRating
{
	Rating_None = 0,
	Rating_S,
	Rating_A,
	Rating_B,
	Rating_C,
	Rating_Max,
}
