using System;

/// <summary>
/// One random option of an item: its type and value. OptionType.NONE with 0 is the empty option.
/// </summary>
[Serializable]
public class ItemOptionData
{
	public OptionType OptionDataType;
	public int OptionDataValue;

	public ItemOptionData()
	{
		Clear();
	}

	public ItemOptionData( OptionType _type, int _value )
	{
		OptionDataType = _type;
		OptionDataValue = _value;
	}

	public void Clear()
	{
		OptionDataType = OptionType.NONE;
		OptionDataValue = 0;
	}

	/// <summary>
	/// Copies type and value from another option; a null source clears this one.
	/// </summary>
	public void SetData( ItemOptionData _data )
	{
		if( _data == null )
		{
			Clear();
			return;
		}
		OptionDataType = _data.OptionDataType;
		OptionDataValue = _data.OptionDataValue;
	}
}
