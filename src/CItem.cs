/*
 * Models one inventory item whose ISN, code and level live in SecureValues holders, while the
 * other stats are plain fields, plus three option slots. Every constructor first runs init, which
 * creates the holders, creates or resets the three ItemOptionData entries and applies Clear's
 * defaults. It then fills fields from a server record, a table row, reward data or raw arguments,
 * and calls the virtual UpdateCombatPower last so a subclass can compute its power. InputData
 * refills an existing instance the same way, resetting it first. GetCombatPower returns the cached
 * value and recomputes it only while the stored value is not above 0.01.
 */
using UnityEngine;
using System;

#region CItem

[Serializable]
public class CItem
{
    /// <summary>
    /// The properties below read and write ISN, ItemCode and ItemLevel only through these holders'
    /// get and set. The holders must exist before Clear or any property setter runs, which is why
    /// init creates them first.
    /// </summary>
    SecureValues.TorraLorLong		_TORRALOR_ISN = null;
    SecureValues.SecureInt		_TORRALOR_ItemCode = null;
    public int				ItemClass;
    SecureValues.SecureInt		_TORRALOR_ItemLevel = null;

    public int				ItemLevel_Max;
    public int				ItemExp;
    public int				ItemEnhanceLevel;
    public int				EquipCharacterCode;
    public int       onlyCharIdx;
    public bool				NewFlag;

    public ItemType			type;
    public RegistType		Regist;

    /// <summary>
    /// Holds three entries after init. This field is assigned only when it is null, and the
    /// OptionDataArray setter hands values to the existing entries instead of replacing the array,
    /// so the array instance stays the same for the object's life.
    /// </summary>
    ItemOptionData[]		_Option_Data_Array = null;
    /// <summary>
    /// Protected so a subclass's UpdateCombatPower can store its result. Clear resets it to 0, and
    /// GetCombatPower treats any value not above 0.01 as not yet computed.
    /// </summary>
    protected float			Combatpower;


    #region constructor/destructor
    /// <summary>
    /// Leaves the item at Clear's defaults (ISN -1, code -1, level 1, max level 30, type MAX_) and
    /// does not call UpdateCombatPower. Clone starts from this constructor.
    /// </summary>
    public CItem()
    {
        init();
    }

    #region Actual Use
    // Item.cs
    public CItem(Item inItemData,
                 bool _NewFlag = false )
    {
        // Fills the item from a server Item record. Grade and type arrive as strings and are
        // converted by DataManager, and Regist is forced to eNone. Options are taken only if the
        // record's array is non-null and has exactly three entries, as the OptionDataArray setter
        // requires.
        init();

        ISN = inItemData.isn;
        ItemCode = inItemData.itemCode;
        ItemClass = DataManager.ConvertItemGradeStr( inItemData.itemClass );

        ItemLevel = inItemData.level;
        ItemLevel_Max = inItemData.maxLv;
        ItemExp = inItemData.exp;
        ItemEnhanceLevel = inItemData.enhanceLv;

        EquipCharacterCode = inItemData.equipCharCode;
        onlyCharIdx = inItemData.onlyCharIdx;

        type = DataManager.ConvertItemTypeStr( inItemData.itemType );
        Regist = RegistType.eNone;

        NewFlag = _NewFlag;

        OptionDataArray = inItemData.OptionDataArray;
        UpdateCombatPower();
    }

    /// <summary>
    /// Builds the item from a table ItemInfo row. ISN and EquipCharacterCode are set to -1, and
    /// NewFlag stays false. Passing ItemType.MAX_ makes DataManager.WhatType derive the type from
    /// the code; any other value is used as given.
    /// </summary>
    public CItem(ItemInfo inItemData,
                 ItemType _type)
    {
        init();

        ISN = -1;
        ItemCode = inItemData.Code;
        ItemClass = inItemData.Class;

        ItemLevel = inItemData.Level;
        ItemLevel_Max = inItemData.Level_Max;
        ItemExp = inItemData.Exp;
        ItemEnhanceLevel = inItemData.EnhanceLevel;

        EquipCharacterCode = -1;
        onlyCharIdx = 0;

        type = _type == ItemType.MAX_ ? DataManager.Instance.WhatType( inItemData.Code ) : _type;
        Regist = RegistType.eNone;

        OptionDataArray = inItemData.OptionDataArray;
        UpdateCombatPower();
    }
    #endregion Actual Use


