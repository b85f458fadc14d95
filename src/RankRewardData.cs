using System;

/// <summary>
/// A row of the rank reward table: the reward for a rank band of a ranking kind (Type).
/// </summary>
[Serializable]
public class RankRewardData
{
	public int		Type;
	public string	Name;
	public int		RwdItem1;
	public int		RwdItem1Cnt;
}
