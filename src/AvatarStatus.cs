using System.Collections.Generic;

/// <summary>
/// The bonuses of the avatar (costume) parts the user wears, by option: the player adds their sum
/// to its attack damage, defence, critical rate, attack speed and HP steal.
/// </summary>
public static class AvatarStatus
{
	public enum OPTION
	{
		ATK_DMG = 0,	// 공격 데미지
		DEF,			// 방어
		CRITICAL,		// 치명타
		ATK_SPEED,		// 공격 속도
		HP_STEAL,		// 흡혈
		MAX_,
	}

	// The option values of each worn part. This build has no avatar parts, so nothing is worn.
	static readonly List<KeyValuePair<OPTION, float>> equipOptions = new List<KeyValuePair<OPTION, float>>();

	/// <summary>
	/// The sum of the values of _option over the worn parts (0 when none carries it).
	/// </summary>
	public static float GetEquipSum(OPTION _option)
	{
		float sum = 0f;
		foreach (KeyValuePair<OPTION, float> option in equipOptions)
		{
			if (option.Key == _option)
				sum += option.Value;
		}
		return sum;
	}
}
