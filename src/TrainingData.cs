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
	public eSaleType	MoneyType;
	public int			Exp;
}
