// Stand-in for the iTween plug-in (not the plug-in): value tweens, rotation shakes and a camera-fade value, run by the frames; see README.md.
using System.Collections;
using UnityEngine;

// One running tween on its target; it removes itself when its time is up.
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInExpo,
		easeOutExpo
	}

	private enum Kind
	{
		Value,
		ShakeRotation
	}

	private static GameObject cameraFade;
	private static float cameraFadeAlpha;

	private Kind kind;
	private float time;
	private float elapsed;
	private float from;
	private float to;
	private string onUpdate;
	private EaseType easeType;
	private Vector3 amount;
	private Quaternion startRotation;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		}
		return table;
	}

	// Keys used: from, to, time, onupdate (a method name on the target taking the float), easetype.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = Kind.Value;
		tween.from = System.Convert.ToSingle(args["from"]);
		tween.to = System.Convert.ToSingle(args["to"]);
		tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.onUpdate = args["onupdate"] as string;
		tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
	}

	// Shakes the target's local rotation by up to amount degrees per axis, fading out over time,
	// then puts the rotation back.
	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = Kind.ShakeRotation;
		tween.amount = amount;
		tween.time = time;
		tween.startRotation = target.transform.localRotation;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Finish();
		}
	}

	// The fade object; the fade amount (0 clear, 1 covered) is kept, nothing is drawn.
	public static GameObject CameraFadeAdd()
	{
		if (cameraFade == null)
		{
			cameraFade = new GameObject("iTween Camera Fade");
			cameraFade.AddComponent<CameraFadeTarget>();
		}
		return cameraFade;
	}

	public static void CameraFadeFrom(float amount, float time)
	{
		CameraFade(amount, 0f, time);
	}

	public static void CameraFadeTo(float amount, float time)
	{
		CameraFade(cameraFadeAlpha, amount, time);
	}

	private static void CameraFade(float fromAmount, float toAmount, float time)
	{
		if (cameraFade == null)
		{
			Debug.LogWarning("iTween camera fade used before CameraFadeAdd");
			return;
		}
		Stop(cameraFade);
		cameraFadeAlpha = fromAmount;
		ValueTo(cameraFade, Hash("from", fromAmount, "to", toAmount, "time", time, "onupdate", "SetFade"));
	}

	private class CameraFadeTarget : MonoBehaviour
	{
		private void SetFade(float value)
		{
			cameraFadeAlpha = value;
		}
	}

	private static float Ease(EaseType type, float t)
	{
		switch (type)
		{
		case EaseType.easeInExpo:
			return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		case EaseType.easeOutExpo:
			return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		default:
			return t;
		}
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		if (kind == Kind.Value)
		{
			if (onUpdate != null)
			{
				gameObject.SendMessage(onUpdate, from + (to - from) * Ease(easeType, t), SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (t < 1f)
		{
			float left = 1f - t;
			transform.localRotation = startRotation * Quaternion.Euler(
				Random.Range(-amount.x, amount.x) * left, Random.Range(-amount.y, amount.y) * left, Random.Range(-amount.z, amount.z) * left);
		}
		if (t >= 1f)
		{
			Finish();
		}
	}

	private void Finish()
	{
		if (kind == Kind.ShakeRotation)
		{
			transform.localRotation = startRotation;
		}
		enabled = false;
		Destroy(this);
	}
}
