/// <summary>
/// A row of the accessory table in secure form.
/// </summary>
public class AccessoryData_TorraLor : DBInfomation_TorraLor
{
    public string Info;                        // 설명
    public int EquipCharacterIdx;              // 착용 가능 캐릭터
    public int EquipLv;                        // 착용 레벨
    public int UpgradeItemCode;                // 승급 후 아이템 코드
    public int AttackDamage;                   // 공격력
    public int Defense;                        // 방어력
    public int HP;                             // 체력
    public int HpRegen;                        // 체력 회복
    public float CriticalRate;                 // 치명타 확률 (1 = 100%)
    public float AttackSpeed_Plus;             // 공격 속도 증가 (1 = 100%)
    public float HpSteal;                      // 흡혈 (1 = 100%)
    private TORRALOR.TorraLorInt _TORRALOR_SellPrice;   // 판매가

    public AccessoryData_TorraLor()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();
        _TORRALOR_SellPrice = new TORRALOR.TorraLorInt();
    }

    public int SellPrice
    {
        get { return _TORRALOR_SellPrice.get(); }
        set { bool _result = _TORRALOR_SellPrice.set( value ); }
    }
}
