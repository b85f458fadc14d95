/*
 * Keeps a monster row after it has been read from the table. Level, Hp, Defence, the two attack
 * bounds and the four rare and hero rates live in TORRALOR.TorraLorInt and TorraLorFloat holders,
 * and Name and ModelPrefName live in SecureString holders; all of these are reached only through
 * properties, while the remaining stats stay plain public fields. The MonsterData constructor runs
 * Init and then SetData, which copies every value across and finally calls DataClear on the source
 * row. GetData goes the other way and builds a fresh MonsterData from the current values. Init
 * must run before any property, SetData or SetSkillValue is used.
 */
using UnityEngine;

public class MonsterData_TorraLor
{
    public int ID;
    /// <summary>
    /// Level and the other holder-backed stats are reachable only through the properties at the end
    /// of the class, which pass each value through get and set on its holder.
    /// </summary>
    private TORRALOR.TorraLorInt _TORRALOR_Level;
    private TORRALOR.TorraLorFloat _TORRALOR_Hp;
    private TORRALOR.TorraLorFloat _TORRALOR_Defence;
    private TORRALOR.TorraLorFloat _TORRALOR_AttackMin;
    private TORRALOR.TorraLorFloat _TORRALOR_AttackMax;
    public float Attack_Fire;
	public float Attack_Ice;
	public float Attack_Lightning;
	public float Defence_Fire;
	public float Defence_Ice;
	public float Defence_Lightning;
    public int AiType;
    public int RwdGold_Rate;
    public float RwdExp;
    public float RwdGold;
    public int RwdItem1;
    public int RwdItem1_Rate;
    public int RwdItem2;
    public int RwdItem2_Rate;
    public int RwdItem3;
    public int RwdItem3_Rate;
    public int RwdItem4;
    public int RwdItem4_Rate;
    public int RwdItem5;
    public int RwdItem5_Rate;
    private TORRALOR.TorraLorFloat _TORRALOR_RareHPRate;
    private TORRALOR.TorraLorFloat _TORRALOR_HeroHPRate;
    private TORRALOR.TorraLorFloat _TORRALOR_RareAttackRate;
    private TORRALOR.TorraLorFloat _TORRALOR_HeroAttackRate;
    public float Mass;
    public float Speed_Walk;
    public float Speed_Run;
    public float Speed_Compulusion;
    public float Attack_Delay;
    public int Not_Ragdoll;
    public float Idle_Time_Min;
    public float Idle_Time_Max;
    public float Wandering_Distance;
    public float Player_Seach_Range;
    public float Player_Missing_Range;
    public float Attack_Range_Min;
    public float Attack_Range_Max;
    public float Rear_Chase_Distance;
    public float Rear_Chase_Distance_Back;
    public int Call_Enemy_Damage_Count;
    public int Enemy_Count_Min;
    public int Enemy_Count_Max;
    public float Call_Enemy_Damage_Hp_Percent;
    public int Enemy_Hp_Percent_Min;
    public int Enemy_Hp_Percent_Max;
    public int Ignore_Call_Enemy;
    public int Is_Search_Priority_Player;
    public int Is_Fight_Priority_Player;
    public int Is_Waypoint_Ignore;
    public int AInvoking_Danger_Type;
    public int AIFSMType;
    public int Enemy_Type;
    public int Score_Type;
    public int Ability_Type;
	/// <summary>
	/// SetSkillValue fills this in place, so it must already be the 15-element array that Init
	/// creates. Index n holds skill SkN Value.
	/// </summary>
	public int[] SkillValue;

    // 문자열
    private SecureString _Name;
    private SecureString _ModelPrefName;

    // 미사용 문자열
    public string Type;
    public string MobType;

    /// <summary>
    /// Creates no holders and no skill array. Init must be called before this instance is read or
    /// filled; otherwise the property accessors and SetSkillValue dereference null.
    /// </summary>
    public MonsterData_TorraLor()
    {

    }

    public MonsterData_TorraLor(MonsterData _Data)
    {
        // Init has to come first because SetData writes through the property setters and into
        // SkillValue, and both need the objects Init creates.
        Init();
        SetData(_Data);
    }

