using System;

/// <summary>
/// A row of the story table: a story quest (code) played on chapter param1, stage param2.
/// oneTimeToolTipEndFunc 0 ends the one-time tooltips listed in oneTimeToolTipEndDataCodeArray.
/// </summary>
[Serializable]
public class StoryData
{
	public int			code;
	public string		name;
	public int			level;
	public int			param1;
	public int			param2;
	public int			oneTimeToolTipEndFunc;
	public string[]		oneTimeToolTipEndDataCodeArray;
}
