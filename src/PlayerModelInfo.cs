using UnityEngine;

/// <summary>
/// A player model's root: the weapon mounts of both hands, the body capsule of the model and
/// the spawn root the model is placed under.
/// </summary>
public class PlayerModelInfo : ModelInfo
{
	public Transform[] WeaponL;
	public Transform[] WeaponR;

	public Transform RootObject;

	public Vector3 CapsuleCenter;
	public float CapsuleRadius;
	public float CapsuleHeight;
}
