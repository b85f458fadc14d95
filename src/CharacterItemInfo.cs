using System;

/// <summary>
/// What a character wears: the character itself, his weapon, four armour pieces, accessory and
/// pet, each as a slot (code, level, exp, options). Used for the player (InGameData.CharItemInfo)
/// and for helpers and PvP opponents.
/// </summary>
[Serializable]
public class CharacterItemInfo
{
	/// <summary>
	/// One slot. A code of 0 or less is an empty slot.
	/// </summary>
	[Serializable]
	public class SlotInfo
	{
		public int		Code;
		public int		Level;
		public int		Class;
		public int		Exp;
		public int		EnhanceLevel;
		public ItemOptionData[] OptionDataArray = new ItemOptionData[3] { new ItemOptionData(), new ItemOptionData(), new ItemOptionData() };

		public SlotInfo()
		{
			Clear();
		}

		public void Clear()
		{
			Code			= 0;
			Level			= 0;
			Class			= 0;
			Exp				= 0;
			EnhanceLevel	= 0;
			for( int i = 0; i < OptionDataArray.Length; i++ )
				OptionDataArray[ i ].Clear();
		}

		/// <summary>
		/// Fills the slot from a code, a level and up to three options; the class comes from the
		/// item table.
		/// </summary>
		public void InputData( int _code, int _level, ItemOptionData[] _options, int _enhanceLevel = 0 )
		{
			Clear();
			Code			= _code;
			Level			= _level;
			EnhanceLevel	= _enhanceLevel;
			if( 0 < _code )
			{
				DBInfomation_TorraLor info = DataManager.Instance.GetData( _code );
				if( info != null )
					Class = info.Class;
			}
			if( _options != null )
			{
				for( int i = 0; i < OptionDataArray.Length && i < _options.Length; i++ )
					OptionDataArray[ i ].SetData( _options[ i ] );
			}
		}

		/// <summary>
		/// Fills the slot from an owned item.
		/// </summary>
		public void InputData( CItem _item )
		{
			Clear();
			Code			= _item.ItemCode;
			Level			= _item.ItemLevel;
			Class			= _item.ItemClass;
			Exp				= _item.ItemExp;
			EnhanceLevel	= _item.ItemEnhanceLevel;
			for( int i = 0; i < OptionDataArray.Length && i < _item.OptionDataArray.Length; i++ )
				OptionDataArray[ i ].SetData( _item.OptionDataArray[ i ] );
		}
	}

	public SlotInfo		Character	= new SlotInfo();
	public SlotInfo		Weapon		= new SlotInfo();
	public SlotInfo		Body		= new SlotInfo();
	public SlotInfo		Helmet		= new SlotInfo();
	public SlotInfo		Gloves		= new SlotInfo();
	public SlotInfo		Shoes		= new SlotInfo();
	public SlotInfo		Accessory	= new SlotInfo();
	public SlotInfo		Pet			= new SlotInfo();

	/// <summary>
	/// The difficulty of the stage being played (0-2 normal modes, 3 and up hard).
	/// </summary>
	public int			Hardness;

	public CharacterItemInfo()
	{
	}

	/// <summary>
	/// Puts the character's default ("nude") pieces into the empty weapon and armour slots.
	/// </summary>
	public void SetNudeItemCode()
	{
		DataManager.Instance.SetNudeItemCode_All( Character.Code, ref Weapon, ref Body, ref Helmet, ref Gloves, ref Shoes );
	}
}