    /// <summary>
    /// Shortcut that forwards to the next constructor with ItemClass 0. Max level, exp,
    /// enhancement, owner fields and options keep Clear's defaults.
    /// </summary>
    public CItem(Int64 _nISN,
                 int _nCode,
                 int _cur_level,
                 ItemType _type) : this( _nISN, _nCode, 0, _cur_level, _type )
    {
    }

    /// <summary>
    /// Sets only ISN, code, class, level and type; every other field keeps the defaults applied by
    /// init.
    /// </summary>
    public CItem( Int64 _nISN,
                  int _nCode, 
                  int _nClass,
                  int _cur_level, 
                  ItemType _type )
    {
        init ();           
        ISN            = _nISN;
        ItemCode       = _nCode;
        ItemClass      = _nClass;
        ItemLevel      = _cur_level;     
        type           = _type;    
        UpdateCombatPower();
    }
    /// <summary>
    /// Same as the previous constructor, but it also records onlyCharIdx.
    /// </summary>
    public CItem(   Int64 _nISN,
                    int _nCode, 
                    int _nClass,
                    int _cur_level, 
                    int _onlyCharIdx,
                    ItemType _type)
    {
        init();
        ISN		   = _nISN;
        ItemCode   = _nCode;
        ItemClass  = _nClass;
        ItemLevel  = _cur_level;
        type       = _type;
        onlyCharIdx = _onlyCharIdx;
        UpdateCombatPower();
    }
    /// <summary>
    /// Full scalar constructor. The option-taking constructors below chain to it, so power is first
    /// computed here with cleared options and then computed again after their options are filled.
    /// </summary>
    public CItem( Int64 _nISN,
                  int _nCode, 
                  int _nClass,
                  int _cur_level, 
                  int _max_level, 
                  int _exp,
                  int _enhanceLevel,
                  int _equipCharCode,
                  int _onlyCharIdx,
                  ItemType _type,
                  RegistType _regist,
                  bool _NewFlag = false)
    {
        init ();           
        ISN				  = _nISN;
        ItemCode          = _nCode;
        ItemClass		  = _nClass;
        ItemLevel         = _cur_level;
        ItemLevel_Max     = _max_level;
        ItemExp           = _exp;
        ItemEnhanceLevel  = _enhanceLevel;
        EquipCharacterCode= _equipCharCode;
        onlyCharIdx       = _onlyCharIdx;
        type              = _type;
        Regist            = _regist;        
        NewFlag           = _NewFlag;
        UpdateCombatPower();
    }

    #region Clone-like mass constructors
    /// <summary>
    /// Builds an item with ISN -1 and type MAX_ from a code, two levels and three option pairs.
    /// Each pair is written straight into the entries returned by the OptionDataArray getter.
    /// </summary>
    public CItem( int _nCode,
                  int _cur_level,
                  int _max_level,
                  OptionType _optionType1,
                  OptionType _optionType2,
                  OptionType _optionType3,
                  int _optionValue1,                                             
                  int _optionValue2,
                  int _optionValue3)
    {
        init();
        ItemCode       = _nCode;                             
        ItemLevel      = _cur_level;
        ItemLevel_Max  = _max_level;

        OptionType[] op_type_array = new OptionType[3] { _optionType1, _optionType2, _optionType3 };
        int[] op_value_array = new int[3] { _optionValue1, _optionValue2, _optionValue3 };

        // init guarantees three non-null entries, so indexes 0 to 2 are valid here.
        for(int p = 0; p != 3; ++p)
        {
            OptionDataArray[ p ].OptionDataType  = op_type_array[ p ];
            OptionDataArray[ p ].OptionDataValue = op_value_array[ p ];
        }
        
        UpdateCombatPower();
    }

    public CItem( Int64 _nISN,
                  int _nCode, 
                  int _nClass,
                  int _cur_level, 
                  int _max_level, 
                  int _exp,
                  int _enhanceLevel,
                  int _equipCharCode, 
                  int _onlyCharIdx,
                  ItemType _type,                                             
                  RegistType _regist,
                  ItemOptionData[] _optionDataArray,
                  bool _NewFlag = false) :
        this( 
            _nISN,
            _nCode,
            _nClass,
            _cur_level,
            _max_level,
            _exp,
            _enhanceLevel,                                                     
            _equipCharCode,      
            _onlyCharIdx,
            _type,                                             
            _regist,
            _NewFlag
            )
    {
        // A null array keeps the cleared options and the power already computed by the chained
        // constructor. A non-null array whose length is not three is ignored by the setter, but
        // power is still recomputed.
        if( _optionDataArray == null )
            return;
        OptionDataArray = _optionDataArray;
        UpdateCombatPower();
    }

