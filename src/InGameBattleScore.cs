/// <summary>
/// Battle score kinds: the kills counted in InGameData.MonsterTypeScore by monster size.
/// </summary>
public class InGameBattleScore
{
	public enum EMonsterTypeScore
	{
		Small = 0,
		Middle = 1,
		Large = 2,
		MAX_ = 3,
	}
}
