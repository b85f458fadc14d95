using UnityEngine;

/// <summary>
/// A row of the skill table in secure form. S_* are the skill's effect (type, params, duration in
/// 1/10000 s), C_* its trigger condition, Cooltime in ms. SkillInfo and SkillEffect are the loaded
/// prefab components of a passive skill, set at run time.
/// </summary>
public class SkillData_TorraLor
{
    public int S_Id;                           // 스킬 아이디
    public int S_Type;                         // 스킬 효과 종류
    public int Condition;                      // 발동 조건
    public int CoolTick;                       // 조건 검사 간격
    public int TickRate;                       // 도트 간격
    public bool bUsePassiveSkill;              // 패시브 사용 가능 여부

    public PlayerSkillInfo SkillInfo;          // 스킬 정보 프리팹
    public SkillEffectInfo SkillEffect;        // 스킬 이펙트 프리팹

    private TORRALOR.TorraLorInt _TORRALOR_Code;
    private TORRALOR.TorraLorInt _TORRALOR_S_Param1;
    private TORRALOR.TorraLorInt _TORRALOR_S_Param1_Up;     // 레벨당 S_Param1 증가량
    private TORRALOR.TorraLorInt _TORRALOR_S_Param2;
    private TORRALOR.TorraLorInt _TORRALOR_S_Duration;
    private TORRALOR.TorraLorInt _TORRALOR_C_Param1;
    private TORRALOR.TorraLorInt _TORRALOR_C_Param2;
    private TORRALOR.TorraLorInt _TORRALOR_Cooltime;

    // 문자열
    private SecureString _Name;
    private SecureString _IconName;
    private SecureString _EffectName;
    private SecureString _PrefabName;
    private SecureString _Use_SubType;

    public SkillData_TorraLor()
    {
        Init();
    }

    public void Init()
    {
        _TORRALOR_Code = new TORRALOR.TorraLorInt();
        _TORRALOR_S_Param1 = new TORRALOR.TorraLorInt();
        _TORRALOR_S_Param1_Up = new TORRALOR.TorraLorInt();
        _TORRALOR_S_Param2 = new TORRALOR.TorraLorInt();
        _TORRALOR_S_Duration = new TORRALOR.TorraLorInt();
        _TORRALOR_C_Param1 = new TORRALOR.TorraLorInt();
        _TORRALOR_C_Param2 = new TORRALOR.TorraLorInt();
        _TORRALOR_Cooltime = new TORRALOR.TorraLorInt();

        _Name = new SecureString();
        _IconName = new SecureString();
        _EffectName = new SecureString();
        _PrefabName = new SecureString();
        _Use_SubType = new SecureString();
    }

    /// <summary>
    /// S_Param1 at a skill level: level 1 gives S_Param1, each level above adds S_Param1_Up.
    /// </summary>
    public float Get_S_Param1( int _Level )
    {
        return S_Param1 + ( Mathf.Max( _Level, 1 ) - 1 ) * S_Param1_Up;
    }

    public int Code
    {
        get { return _TORRALOR_Code.get(); }
        set { bool _result = _TORRALOR_Code.set( value ); }
    }

    public int S_Param1
    {
        get { return _TORRALOR_S_Param1.get(); }
        set { bool _result = _TORRALOR_S_Param1.set( value ); }
    }

    public int S_Param1_Up
    {
        get { return _TORRALOR_S_Param1_Up.get(); }
        set { bool _result = _TORRALOR_S_Param1_Up.set( value ); }
    }

    public int S_Param2
    {
        get { return _TORRALOR_S_Param2.get(); }
        set { bool _result = _TORRALOR_S_Param2.set( value ); }
    }

    public int S_Duration
    {
        get { return _TORRALOR_S_Duration.get(); }
        set { bool _result = _TORRALOR_S_Duration.set( value ); }
    }

    public int C_Param1
    {
        get { return _TORRALOR_C_Param1.get(); }
        set { bool _result = _TORRALOR_C_Param1.set( value ); }
    }

    public int C_Param2
    {
        get { return _TORRALOR_C_Param2.get(); }
        set { bool _result = _TORRALOR_C_Param2.set( value ); }
    }

    public int Cooltime
    {
        get { return _TORRALOR_Cooltime.get(); }
        set { bool _result = _TORRALOR_Cooltime.set( value ); }
    }

    public string Name
    {
        get { return _Name.GetData(); }
        set { _Name.SetData( value ); }
    }

    public string IconName
    {
        get { return _IconName.GetData(); }
        set { _IconName.SetData( value ); }
    }

    public string EffectName
    {
        get { return _EffectName.GetData(); }
        set { _EffectName.SetData( value ); }
    }

    public string PrefabName
    {
        get { return _PrefabName.GetData(); }
        set { _PrefabName.SetData( value ); }
    }

    public string Use_SubType
    {
        get { return _Use_SubType.GetData(); }
        set { _Use_SubType.SetData( value ); }
    }
}
