using UnityEngine;

/// <summary>
/// The weapon property skill of a weapon type, one entry per property level.
/// </summary>
public class WeaponPropInfo : MonoBehaviour
{
	public WPEffectInfoSData[] WPInfoDatas;
}
