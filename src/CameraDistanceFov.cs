using UnityEngine;

/// <summary>
/// Sits on a large enemy (or player) model and widens the main camera's field of view as the
/// camera comes closer to it: maxFov at minDistance or nearer, minFov at maxDistance or farther.
/// A throwaway preload copy (bPreLoad) leaves the camera alone.
/// </summary>
public class CameraDistanceFov : MonoBehaviour
{
	[HideInInspector] public bool bPreLoad = false;

	public float minDistance = 5.0f;
	public float maxDistance = 15.0f;
	public float minFov = 35.0f;
	public float maxFov = 45.0f;

	void LateUpdate()
	{
		if (bPreLoad)
			return;

		Camera cam = Camera.main;
		if (null == cam || maxDistance <= minDistance)
			return;

		float distance = (cam.transform.position - transform.position).magnitude;
		float t = Mathf.Clamp01((distance - minDistance) / (maxDistance - minDistance));
		cam.fieldOfView = Mathf.Lerp(maxFov, minFov, t);
	}
}