    /// <summary>
    /// Each call replaces all holders and the skill array with new ones. Calling it on a filled
    /// instance discards the values stored so far and leaves SkillValue all zeros.
    /// </summary>
    public void Init()
    {
        _TORRALOR_Level = new TORRALOR.TorraLorInt();
        _TORRALOR_Hp = new TORRALOR.TorraLorFloat();
        _TORRALOR_Defence = new TORRALOR.TorraLorFloat();
        _TORRALOR_AttackMin = new TORRALOR.TorraLorFloat();
        _TORRALOR_AttackMax = new TORRALOR.TorraLorFloat();
        _TORRALOR_RareHPRate = new TORRALOR.TorraLorFloat();
        _TORRALOR_HeroHPRate = new TORRALOR.TorraLorFloat();
        _TORRALOR_RareAttackRate = new TORRALOR.TorraLorFloat();
        _TORRALOR_HeroAttackRate = new TORRALOR.TorraLorFloat();

        SkillValue = new int[15];

        _Name = new SecureString();
        _ModelPrefName = new SecureString();
    }

    /// <summary>
    /// Reads everything from _Data before changing it. The properties route Level, Hp and the other
    /// holder-backed stats into their holders, and the plain fields are copied directly. The last
    /// step changes the caller's object, so its table values should not be read from it afterwards.
    /// </summary>
    public void SetData( MonsterData _Data )
    {
        ID = _Data.ID;
        Name = _Data.Name;
        Level = _Data.Level;
        ModelPrefName = _Data.ModelPrefName;
        Hp = _Data.Hp;
        Mass = _Data.Mass;
        Defence = _Data.Defence;
        AttackMin = _Data.AttackMin;
        AttackMax = _Data.AttackMax;
        Attack_Fire = _Data.Attack_Fire;
        Attack_Ice = _Data.Attack_Ice;
        Attack_Lightning = _Data.Attack_Lightning;
        Defence_Fire = _Data.Defence_Fire;
        Defence_Ice = _Data.Defence_Ice;
        Defence_Lightning = _Data.Defence_Lightning;
        AiType = _Data.AiType;
        RwdExp = _Data.RwdExp;
        RwdGold = _Data.RwdGold;
        RwdGold_Rate = _Data.RwdGold_Rate;
        RwdItem1 = _Data.RwdItem1;
        RwdItem1_Rate = _Data.RwdItem1_Rate;
        RwdItem2 = _Data.RwdItem2;
        RwdItem2_Rate = _Data.RwdItem2_Rate;
        RwdItem3 = _Data.RwdItem3;
        RwdItem3_Rate = _Data.RwdItem3_Rate;
        RwdItem4 = _Data.RwdItem4;
        RwdItem4_Rate = _Data.RwdItem4_Rate;
        RwdItem5 = _Data.RwdItem5;
        RwdItem5_Rate = _Data.RwdItem5_Rate;
        RareHPRate = _Data.RareHPRate;
        HeroHPRate = _Data.HeroHPRate;
        RareAttackRate = _Data.RareAttackRate;
        HeroAttackRate = _Data.HeroAttackRate;

        Speed_Walk = _Data.Speed_Walk;
        Speed_Run = _Data.Speed_Run;
        Speed_Compulusion = _Data.Speed_Compulusion;
        Attack_Delay = _Data.Attack_Delay;
        Not_Ragdoll = _Data.Not_Ragdoll;
        Idle_Time_Min = _Data.Idle_Time_Min;
        Idle_Time_Max = _Data.Idle_Time_Max;
        Wandering_Distance = _Data.Wandering_Distance;
        Player_Seach_Range = _Data.Player_Seach_Range;
        Player_Missing_Range = _Data.Player_Missing_Range;
        Attack_Range_Min = _Data.Attack_Range_Min;
        Attack_Range_Max = _Data.Attack_Range_Max;
        Rear_Chase_Distance = _Data.Rear_Chase_Distance;
        Rear_Chase_Distance_Back = _Data.Rear_Chase_Distance_Back;
        Call_Enemy_Damage_Count = _Data.Call_Enemy_Damage_Count;
        Enemy_Count_Min = _Data.Enemy_Count_Min;
        Enemy_Count_Max = _Data.Enemy_Count_Max;
        Call_Enemy_Damage_Hp_Percent = _Data.Call_Enemy_Damage_Hp_Percent;
        Enemy_Hp_Percent_Min = _Data.Enemy_Hp_Percent_Min;
        Enemy_Hp_Percent_Max = _Data.Enemy_Hp_Percent_Max;
        Ignore_Call_Enemy = _Data.Ignore_Call_Enemy;
        Is_Search_Priority_Player = _Data.Is_Search_Priority_Player;
        Is_Fight_Priority_Player = _Data.Is_Fight_Priority_Player;
        Is_Waypoint_Ignore = _Data.Is_Waypoint_Ignore;
        AInvoking_Danger_Type = _Data.AInvoking_Danger_Type;
        AIFSMType = _Data.AIFSMType;
        Enemy_Type = _Data.Enemy_Type;
        Score_Type = _Data.Score_Type;
        Ability_Type = _Data.Ability_Type;

        SetSkillValue( _Data );

        Type = string.Empty;
        MobType = string.Empty;

        // This must stay last. DataClear shifts every numeric field of _Data and empties its
        // strings, so any copy placed after it would take shifted values; Hp 350, for example,
        // would arrive as 350 plus the random shift.
        _Data.DataClear();
    }

