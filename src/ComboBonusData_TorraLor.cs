/*
 * Holds a combo range and its critical bonus, copied from a ComboBonusData record into three
 * TORRALOR.TorraLorInt wrappers exposed as properties.
 */
using System;

[Serializable]
public class ComboBonusData_TorraLor
{
    private TORRALOR.TorraLorInt _TORRALOR_MinCombo;
    private TORRALOR.TorraLorInt _TORRALOR_MaxCombo;
    private TORRALOR.TorraLorInt _TORRALOR_BonusCri;

    public int MinCombo
    {
        get { return _TORRALOR_MinCombo.get(); }
        set { bool _result = _TORRALOR_MinCombo.set( value ); }
    }

    public int MaxCombo
    {
        get { return _TORRALOR_MaxCombo.get(); }
        set { bool _result = _TORRALOR_MaxCombo.set( value ); }
    }

    public int BonusCri
    {
        get { return _TORRALOR_BonusCri.get(); }
        set { bool _result = _TORRALOR_BonusCri.set( value ); }
    }

    /// <summary>
    /// Leaves all three wrappers null, so Init must run before any property is touched.
    /// </summary>
    public ComboBonusData_TorraLor()
    {

    }

    public ComboBonusData_TorraLor(ComboBonusData _Data)
    {
        Init();
        SetData(_Data);
    }

    public void Init()
    {
        _TORRALOR_MinCombo = new TORRALOR.TorraLorInt();
        _TORRALOR_MaxCombo = new TORRALOR.TorraLorInt();
        _TORRALOR_BonusCri = new TORRALOR.TorraLorInt();
    }

    public void SetData( ComboBonusData _Data )
    {
        MinCombo = _Data.MinCombo;
        MaxCombo = _Data.MaxCombo;
        BonusCri = _Data.BonusCri;

        // Runs after all three copies, since DataClear adds a random offset to each source field.
        _Data.DataClear();
    }
}
