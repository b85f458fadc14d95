using UnityEngine;
using System;

/// <summary>
/// An owned character: an item of kind eCharacter (code, level and exp come from CItem) with the
/// ISNs of the gear it wears. An ISN of -1 (or 0 and below) is an empty slot.
/// </summary>
[Serializable]
public class CCharacter : CItem
{
	public long		m_nWeaponISN	= -1;
	public long		m_nBodyISN		= -1;
	public long		m_nHelmetISN	= -1;
	public long		m_nGlovesISN	= -1;
	public long		m_nShoesISN		= -1;
	public long		m_nAccessoryISN	= -1;

	/// <summary>
	/// The character's total exp.
	/// </summary>
	public int		m_nCurrentExpPoint;

	/// <summary>
	/// 1 while this is the character in use.
	/// </summary>
	public byte		m_byEquip;

	public CCharacter( long _nCSN, int _nCode, int _nLevel )
		: base( _nCSN, _nCode, 0, _nLevel, ItemType.eCharacter )
	{
	}
}
