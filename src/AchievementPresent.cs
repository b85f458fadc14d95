using System.Collections.Generic;
using AchievementEnums;

/// <summary>
/// An achievement chain as it stands for the player: the chain's table rows joined with the
/// server's record. SteppedCode is the code of the step reached (Code + Step - 1).
/// </summary>
public class AchievementPresent
{
	private AchievementSeed seed;
	private AchievementProceed proceed;

	public AchievementPresent(AchievementSeed inSeed, AchievementProceed inProceed)
	{
		seed = inSeed;
		proceed = inProceed;
	}

	public int Code
	{
		get { return seed.Code; }
	}

	/// <summary>
	/// The step reached, 1 while the server has no record.
	/// </summary>
	public int Step
	{
		get { return (proceed != null && proceed.Step > 0) ? proceed.Step : 1; }
	}

	public int SteppedCode
	{
		get { return seed.Code + Step - 1; }
	}

	public eProceedState State
	{
		get { return (proceed != null) ? proceed.State : eProceedState.Progress; }
	}

	public int Count
	{
		get { return (proceed != null) ? proceed.Count : 0; }
	}

	public int CheckCount
	{
		get { return seed.GetStep(Step).CheckCount; }
	}

	public string Name
	{
		get { return seed.GetStep(Step).Name; }
	}

	public string Description
	{
		get { return seed.GetStep(Step).Description; }
	}

	/// <summary>
	/// The sprite marking the chain's period (daily, weekly, ...).
	/// </summary>
	public string TimeLimitIconName
	{
		get { return "Icon_TimeLimit_" + TimeLimit.ToString(); }
	}

	public eAchievementType Type
	{
		get { return seed.Type; }
	}

	public eViewType ViewType
	{
		get { return seed.ViewType; }
	}

	public eTimeLimit TimeLimit
	{
		get { return seed.TimeLimit; }
	}

	public AchievementReward RewardInfo
	{
		get
		{
			AchievementData data = seed.GetStep(Step);
			return new AchievementReward(data.CatalogueID, data.Amount);
		}
	}

	/// <summary>
	/// True once the chain's last step has been received.
	/// </summary>
	public bool isFinalReceipted
	{
		get { return State == eProceedState.Receipt && Step >= seed.LastStep; }
	}

	public List<AchievementData> GetContainAchievementDatas()
	{
		return seed.Datas;
	}
}
