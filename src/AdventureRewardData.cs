using System;

/// <summary>
/// A row of the adventure reward table for a mode, chapter and stage: the monster level, the
/// clear times (seconds) for the S to C ranks and the retry cost.
/// </summary>
[Serializable]
public class AdventureRewardData
{
	public int		nMode;
	public int		nChapter;
	public int		nStage;
	public int		nMobLevel;
	public float	ClearRankS;
	public float	ClearRankA;
	public float	ClearRankB;
	public float	ClearRankC;
	public int		RetryAdventureCost;
}