    public CItem( Int64 _nISN,
                  int _nCode, 
                  int _nClass,
                  int _cur_level, 
                  int _max_level, 
                  int _exp,
                  int _enhanceLevel,
                  int _equipCharCode, 
                  int _onlyCharIdx,
                  ItemType _type,                                             
                  RegistType _regist,                                                
                  OptionType _optionType1,
                  OptionType _optionType2,
                  OptionType _optionType3,
                  int _optionValue1,                                             
                  int _optionValue2,
                  int _optionValue3) : 

        this( _nISN,
              _nCode, 
              _nClass,
              _cur_level, 
              _max_level, 
              _exp,
              _enhanceLevel,
              _equipCharCode, 
              _onlyCharIdx,
              _type,                                             
              _regist,
              false )
    {
        // The chained constructor passes NewFlag false. Option arguments pair by position, so
        // _optionType1 goes with _optionValue1.
        OptionType[] op_type_array = new OptionType[3] { _optionType1, _optionType2, _optionType3 };
        int[] op_value_array = new int[3] { _optionValue1, _optionValue2, _optionValue3 };

        for(int p = 0; p != 3; ++p)
        {
            OptionDataArray[ p ].OptionDataType  = op_type_array[ p ];
            OptionDataArray[ p ].OptionDataValue = op_value_array[ p ];
        }
        
        UpdateCombatPower();
    }

    public CItem( Int64 _nISN,
                  int _nCode, 
                  int _nClass,
                  int _cur_level, 
                  int _max_level, 
                  int _exp,
                  int _enhanceLevel,
                  int _equipCharCode, 
                  int _onlyCharIdx,
                  ItemType _type,                                             
                  RegistType _regist,
                  OptionType[] _optionTypeArray,
                  int[] _optionValueArray,
                  bool _NewFlag = false ) :

        this (
            _nISN,
            _nCode, 
            _nClass,
            _cur_level, 
            _max_level, 
            _exp,
            _enhanceLevel,
            _equipCharCode, 
            _onlyCharIdx,
            _type,                                             
            _regist,
            _NewFlag
            )
    {
        // If either array is null, options stay cleared and power keeps the value from the chained
        // constructor. Otherwise both arrays must hold at least three elements, because indexes 0
        // to 2 are read.
        if( _optionTypeArray  == null )
            return;
        if( _optionValueArray == null )
            return;
        for(int p = 0; p != 3; ++p)
        {
            OptionDataArray[ p ].OptionDataType  = _optionTypeArray[ p ];
            OptionDataArray[ p ].OptionDataValue = _optionValueArray[ p ];
        }
        
        UpdateCombatPower();
    }
    #endregion Clone-like mass constructors

    /// <summary>
    /// Builds an owned item from a battle-end reward. A null reward leaves the instance at Clear's
    /// defaults, without a power update.
    /// </summary>
    public CItem( HttpGameServer.ProtocolBattleEnd.WinStreakRewardItem inRewardItem)
    {
        init();

        if( inRewardItem == null )
            return;

        // The reward carries option types and values as separate fields. They are cast to
        // OptionType and int and wrapped in three ItemOptionData objects, which the setter below
        // hands to the item's own entries.
        ItemOptionData[] inRewardOptions = new ItemOptionData[3] { new ItemOptionData( (OptionType)(int)inRewardItem.optionType1, (int) inRewardItem.optionValue1 ),
                                                                   new ItemOptionData( (OptionType)(int)inRewardItem.optionType2, (int) inRewardItem.optionValue2 ),
                                                                   new ItemOptionData( (OptionType)(int)inRewardItem.optionType3, (int) inRewardItem.optionValue3 ) };
        ItemType _type = DataManager.Instance.WhatType( inRewardItem.giveItemCode );
        // ItemClass comes from DataManager's data for the reward's item code rather than from the
        // reward itself. EquipCharacterCode is set to 0 below.
        DBInfomation_TorraLor dbInfo = DataManager.Instance.GetItemData( inRewardItem.giveItemCode );

        ISN                = inRewardItem.giveISN;
        ItemCode           = inRewardItem.giveItemCode;
        ItemClass          = dbInfo.Class;

        ItemLevel          = (int) inRewardItem.level;
        ItemLevel_Max      = (int) inRewardItem.maxLv;
        ItemExp            = (int) inRewardItem.exp;
        ItemEnhanceLevel   = (int) inRewardItem.enhanceLv;

        EquipCharacterCode = 0;
        onlyCharIdx        = (int) inRewardItem.onlyCharIdx;

        type               = _type;
        Regist             = RegistType.eNone;

        OptionDataArray    = inRewardOptions;
        UpdateCombatPower();
    }

