using UnityEngine;

/// <summary>
/// One level of a weapon property skill: the chance in percent (0 to 100) that a combo hit
/// marked for it fires the property effect.
/// </summary>
[System.Serializable]
public class WPEffectInfoSData
{
	// Rate values with a meaning of their own.
	public static class REQUIRE_RATE
	{
		// No chance is required: the combo plays its own effect.
		public const int NONE = 0;
	}

	public int Rate;
}
