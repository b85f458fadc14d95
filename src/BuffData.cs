/*
 * Serializable buff record, read by BuffData_TorraLor.SetData and then altered by DataClear.
 */
using System;
using UnityEngine;

[Serializable]
public class BuffData 
{
    public int      ID;
    public int      TypeCode;
    public int      TypeIndex;
    public string   Name;
    public string   IconName;
    public eSaleType SaleType;
    public int      Price;
    public int      BuffType;
    public int      Value;
    public int      RandomType;

	/// <summary>
	/// Adds one random offset from 1 to 99999 to every numeric field and empties both strings;
	/// SaleType is left unchanged.
	/// </summary>
	public void DataClear()
	{
		// 랜덤 값
		int rn = UnityEngine.Random.Range( 1, 100000 );
		ID           += rn;
		TypeCode     += rn;
		TypeIndex    += rn;
		Name          = string.Empty;
		IconName      = string.Empty;
		Price        += rn;
		BuffType     += rn;
		Value        += rn;
		RandomType   += rn;
	}
}
