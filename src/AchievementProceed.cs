using AchievementEnums;

/// <summary>
/// The server's record of one achievement chain: the chain's code, the step reached, its state
/// and the progress counted toward that step.
/// </summary>
public class AchievementProceed
{
	public int Code;
	public byte Step;
	public eProceedState State;
	public int Count;
}
