/// <summary>
/// A row of the weapon table in secure form. The row's columns are the members; the table loader
/// fills them by name.
/// </summary>
public class WeaponData_TorraLor : DBInfomation_TorraLor
{
    public eWeaponType Type;                   // 무기 종류
    public string Info;                        // 설명
    public int EquipCharacterIdx;              // 착용 가능 캐릭터
    public int EquipLv;                        // 착용 레벨
    public int UpgradeItemCode;                // 승급 후 아이템 코드
    public int Ability;                        // 무기 속성 코드 (WeaponPropData)
    public int Skill1;                         // 무기 스킬
    public int Skill2;
    public int Skill3;
    public int Skill4;
    public float UpATK;                        // 레벨당 공격력 증가량
    private TORRALOR.TorraLorInt _TORRALOR_SellPrice;   // 판매가
    private TORRALOR.TorraLorInt _TORRALOR_Attack;      // 공격력

    public WeaponData_TorraLor()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();
        _TORRALOR_SellPrice = new TORRALOR.TorraLorInt();
        _TORRALOR_Attack = new TORRALOR.TorraLorInt();
    }

    public int SellPrice
    {
        get { return _TORRALOR_SellPrice.get(); }
        set { bool _result = _TORRALOR_SellPrice.set( value ); }
    }

    public int Attack
    {
        get { return _TORRALOR_Attack.get(); }
        set { bool _result = _TORRALOR_Attack.set( value ); }
    }
}
