using System;

/// <summary>
/// A row of the mission table: a quest, daily, repeat or special mission. Type and MissionType2
/// are its kind and sub-kind, Zone the chapter it belongs to, Param1/Param2 its conditions
/// (level, chapter), RwdItem1/ItemCount1 its reward. PreCode/AfterCode chain the missions.
/// </summary>
[Serializable]
public class MissionData
{
	public int		Code;
	public string	Name;
	public string	Text;
	public int		Type;
	public int		MissionType2;
	public int		Level;
	public int		Zone;
	public int		Param1;
	public int		Param2;
	public int		PreCode;
	public int		AfterCode;
	public string	QuestImg;
	public int		RwdItem1;
	public int		ItemCount1;
}
