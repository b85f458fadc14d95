/*
 * Maps one skill ID to a list of input slots; the list starts with one ActionA entry.
 */
using UnityEngine;

[System.Serializable]
public class SkillControlData{
	
	public enum SkillControllType
	{
		ActionA,
		ActionB,
		ActionC,
		ActionD,
		DirUP,
		DirDOWN,
		DirLEFT,
		DirRIGHT,
		MAX_,
	}
	
	public int SkillInfoID;
	public SkillControllType[] MapToControll = new SkillControllType[1];
}
