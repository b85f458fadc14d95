using UnityEngine;
using System.Collections;

/// <summary>
/// StartFading: readies the meshes for fading, takes Alpha from 1 to 0 over fadeTime seconds
/// and then calls onFaded (a dying enemy is destroyed there).
/// </summary>
public partial class FadingEnemyRecur
{
	public void StartFading(float fadeTime, OnEnemyDeathing onFaded)
	{
		StartCoroutine(CoFading(fadeTime, onFaded));
	}

	IEnumerator CoFading(float fadeTime, OnEnemyDeathing onFaded)
	{
		if (null != rendererList)
			PrepareForFading();

		float elapsed = 0.0f;
		while (elapsed < fadeTime)
		{
			Alpha = 1.0f - elapsed / fadeTime;
			yield return null;
			elapsed += Time.deltaTime;
		}
		Alpha = 0.0f;

		if (null != onFaded)
			onFaded();
	}
}
