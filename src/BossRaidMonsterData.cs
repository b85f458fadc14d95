using System;
using UnityEngine;

/// <summary>
/// A raw row of the boss raid monster table as it is read from the data file: a monster row with
/// the raid's zone and boss type. The _TorraLor record takes it over and scrambles it with DataClear.
/// </summary>
[Serializable]
public class BossRaidMonsterData : MonsterData
{
	public int	Zone;
	public int	BossType;

	public new void DataClear()
	{
		base.DataClear();
		int rn = UnityEngine.Random.Range( 1, 100000 );
		Zone += rn;
		BossType += rn;
	}
}
