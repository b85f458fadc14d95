using UnityEngine;

/// <summary>
/// gameObject.SetParent(parent): hangs a (pooled) object under parent, keeping its world position
/// like transform.parent does.
/// </summary>
public static class SetParentExtension
{
	public static void SetParent(this GameObject child, GameObject parent)
	{
		child.transform.parent = parent.transform;
	}
}