    /// <summary>
    /// Copies Sk0Value to Sk14Value into the existing SkillValue slots 0 to 14.
    /// MonsterData.SetSkillValue is not used because it would build the array on the source row
    /// instead of on this instance.
    /// </summary>
    public void SetSkillValue( MonsterData _Data )
	{
		SkillValue[0] = _Data.Sk0Value;
		SkillValue[1] = _Data.Sk1Value;
		SkillValue[2] = _Data.Sk2Value;
		SkillValue[3] = _Data.Sk3Value;
		SkillValue[4] = _Data.Sk4Value;
		SkillValue[5] = _Data.Sk5Value;
		SkillValue[6] = _Data.Sk6Value;
		SkillValue[7] = _Data.Sk7Value;
		SkillValue[8] = _Data.Sk8Value;
		SkillValue[9] = _Data.Sk9Value;
		SkillValue[10] = _Data.Sk10Value;
		SkillValue[11] = _Data.Sk11Value;
		SkillValue[12] = _Data.Sk12Value;
		SkillValue[13] = _Data.Sk13Value;
		SkillValue[14] = _Data.Sk14Value;
	}

    /// <summary>
    /// Builds a new row on each call, so changing the result does not affect this instance.
    /// Holder-backed values come out through the property getters, and Type and MobType come back
    /// empty because SetData never stored them.
    /// </summary>
    public MonsterData GetData()
    {
        MonsterData _Data = new MonsterData();
        _Data.ID = ID;
        _Data.Name = Name;
        _Data.Level = Level;
        _Data.ModelPrefName = ModelPrefName;
        _Data.Type = Type;
        _Data.MobType = MobType;
        _Data.Hp = Hp;
        _Data.Mass = Mass;
        _Data.Defence = Defence;
        _Data.AttackMin = AttackMin;
        _Data.AttackMax = AttackMax;
        _Data.Attack_Fire = Attack_Fire;
        _Data.Attack_Ice = Attack_Ice;
        _Data.Attack_Lightning = Attack_Lightning;
        _Data.Defence_Fire = Defence_Fire;
        _Data.Defence_Ice = Defence_Ice;
        _Data.Defence_Lightning = Defence_Lightning;
        _Data.AiType = AiType;
        _Data.Sk0Value = SkillValue[0];
        _Data.Sk1Value = SkillValue[1];
        _Data.Sk2Value = SkillValue[2];
        _Data.Sk3Value = SkillValue[3];
        _Data.Sk4Value = SkillValue[4];
        _Data.Sk5Value = SkillValue[5];
        _Data.Sk6Value = SkillValue[6];
		_Data.Sk7Value = SkillValue[7];
		_Data.Sk8Value = SkillValue[8];
		_Data.Sk9Value = SkillValue[9];
		_Data.Sk10Value = SkillValue[10];
		_Data.Sk11Value = SkillValue[11];
		_Data.Sk12Value = SkillValue[12];
		_Data.Sk13Value = SkillValue[13];
		_Data.Sk14Value = SkillValue[14];

        _Data.RwdExp = RwdExp;
        _Data.RwdGold = RwdGold;
        _Data.RwdGold_Rate = RwdGold_Rate;
        _Data.RwdItem1 = RwdItem1;
        _Data.RwdItem1_Rate = RwdItem1_Rate;
        _Data.RwdItem2 = RwdItem2;
        _Data.RwdItem2_Rate = RwdItem2_Rate;
        _Data.RwdItem3 = RwdItem3;
        _Data.RwdItem3_Rate = RwdItem3_Rate;
        _Data.RwdItem4 = RwdItem4;
        _Data.RwdItem4_Rate = RwdItem4_Rate;
        _Data.RwdItem5 = RwdItem5;
        _Data.RwdItem5_Rate = RwdItem5_Rate;
        _Data.RareHPRate = RareHPRate;
        _Data.HeroHPRate = HeroHPRate;
        _Data.RareAttackRate = RareAttackRate;
        _Data.HeroAttackRate = HeroAttackRate;
        _Data.Speed_Walk = Speed_Walk;
        _Data.Speed_Run = Speed_Run;
        _Data.Speed_Compulusion = Speed_Compulusion;
        _Data.Attack_Delay = Attack_Delay;
        _Data.Not_Ragdoll = Not_Ragdoll;
        _Data.Idle_Time_Min = Idle_Time_Min;
        _Data.Idle_Time_Max = Idle_Time_Max;
        _Data.Wandering_Distance = Wandering_Distance;
        _Data.Player_Seach_Range = Player_Seach_Range;
        _Data.Player_Missing_Range = Player_Missing_Range;
        _Data.Attack_Range_Min = Attack_Range_Min;
        _Data.Attack_Range_Max = Attack_Range_Max;
        _Data.Rear_Chase_Distance = Rear_Chase_Distance;
        _Data.Rear_Chase_Distance_Back = Rear_Chase_Distance_Back;
        _Data.Call_Enemy_Damage_Count = Call_Enemy_Damage_Count;
        _Data.Enemy_Count_Min = Enemy_Count_Min;
        _Data.Enemy_Count_Max = Enemy_Count_Max;
        _Data.Call_Enemy_Damage_Hp_Percent = Call_Enemy_Damage_Hp_Percent;
        _Data.Enemy_Hp_Percent_Min = Enemy_Hp_Percent_Min;
        _Data.Enemy_Hp_Percent_Max = Enemy_Hp_Percent_Max;
        _Data.Ignore_Call_Enemy = Ignore_Call_Enemy;
        _Data.Is_Search_Priority_Player = Is_Search_Priority_Player;
        _Data.Is_Fight_Priority_Player = Is_Fight_Priority_Player;
        _Data.Is_Waypoint_Ignore = Is_Waypoint_Ignore;
        _Data.AInvoking_Danger_Type = AInvoking_Danger_Type;
        _Data.AIFSMType = AIFSMType;
        _Data.Enemy_Type = Enemy_Type;
        _Data.Score_Type = Score_Type;
        _Data.Ability_Type = Ability_Type;
        // Rebuilds the returned row's own SkillValue array from the Sk fields just set, so both
        // forms agree; without this call the array would stay null.
        _Data.SetSkillValue();

        return _Data;
    }

