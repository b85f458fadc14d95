/*
 * Specializes CItem for pets by fixing the item type to ItemType.ePet in every constructor except
 * the one taking a server Item, where the type comes from the record's type string. Each
 * constructor only forwards to the matching CItem constructor, so init, Clear's defaults and the
 * option handling work as in the base class. CPetItem adds no UpdateCombatPower override, so its
 * stored combat power comes from the base method, which sets 0.
 */
using UnityEngine;
using System;

[Serializable]
public class CPetItem : CItem
{
    /// <summary>
    /// Forwards to CItem's server-record constructor with NewFlag false. The type is converted from
    /// the record rather than forced to ePet.
    /// </summary>
    public CPetItem(Item inItem)
        : base(inItem)
    {
    }

    /// <summary>
    /// Passing ePet instead of MAX_ skips the DataManager.WhatType lookup that the base constructor
    /// would otherwise do.
    /// </summary>
    public CPetItem(ItemInfo inItem)
        : base(inItem, ItemType.ePet)
    {
    }
    /// <summary>
    /// Forwards through CItem's short form, so max level, exp, enhancement, owner fields and
    /// options keep Clear's defaults.
    /// </summary>
    public CPetItem( 
                    Int64 _nISN,
                    int _nCode, 
                    int _nClass,
                    int _cur_level)
                    : base(  _nISN,
                            _nCode, 
                            _nClass,
                            _cur_level, 
                            ItemType.ePet)
    {
    }

    /// <summary>
    /// Full scalar form. NewFlag takes the base default of false, and options stay cleared.
    /// </summary>
    public CPetItem( 
                    Int64 _nISN,
                    int _nCode, 
                    int _nClass,
                    int _cur_level, 
                    int _max_level, 
                    int _exp,
                    int _enhanceLevel,
                    int _equipCharCode,
                    int _onlyCharIdx,
                    RegistType _regist ) : 
        base(
                _nISN,
                _nCode, 
                _nClass,
                _cur_level, 
                _max_level, 
                _exp,
                _enhanceLevel,
                _equipCharCode,
                _onlyCharIdx,
                ItemType.ePet,
                _regist)
    {
    }

    /// <summary>
    /// If either option array is null, the base constructor returns early and options stay cleared.
    /// Otherwise both arrays must hold at least three elements.
    /// </summary>
    public CPetItem( 
                    Int64 _nISN,
                    int _nCode, 
                    int _nClass,
                    int _cur_level, 
                    int _max_level, 
                    int _exp,
                    int _enhanceLevel,
                    int _equipCharCode, 
                    int _onlyCharIdx,
                    RegistType _regist,
                    OptionType[] _optionTypeArray,
                    int[] _optionValueArray ) :  
                        base(
                        _nISN,
                        _nCode, 
                        _nClass,
                        _cur_level, 
                        _max_level, 
                        _exp,
                        _enhanceLevel,
                        _equipCharCode, 
                        _onlyCharIdx,
                        ItemType.ePet,                   
                        _regist,
                        _optionTypeArray,
                        _optionValueArray)

    {
    }

    /// <summary>
    /// A null option array leaves the options cleared, and the base setter ignores an array whose
    /// length is not three.
    /// </summary>
    public CPetItem(
                    Int64 _nISN,
                    int _nCode, 
                    int _nClass,
                    int _cur_level, 
                    int _max_level, 
                    int _exp,
                    int _enhanceLevel,
                    int _equipCharCode, 
                    int _onlyCharIdx,
                    RegistType _regist,
                    ItemOptionData[] _optionDataArray) : 
            base(
                _nISN,
                _nCode, 
                _nClass,
                _cur_level, 
                _max_level, 
                _exp,
                _enhanceLevel,
                _equipCharCode, 
                _onlyCharIdx,
                ItemType.ePet,         
                _regist,
                _optionDataArray)

    {
    }
    /// <summary>
    /// Option arguments pair by position, type 1 with value 1 and so on. NewFlag is false on this
    /// path.
    /// </summary>
    public CPetItem(
                    Int64 _nISN,
                    int _nCode, 
                    int _nClass,
                    int _cur_level, 
                    int _max_level, 
                    int _exp,
                    int _enhanceLevel,
                    int _equipCharCode, 
                    int _onlyCharIdx,
                    RegistType _regist,
                    OptionType _optionType1,
                    OptionType _optionType2,
                    OptionType _optionType3,
                    int _optionValue1,                                             
                    int _optionValue2,
                    int _optionValue3) : 
        base(
                    _nISN,
                    _nCode, 
                    _nClass,
                    _cur_level, 
                    _max_level, 
                    _exp,
                    _enhanceLevel,
                    _equipCharCode, 
                    _onlyCharIdx,
                    ItemType.ePet,
                    _regist,
                    _optionType1,
                    _optionType2,
                    _optionType3,
                    _optionValue1,
                    _optionValue2,
                    _optionValue3)

    {
    }
  
}
