using UnityEngine;

/// <summary>
/// Base of the pooled billboards that float over actors (HUD texts, HP gauges). owner is the actor
/// the billboard follows; ActiveUIPool places and returns it.
/// </summary>
public class ActiveUI : MonoBehaviour
{
	public System.WeakReference owner;

	/// <summary>
	/// A fresh object for a billboard, from the pool's prefab when one is set, under the pool's
	/// root.
	/// </summary>
	protected static GameObject MakeObject(GameObject prefab, string objectName)
	{
		GameObject obj = (prefab != null) ? (Instantiate(prefab) as GameObject) : new GameObject();
		obj.name = objectName;

		Transform root = ActiveUIPool.Instance.activeUIRoot;
		if (root != null)
		{
			obj.transform.parent = root;
		}
		obj.transform.localScale = Vector3.one;

		return obj;
	}
}
