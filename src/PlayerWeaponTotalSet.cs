using UnityEngine;

/// <summary>
/// A weapon prefab's root: the weapon model, whose Animation plays the weapon's combo clips.
/// </summary>
public class PlayerWeaponTotalSet : MonoBehaviour
{
	public GameObject Model;
}
