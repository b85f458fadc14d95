/*
 * Represents one armor piece (body, helmet, gloves or shoes) in the player's inventory. Every
 * constructor forwards its arguments to CItem, and all but the Item overload add ItemType.eArmor
 * as the kind. CGamer keeps all four pieces in one armor inventory keyed by ISN. GetCharResInfo
 * looks each of a character's four slot ISNs up there and copies out the item code. ReloadData
 * creates these from server rows whose type converts to eArmor, and UpdateCombatPower refreshes
 * the cached combat power whenever CGamer asks.
 */
using UnityEngine;
using System;

/// <summary>
/// Armor pieces (body, helmet, gloves, shoes). Same constructors as CWeaponItem; the combat power comes from InGameData.GetCombatPower_Armor.
/// </summary>
[Serializable]
public class CArmorItem : CItem
{
    /// <summary>
    /// The type comes from the item data rather than being fixed to eArmor.
    /// </summary>
    public CArmorItem( Item inItem,
                        bool _NewFlag = false)

        : base( inItem, _NewFlag )
    {}

    /// <summary>
    /// Built from an ItemInfo record with the kind passed to CItem as eArmor, not read from the
    /// record as in the Item overload.
    /// </summary>
    public CArmorItem( ItemInfo inItem)
        :base(inItem,ItemType.eArmor)
    {}

    /// <summary>
    /// Minimal form with just ISN, code, class and current level; everything else is whatever this
    /// CItem overload sets by itself.
    /// </summary>
    public CArmorItem( Int64 _nISN, 
                        int _nCode, 
                        int _nClass,
                        int _cur_level ) : base( _nISN,
                                                 _nCode, 
                                                 _nClass,
                                                 _cur_level, 
                                                 ItemType.eArmor )
    {
    }


    /// <summary>
    /// Full saved state with no options; the owning character code and the only-character index are
    /// forwarded unchanged, and no new-item flag can be passed.
    /// </summary>
    public CArmorItem( Int64 _nISN,
                        int _nCode, 
                        int _nClass,
                        int _cur_level, 
                        int _max_level, 
                        int _exp,
                        int _enhanceLevel,
                        int _equipCharCode, 
                        int _onlyCharIdx,
                        RegistType _regist ) : base(
                                                        _nISN,
                                                        _nCode, 
                                                        _nClass,
                                                        _cur_level, 
                                                        _max_level, 
                                                        _exp,
                                                        _enhanceLevel,
                                                        _equipCharCode, 
                                                        _onlyCharIdx,
                                                        ItemType.eArmor,
                                                        _regist)

    {
    }
                

    /// <summary>
    /// Options as an array of types and an array of values, forwarded untouched so their pairing is
    /// decided in CItem; _NewFlag is false unless given.
    /// </summary>
    public CArmorItem( 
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
                        int[] _optionValueArray,
                        bool _NewFlag = false ) : base( 
                                                        _nISN,
                                                        _nCode, 
                                                        _nClass,
                                                        _cur_level, 
                                                        _max_level, 
                                                        _exp,
                                                        _enhanceLevel,
                                                        _equipCharCode, 
                                                        _onlyCharIdx,
                                                        ItemType.eArmor,                                                     
                                                        _regist, 
                                                        _optionTypeArray,
                                                        _optionValueArray,
                                                        _NewFlag )
    {
    }

    /// <summary>
    /// Same saved fields as the previous overload, with the options already packed as
    /// ItemOptionData entries.
    /// </summary>
    public CArmorItem( Int64 _nISN,
                        int _nCode, 
                        int _nClass,
                        int _cur_level, 
                        int _max_level, 
                        int _exp,
                        int _enhanceLevel,
                        int _equipCharCode, 
                        int _onlyCharIdx,
                        RegistType _regist,                     
                        ItemOptionData[] _optionDataArray,
                        bool _NewFlag = false) : 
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
                                ItemType.eArmor,                         
                                _regist,
                                _optionDataArray,
                                _NewFlag)

    {
    }

    /// <summary>
    /// Exactly three options passed one by one, forwarded as the three types followed by the three
    /// values; there is no _NewFlag parameter in this form.
    /// </summary>
    public CArmorItem( 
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
                        int _optionValue3): 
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
                                ItemType.eArmor,                         
                                _regist,
                                _optionType1,
                                _optionType2,
                                _optionType3,
                                _optionValue1,
                                _optionValue2,
                                _optionValue3)
    {
    }
    
    /// <summary>
    /// Caches the armor's combat power from its code, level and options as they are now; CGamer
    /// calls it for one ISN or for all of TotalInventory, so it must run again after the level or
    /// options change for the cached value to match.
    /// </summary>
    public override void UpdateCombatPower()
    {
        // All four armor slots share this one formula; the piece is told apart only by its
        // ItemCode, and the slot it is worn in plays no part.
        Combatpower = InGameData.GetCombatPower_Armor(ItemCode, ItemLevel, OptionDataArray);
    }
}
