/// <summary>
/// Daily adventure difficulty.
/// </summary>
public enum eDailyDifficulty
{
	eEasy = 0,
	eNormal,
	eHard,
}
