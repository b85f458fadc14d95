using System;

/// <summary>
/// One item as the game server sends it. itemClass and itemType are the server's text forms,
/// turned into numbers by DataManager.ConvertItemGradeStr / ConvertItemTypeStr.
/// </summary>
[Serializable]
public class Item
{
	public long		isn;
	public int		itemCode;
	public string	itemClass;
	public string	itemType;
	public int		level;
	public int		maxLv;
	public int		exp;
	public int		enhanceLv;
	public int		equipCharCode;
	public int		onlyCharIdx;
	public ItemOptionData[] OptionDataArray;

	public Item()
	{
	}
}
