using System;

/// <summary>
/// A hero's bare ("nude") equipment codes, worn when a slot is empty, and the maximum stats shown
/// on the hero-select screen.
/// </summary>
[Serializable]
public class ChaEquipInfo
{
	public int m_Nude_Weapon;
	public int m_Nude_Armor;
	public int m_Nude_Helmet;
	public int m_Nude_Glove;
	public int m_Nude_Boots;

	public int m_Max_HP;
	public int m_Max_ATK;
	public int m_Max_DEF;
	public int m_Max_Speed;
}
