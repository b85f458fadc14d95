using UnityEngine;

/// <summary>
/// Root motion of one playing animation state: where the pelvis (projected on the ground) and
/// its right axis stand at the clip's start, end and last sample, the turn from start to end,
/// and the state's time and weight when last read.
/// </summary>
public class AnimInfo
{
	public float currentNormalizedTime;
	public float currentWeight;

	public Vector3 startPosition;
	public Vector3 endPosition;
	public Vector3 previousPosition;

	public Vector3 startAxis;
	public Vector3 endAxis;
	public Vector3 previousAxis;

	public Quaternion totalRotation = Quaternion.identity;
}
