using UnityEngine;

/// <summary>
/// One point of a patrol or move route. Waypoint is the object to walk to (this object when not
/// set); the walker counts it as reached within WayPointsCheckRange.
/// </summary>
public class WayPointMoveZone : MonoBehaviour
{
	public GameObject Waypoint;
	public float WayPointsCheckRange = 1.0f;

	void Awake()
	{
		if (null == Waypoint)
			Waypoint = gameObject;
	}
}