    /// <summary>
    /// Name and ModelPrefName go through their SecureString holders in both directions; the getter
    /// returns whatever the holder's GetData gives back.
    /// </summary>
    public string Name
    {
        get { return _Name.GetData(); }
        set { _Name.SetData( value ); }
    }

    public string ModelPrefName
    {
        get { return _ModelPrefName.GetData(); }
        set { _ModelPrefName.SetData( value ); }
    }

    /// <summary>
    /// Reads and writes go straight to the holder's get and set, and the same pattern repeats for
    /// each holder-backed stat below.
    /// </summary>
    public int Level
    {
        get { return _TORRALOR_Level.get(); }
        set { bool _result = _TORRALOR_Level.set( value ); }
    }

    public float Hp
    {
        get { return _TORRALOR_Hp.get(); }
        set { bool _result = _TORRALOR_Hp.set( value ); }
    }

    public float Defence
    {
        get { return _TORRALOR_Defence.get(); }
        set { bool _result = _TORRALOR_Defence.set(value); }
    }

    public float AttackMin
    {
        get { return _TORRALOR_AttackMin.get(); }
        set { bool _result = _TORRALOR_AttackMin.set(value); }
    }

    public float AttackMax
    {
        get { return _TORRALOR_AttackMax.get(); }
        set { bool _result = _TORRALOR_AttackMax.set(value); }
    }

    public float RareHPRate
    {
        get { return _TORRALOR_RareHPRate.get(); }
        set { bool _result = _TORRALOR_RareHPRate.set(value); }
    }

    public float HeroHPRate
    {
        get { return _TORRALOR_HeroHPRate.get(); }
        set { bool _result = _TORRALOR_HeroHPRate.set(value); }
    }

    public float RareAttackRate
    {
        get { return _TORRALOR_RareAttackRate.get(); }
        set { bool _result = _TORRALOR_RareAttackRate.set(value); }
    }

    public float HeroAttackRate
    {
        get { return _TORRALOR_HeroAttackRate.get(); }
        set { bool _result = _TORRALOR_HeroAttackRate.set(value); }
    }
}