    /// <summary>
    /// Shared reset step. Holders are created only when missing, so a second call (as InputData
    /// makes) keeps them while Clear resets their values. CreateOptionArray must run before Clear,
    /// because Clear loops over OptionDataArray.
    /// </summary>
    void init()
    {
        if( _TORRALOR_ISN == null )
            _TORRALOR_ISN = new SecureValues.TorraLorLong();
        if( _TORRALOR_ItemCode == null )
            _TORRALOR_ItemCode = new SecureValues.SecureInt();
        if( _TORRALOR_ItemLevel == null )
            _TORRALOR_ItemLevel = new SecureValues.SecureInt();

        CreateOptionArray();
        Clear();
    }

    #endregion constructor/destructor

    #region Data Fields To Sync
    /// <summary>
    /// The value is stored only in the holder, so ISN is always read back through the holder's get.
    /// </summary>
    public long ISN
    {
        get{ return _TORRALOR_ISN.get(); }
        set{
            _TORRALOR_ISN.set( value );
        }
    }
    public int ItemCode
    {
        get{ return _TORRALOR_ItemCode.get(); }
        set{
            _TORRALOR_ItemCode.set( value );
        }
    }
    public int ItemLevel
    {
        get{ return _TORRALOR_ItemLevel.get(); }
        set{
            _TORRALOR_ItemLevel.set( value );
        }              
    }

    /// <summary>
    /// The getter hands out the internal array, so writes to its entries change this item directly.
    /// The setter never replaces the array: it ignores null, silently ignores any length other than
    /// three, and otherwise passes each element to SetData on the matching existing entry.
    /// </summary>
    public ItemOptionData[] OptionDataArray
    {
        get{ return _Option_Data_Array; }
        set{
            if( value == null )
                return;
            if(_Option_Data_Array == null)
            {            
                CreateOptionArray();
            }
            int maxLength = _Option_Data_Array.Length;
            if( maxLength != value.Length ) // if not identical sizes
                return;
            for ( int i = 0 ; i < maxLength ; i++ )
            {
                _Option_Data_Array[ i ].SetData( value[ i ] );
            }
        }
    }
    #endregion Data Fields To Sync
   
    #region misc util
    /// <summary>
    /// Allocates the three-slot array and any missing entries only when they are absent, then
    /// clears every entry. Repeated calls therefore reuse the same objects.
    /// </summary>
    void CreateOptionArray()
    {
        if (_Option_Data_Array == null)
        {
            _Option_Data_Array = new ItemOptionData[3];
        }
        
        for (int i = 0 ; i < 3 ; i++ )
        {
            if(_Option_Data_Array[i] == null)
            {
                _Option_Data_Array[i] = new ItemOptionData();
            }

            _Option_Data_Array[i].Clear();
        }
    }

    /// <summary>
    /// Sets the defaults every constructor starts from: ISN, code, class and EquipCharacterCode -1,
    /// level 1, max level 30, exp and enhancement 0, type MAX_, Regist eNone and power 0. NewFlag
    /// is not touched.
    /// </summary>
    void Clear()
    {
        ISN                = -1;
        ItemCode           = -1;
        ItemClass          = -1;
        ItemLevel          = 1;
        ItemLevel_Max      = 30;
        ItemExp            = 0;
        ItemEnhanceLevel   = 0;
        EquipCharacterCode = -1;
        onlyCharIdx        = 0;
        type               = ItemType.MAX_;
        Regist             = RegistType.eNone;
        Combatpower        = 0.0f;
        for( int i = 0 ; i < OptionDataArray.Length ; i++ )
        {
            OptionDataArray[i].Clear();
        }
        
    }

    /// <summary>
    /// Builds a plain CItem, even when called on a subclass, and copies fields one by one. The
    /// cached Combatpower is copied without being recomputed. Regist and NewFlag are not copied, so
    /// they keep eNone and false. Options go through the setter, so the clone keeps its own entry
    /// objects.
    /// </summary>
    public CItem Clone()
    {
        CItem item = new CItem();
        item.ISN = ISN;
        item.ItemCode = this.ItemCode; ;
        item.ItemClass = this.ItemClass;
        item.ItemLevel = this.ItemLevel;
        item.ItemLevel_Max = this.ItemLevel_Max;
        item.ItemExp = this.ItemExp;
        item.ItemEnhanceLevel = this.ItemEnhanceLevel;
        item.EquipCharacterCode = this.EquipCharacterCode;
        item.onlyCharIdx = this.onlyCharIdx;
        item.type = this.type;
        item.Combatpower = this.Combatpower;
        item.OptionDataArray = this.OptionDataArray;

        return item;
    }
    #endregion misc util

