using System.Collections;
using UnityEngine;

/// <summary>
/// Lights the model's materials with an emission colour for a while, as a hit flash.
/// </summary>
public class ShaderController : MonoBehaviour
{
	Coroutine running;

	/// <summary>
	/// Every material of the model's renderers that has an emission colour takes _color, and
	/// goes back to black after _duration seconds. A new call restarts the time.
	/// </summary>
	public void SetEmissionColor(Color _color, float _duration)
	{
		if (null != running)
			StopCoroutine(running);

		SetColor(_color);
		running = StartCoroutine(CoReset(_duration));
	}

	/// <summary>
	/// True puts the emission back to black at once and stops a running flash; false leaves the
	/// colour to the flashes.
	/// </summary>
	public void SetTagBlackEffect(bool _bBlack)
	{
		if (!_bBlack)
			return;

		if (null != running)
			StopCoroutine(running);
		running = null;

		SetColor(Color.black);
	}

	IEnumerator CoReset(float _duration)
	{
		yield return new WaitForSeconds(_duration);

		SetColor(Color.black);
		running = null;
	}

	void SetColor(Color _color)
	{
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
		{
			foreach (Material material in renderer.materials)
			{
				if (material.HasProperty("_EmissionColor"))
					material.SetColor("_EmissionColor", _color);
			}
		}
	}
}
