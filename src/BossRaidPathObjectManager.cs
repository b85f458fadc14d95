using UnityEngine;

/// <summary>
/// The path points of a boss raid map: the active children of this object. Present only in boss
/// raid maps; Instance is null elsewhere.
/// </summary>
public class BossRaidPathObjectManager : MonoBehaviour
{
	public static BossRaidPathObjectManager Instance = null;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// The nearest active path point on the ground plane; with Infinity false only within a squared
	/// distance of 200, as PathObjectManager does. Null when none.
	/// </summary>
	public GameObject GetDistance(Vector3 vPlayerPos, bool Infinity = true)
	{
		GameObject nearest = null;
		float shortest = Infinity ? Mathf.Infinity : 200f;

		foreach (Transform child in transform)
		{
			if (child.gameObject.activeInHierarchy == false)
				continue;

			Vector3 vDir = child.position - vPlayerPos;
			vDir.y = 0;
			float square = vDir.sqrMagnitude;
			if (square < shortest)
			{
				shortest = square;
				nearest = child.gameObject;
			}
		}
		return nearest;
	}
}