    #region InputData
    /// <summary>
    /// Refills an existing instance. init first resets every field, so any value not set below goes
    /// back to Clear's defaults.
    /// </summary>
    public void InputData( 
		int _nCode, 
		int _cur_level, 
		OptionType[] _optionTypeArray,
		int[] _optionValueArray)
    {
        init();

        ItemCode    = _nCode;                                  
        ItemLevel   = _cur_level;

        // calc type
        if (0 < ItemCode)
        {
            // For code 2105003: 2105003 / 1000000 = 2 and 2 % 10 = 2, so type becomes eWeapon; 3
            // gives eArmor and 4 gives eAccessory. Any other digit leaves type at MAX_, so the
            // class switch below sets nothing and ItemClass stays -1.
            int teenthousand = _nCode/(1000000) % 10;
          
            switch( teenthousand )
            {
                case 2: type = ItemType.eWeapon; break;                  
                case 3: type = ItemType.eArmor; break;
                case 4: type = ItemType.eAccessory; break;
            }

            // Only positive codes reach this line, and they take the current user set's character
            // code. Codes of 0 or below keep EquipCharacterCode at -1.
            EquipCharacterCode = VisitUserSet.curUserSet.charItemCode;
            switch( type )
            {
                case ItemType.eWeapon:		ItemClass = DataManager.Instance.GetWeaponData_Code ( ItemCode ).Class; break;
                case ItemType.eArmor:		ItemClass = DataManager.Instance.GetArmorData_Code  ( ItemCode ).Class; break;
                case ItemType.eAccessory:	ItemClass = DataManager.Instance.GetAccessoryData_Code( ItemCode ).Class; break;
            }
        }

        // Loops over the item's three slots, so both input arrays must hold at least three
        // elements.
        for(int p = 0, P = OptionDataArray.Length; p != P; ++p)
        {
            OptionDataArray[ p ].OptionDataType  = _optionTypeArray[ p ];
            OptionDataArray[ p ].OptionDataValue = _optionValueArray[ p ];
        }

        UpdateCombatPower();
    }

    /// <summary>
    /// Same refill as the overload above, but options come from ItemOptionData entries through the
    /// setter, which ignores null or any length other than three.
    /// </summary>
    public void InputData( int _nCode, int _cur_level, ItemOptionData[] _optionDataArray )
    {
        init();
        ItemCode    = _nCode;
        ItemLevel   = _cur_level;

        if ( 0 < ItemCode ) // 쓸모없는 방어코드 이기는 하나 혹시 모르니
        {
            int teenthousand = _nCode/(1000000) % 10;

            switch ( teenthousand )
            {
                case 2: type = ItemType.eWeapon; break;
                case 3: type = ItemType.eArmor; break;
                case 4: type = ItemType.eAccessory; break;
            }

            EquipCharacterCode = VisitUserSet.curUserSet.charItemCode;
            switch ( type )
            {
                case ItemType.eWeapon: ItemClass = DataManager.Instance.GetWeaponData_Code( ItemCode ).Class; break;
                case ItemType.eArmor: ItemClass = DataManager.Instance.GetArmorData_Code( ItemCode ).Class; break;
                case ItemType.eAccessory: ItemClass = DataManager.Instance.GetAccessoryData_Code( ItemCode ).Class; break;
            }
        }

        OptionDataArray = _optionDataArray;
        UpdateCombatPower();
    }
    #endregion InputData

    #region combat power
    /// <summary>
    /// Base items have no power formula and store 0; CWeaponItem overrides this. Constructors call
    /// it last, after every field it could read has been set.
    /// </summary>
    public virtual void UpdateCombatPower()
    {
        Combatpower = 0.0f;
    }

    /// <summary>
    /// Returns the cached value when it is above 0.01; otherwise it recomputes. For an item whose
    /// UpdateCombatPower stores 0, every call recomputes and returns 0.
    /// </summary>
    public float GetCombatPower()
    {
        if (0.01f < Combatpower)
        {
            return Combatpower;
        }
        UpdateCombatPower();
        return Combatpower;
    }
    #endregion combat power
}

#endregion CItem
