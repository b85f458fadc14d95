/// <summary>
/// A row of the armour table in secure form. Category1 is the slot (eArmorType).
/// </summary>
public class ArmorData_TorraLor : DBInfomation_TorraLor
{
    public int Category1;                      // 착용 부위 (eArmorType)
    public string ModelName;                   // 모델 파일 이름
    public string Info;                        // 설명
    public int EquipCharacterIdx;              // 착용 가능 캐릭터
    public int EquipLv;                        // 착용 레벨
    public int UpgradeItemCode;                // 승급 후 아이템 코드
    public float UpDEF;                        // 레벨당 방어력 증가량
    private TORRALOR.TorraLorInt _TORRALOR_SellPrice;   // 판매가
    private TORRALOR.TorraLorInt _TORRALOR_Defense;     // 방어력
    private TORRALOR.TorraLorInt _TORRALOR_HP;          // 체력

    public ArmorData_TorraLor()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();
        _TORRALOR_SellPrice = new TORRALOR.TorraLorInt();
        _TORRALOR_Defense = new TORRALOR.TorraLorInt();
        _TORRALOR_HP = new TORRALOR.TorraLorInt();
    }

    public int SellPrice
    {
        get { return _TORRALOR_SellPrice.get(); }
        set { bool _result = _TORRALOR_SellPrice.set( value ); }
    }

    public int Defense
    {
        get { return _TORRALOR_Defense.get(); }
        set { bool _result = _TORRALOR_Defense.set( value ); }
    }

    public int HP
    {
        get { return _TORRALOR_HP.get(); }
        set { bool _result = _TORRALOR_HP.set( value ); }
    }
}
