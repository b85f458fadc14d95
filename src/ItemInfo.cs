using System;

/// <summary>
/// An item's description without its ISN, as it travels in logs and item records.
/// </summary>
[Serializable]
public class ItemInfo
{
	public int		Code;
	public int		Class;
	public int		Level;
	public int		Level_Max;
	public int		Exp;
	public int		EnhanceLevel;
	public ItemOptionData[] OptionDataArray;

	public ItemInfo()
	{
		OptionDataArray = new ItemOptionData[3] { new ItemOptionData(), new ItemOptionData(), new ItemOptionData() };
	}

	/// <summary>
	/// Copies code, class, levels, exp and options from a client item.
	/// </summary>
	public void InputData( CItem _item )
	{
		Code			= _item.ItemCode;
		Class			= _item.ItemClass;
		Level			= _item.ItemLevel;
		Level_Max		= _item.ItemLevel_Max;
		Exp				= _item.ItemExp;
		EnhanceLevel	= _item.ItemEnhanceLevel;
		for( int i = 0; i < OptionDataArray.Length && i < _item.OptionDataArray.Length; i++ )
		{
			OptionDataArray[ i ].SetData( _item.OptionDataArray[ i ] );
		}
	}
}
