/// <summary>
/// A row of the pet table. FunName/FunParma are the pet's two abilities and their values.
/// </summary>
public class PetData : DBInfomation_TorraLor
{
    public string ModelName;                   // 모델 파일 이름
    public string FunName1;                    // 능력 1
    public int FunParma1;
    public string FunName2;                    // 능력 2
    public int FunParma2;
    private TORRALOR.TorraLorInt _TORRALOR_SellPrice;   // 판매가

    public PetData()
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
