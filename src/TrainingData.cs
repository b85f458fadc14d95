using System;

/// <summary>
/// A row of the training table, one for each ETrainingType: its cost, currency and the experience
/// it gives.
/// </summary>
[Serializable]
public class TrainingData
{
	public int			Index;
	public int			Cost;
	public int			MoneyType;	// 1 gold, 2 crystal, else heaven stone
	public int			Exp;
}
