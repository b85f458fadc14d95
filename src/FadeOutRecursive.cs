using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a dying enemy out: once its death animation has played, the object's FadingEnemyRecur
/// (on it or a child) fades from opaque to clear over the fade time with an exponential ease-in,
/// then the end callback runs (it destroys the enemy).
/// </summary>
public class FadeOutRecursive : MonoBehaviour
{
	public static void StartFading(GameObject target, AnimationState deathState, Animation animation, float fadeTime, OnEnemyDeathing onEnd)
	{
		FadeOutRecursive fade = target.AddComponent<FadeOutRecursive>();
		fade.StartCoroutine(fade.Fading(deathState, animation, fadeTime, onEnd));
	}

	private IEnumerator Fading(AnimationState deathState, Animation animation, float fadeTime, OnEnemyDeathing onEnd)
	{
		// The death animation plays out first.
		if (deathState != null && animation != null)
		{
			while (animation.IsPlaying(deathState.name))
				yield return null;
		}

		FadingEnemyRecur fading = GetComponentInChildren<FadingEnemyRecur>();
		if (fading != null)
		{
			fading.PrepareForFading();
			float startTime = Time.time;
			while (Time.time - startTime < fadeTime)
			{
				fading.Alpha = 1.0f - Easing.Exponential.easeIn((Time.time - startTime) / fadeTime);
				yield return null;
			}
			fading.Alpha = 0f;
		}

		if (onEnd != null)
			onEnd();
	}
}
