/*
 * Holds one buff entry copied from a BuffData record. TypeCode, Price, BuffType and Value are kept
 * in TORRALOR.TorraLorInt wrappers, Name and IconName in SecureString, and ID, TypeIndex, SaleType
 * and RandomType stay plain fields. Construct it with a BuffData, or call Init before SetData,
 * because the properties dereference objects that only Init creates.
 */
using System;
using UnityEngine;

public class BuffData_TorraLor
{
    public int ID;
    public int TypeIndex;
    public eSaleType SaleType;
    public int RandomType;
    private TORRALOR.TorraLorInt _TORRALOR_TypeCode;
    private TORRALOR.TorraLorInt _TORRALOR_Price;
    private TORRALOR.TorraLorInt _TORRALOR_BuffType;
    private TORRALOR.TorraLorInt _TORRALOR_Value;

    // 문자열
    private SecureString _Name;
    private SecureString _IconName;

    public BuffData_TorraLor()
    {

    }

    public BuffData_TorraLor(BuffData _Data)
    {
        Init();
        SetData(_Data);
    }

    public void Init()
    {
        _TORRALOR_TypeCode = new TORRALOR.TorraLorInt();
        _TORRALOR_Price = new TORRALOR.TorraLorInt();
        _TORRALOR_BuffType = new TORRALOR.TorraLorInt();
        _TORRALOR_Value = new TORRALOR.TorraLorInt();
        
        _Name = new SecureString();
        _IconName = new SecureString();
    }

    public void SetData( BuffData _Data )
    {
        ID = _Data.ID;
        TypeCode = _Data.TypeCode;
        TypeIndex = _Data.TypeIndex;
        SaleType = _Data.SaleType;
        Price = _Data.Price;
        BuffType = _Data.BuffType;
        Value = _Data.Value;
        RandomType = _Data.RandomType;
        Name = _Data.Name;
        IconName = _Data.IconName;

        // Every field is copied out first because DataClear then adds one random offset from 1 to
        // 99999 to each numeric source field and blanks Name and IconName. For example, Price 500
        // with offset 42 becomes 542 in the source.
        _Data.DataClear();
    }

    public string Name
    {
        get{return _Name.GetData();}
        set{_Name.SetData(value);}
    }

    public string IconName
    {
        get {return _IconName.GetData();}
        set{_IconName.SetData(value);}
    }

    public int TypeCode
    {
        get { return _TORRALOR_TypeCode.get(); }
        set { bool _result = _TORRALOR_TypeCode.set( value ); }
    }

    public int Price
    {
        get { return _TORRALOR_Price.get(); }
        set { bool _result = _TORRALOR_Price.set( value ); }
    }

    public int BuffType
    {
        get { return _TORRALOR_BuffType.get(); }
        set { bool _result = _TORRALOR_BuffType.set( value ); }
    }

    public int Value
    {
        get { return _TORRALOR_Value.get(); }
        set { bool _result = _TORRALOR_Value.set( value ); }
    }
}
