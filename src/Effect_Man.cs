using UnityEngine;

/// <summary>
/// Sits on a pooled effect: lists the effects it spawns (SubEffect_Set, pooled alongside it) and
/// its top particle systems, which it plays and stops together.
/// </summary>
public class Effect_Man : MonoBehaviour
{
	public GameObject[] SubEffect_Set;

	[HideInInspector] public ParticleSystem[] TopPSystems = new ParticleSystem[0];

	/// <summary>
	/// Keeps the particle systems that are not inside another particle system of this effect.
	/// </summary>
	public void CollectTopPSystems()
	{
		System.Collections.Generic.List<ParticleSystem> tops = new System.Collections.Generic.List<ParticleSystem>();
		foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
		{
			bool nested = false;
			if (system.transform != transform)
			{
				for (Transform parent = system.transform.parent; null != parent; parent = parent.parent)
				{
					if (null != parent.GetComponent<ParticleSystem>())
					{
						nested = true;
						break;
					}
					if (parent == transform)
						break;
				}
			}
			if (false == nested)
				tops.Add(system);
		}
		TopPSystems = tops.ToArray();
	}
}
