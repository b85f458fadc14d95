using UnityEngine;

/// <summary>
/// Destroys its object lifeTime seconds after it appears, unless disabled first (the stage end
/// turns it off on the boss before destroying the boss itself).
/// </summary>
public class MonsterAutoDestroy : MonoBehaviour
{
	public float lifeTime = 5.0f;

	private float elapsed;

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= lifeTime)
			Destroy(gameObject);
	}
}
