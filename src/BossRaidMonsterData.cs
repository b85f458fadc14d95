using System;
using UnityEngine;

/// <summary>
/// A raw row of the boss raid monster table as it is read from the data file. The _TorraLor record
/// takes it over and scrambles it with DataClear.
/// </summary>
[Serializable]
public class BossRaidMonsterData
{
	public int	ID;
	public int	Level;
	public int	Zone;
	public int	BossType;
	public float	Hp;
	public float	Defence;
	public float	AttackMin;
	public float	AttackMax;
	public float	Attack_Fire;
	public float	Attack_Ice;
	public float	Attack_Lightning;
	public float	Defence_Fire;
	public float	Defence_Ice;
	public float	Defence_Lightning;
	public int	AiType;
	public int	RwdGold_Rate;
	public float	RwdExp;
	public float	RwdGold;
	public int	RwdItem1;
	public int	RwdItem1_Rate;
	public int	RwdItem2;
	public int	RwdItem2_Rate;
	public int	RwdItem3;
	public int	RwdItem3_Rate;
	public int	RwdItem4;
	public int	RwdItem4_Rate;
	public int	RwdItem5;
	public int	RwdItem5_Rate;
	public float	RareHPRate;
	public float	HeroHPRate;
	public float	RareAttackRate;
	public float	HeroAttackRate;
	public float	Mass;
	public float	Speed_Walk;
	public float	Speed_Run;
	public float	Speed_Compulusion;
	public float	Attack_Delay;
	public int	Not_Ragdoll;
	public float	Idle_Time_Min;
	public float	Idle_Time_Max;
	public float	Wandering_Distance;
	public float	Player_Seach_Range;
	public float	Player_Missing_Range;
	public float	Attack_Range_Min;
	public float	Attack_Range_Max;
	public float	Rear_Chase_Distance;
	public float	Rear_Chase_Distance_Back;
	public int	Call_Enemy_Damage_Count;
	public int	Enemy_Count_Min;
	public int	Enemy_Count_Max;
	public float	Call_Enemy_Damage_Hp_Percent;
	public int	Enemy_Hp_Percent_Min;
	public int	Enemy_Hp_Percent_Max;
	public int	Ignore_Call_Enemy;
	public int	Is_Search_Priority_Player;
	public int	Is_Fight_Priority_Player;
	public int	Is_Waypoint_Ignore;
	public int	AInvoking_Danger_Type;
	public int	AIFSMType;
	public int	Enemy_Type;
	public int	Score_Type;
	public int	Ability_Type;
	public int	Sk0Value;
	public int	Sk1Value;
	public int	Sk2Value;
	public int	Sk3Value;
	public int	Sk4Value;
	public int	Sk5Value;
	public int	Sk6Value;
	public int	Sk7Value;
	public int	Sk8Value;
	public int	Sk9Value;
	public int	Sk10Value;
	public int	Sk11Value;
	public int	Sk12Value;
	public int	Sk13Value;
	public int	Sk14Value;
	public string	Name;
	public string	ModelPrefName;
	public string	Type;
	public string	MobType;

	public int[]	SkillValue;

	/// <summary>
	/// Gathers Sk0Value..Sk14Value into SkillValue.
	/// </summary>
	public void SetSkillValue()
	{
		SkillValue = new int[] { Sk0Value, Sk1Value, Sk2Value, Sk3Value, Sk4Value, Sk5Value, Sk6Value, Sk7Value,
			Sk8Value, Sk9Value, Sk10Value, Sk11Value, Sk12Value, Sk13Value, Sk14Value };
	}

	public void DataClear()
	{
		// 랜덤 값
		int rn = UnityEngine.Random.Range( 1, 100000 );
		ID += rn;
		Level += rn;
		Zone += rn;
		BossType += rn;
		Hp += rn;
		Defence += rn;
		AttackMin += rn;
		AttackMax += rn;
		Attack_Fire += rn;
		Attack_Ice += rn;
		Attack_Lightning += rn;
		Defence_Fire += rn;
		Defence_Ice += rn;
		Defence_Lightning += rn;
		AiType += rn;
		RwdGold_Rate += rn;
		RwdExp += rn;
		RwdGold += rn;
		RwdItem1 += rn;
		RwdItem1_Rate += rn;
		RwdItem2 += rn;
		RwdItem2_Rate += rn;
		RwdItem3 += rn;
		RwdItem3_Rate += rn;
		RwdItem4 += rn;
		RwdItem4_Rate += rn;
		RwdItem5 += rn;
		RwdItem5_Rate += rn;
		RareHPRate += rn;
		HeroHPRate += rn;
		RareAttackRate += rn;
		HeroAttackRate += rn;
		Mass += rn;
		Speed_Walk += rn;
		Speed_Run += rn;
		Speed_Compulusion += rn;
		Attack_Delay += rn;
		Not_Ragdoll += rn;
		Idle_Time_Min += rn;
		Idle_Time_Max += rn;
		Wandering_Distance += rn;
		Player_Seach_Range += rn;
		Player_Missing_Range += rn;
		Attack_Range_Min += rn;
		Attack_Range_Max += rn;
		Rear_Chase_Distance += rn;
		Rear_Chase_Distance_Back += rn;
		Call_Enemy_Damage_Count += rn;
		Enemy_Count_Min += rn;
		Enemy_Count_Max += rn;
		Call_Enemy_Damage_Hp_Percent += rn;
		Enemy_Hp_Percent_Min += rn;
		Enemy_Hp_Percent_Max += rn;
		Ignore_Call_Enemy += rn;
		Is_Search_Priority_Player += rn;
		Is_Fight_Priority_Player += rn;
		Is_Waypoint_Ignore += rn;
		AInvoking_Danger_Type += rn;
		AIFSMType += rn;
		Enemy_Type += rn;
		Score_Type += rn;
		Ability_Type += rn;
		Sk0Value += rn;
		Sk1Value += rn;
		Sk2Value += rn;
		Sk3Value += rn;
		Sk4Value += rn;
		Sk5Value += rn;
		Sk6Value += rn;
		Sk7Value += rn;
		Sk8Value += rn;
		Sk9Value += rn;
		Sk10Value += rn;
		Sk11Value += rn;
		Sk12Value += rn;
		Sk13Value += rn;
		Sk14Value += rn;
		Name = string.Empty;
		ModelPrefName = string.Empty;
		Type = string.Empty;
		MobType = string.Empty;
	}
}
