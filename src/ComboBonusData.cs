/*
 * Serializable combo range with a critical bonus.
 */
using System;

[Serializable]
public class ComboBonusData
{
	public int MinCombo;
	public int MaxCombo;
	public int BonusCri;

	/// <summary>
	/// Adds one shared random offset, from 1 to 99999, to all three fields.
	/// </summary>
	public void DataClear()
	{
		// 숫자
		int rn = UnityEngine.Random.Range( 1, 100000 );
		MinCombo			+= rn;
		MaxCombo			+= rn;
		BonusCri			+= rn;
	}
}
