using UnityEngine;

/// <summary>
/// The effects of a weapon type's property skill, one entry per property level.
/// </summary>
public class WeaponPropEffect : MonoBehaviour
{
	public WeaponPropEffectData[] WPEffectDatas;
}
