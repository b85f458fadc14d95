/*
 * Holds additive stat bonuses and a weapon type; Clear zeroes every bonus and sets Type to
 * eWeaponType.MAX_.
 */
using UnityEngine;



public struct StatInfo
{
	public int nAddHP;
	public float fAddRT;
	public int nAddAttack;
	public int nAddDefence;
	public float nAddAttackSpeed;
	public float fCritical;
	public eWeaponType Type;

	public void Clear()
	{
		nAddHP			= 0;
		fAddRT			= 0;
		nAddAttack		= 0;
		nAddDefence		= 0;
		nAddAttackSpeed = 0;
		fCritical		= 0;
		Type			= eWeaponType.MAX_;
	}
}
