using UnityEngine;

/// <summary>
/// gameObject.PushEffectToPool(): returns a pooled effect to its pool, or hides an effect that
/// has no pool.
/// </summary>
public static class PushEffectToPoolExtension
{
	public static void PushEffectToPool(this GameObject effect)
	{
		if (null == effect)
			return;

		PushEffectToPool push = effect.GetComponent<PushEffectToPool>();
		if (null != push)
			push.PushThisToPool();
		else
			effect.SetActive(false);
	}
}
