/*
 * Blits each rendered frame through the base class material. On enable, it also copies pos, size
 * and alpha into the material of a UITexture on the same object, if one exists.
 */
using UnityEngine;

public class CameraHole : ImageEffectBase
{
	public Vector2 pos;

	public Vector2 size;

	public float alpha;

	public CameraHole()
	{
	}

	public void OnEnable()
	{
		UITexture component = base.GetComponent<UITexture>();
		if (component != null)
		{
			// Values are pushed only when the component is enabled, so later field changes need a
			// re-enable to reach the material.
			if (component.material.HasProperty("CameraHoleMask"))
			{
				component.material.SetVector("CameraHoleMask", new Vector4(this.pos.x, this.pos.y, this.size.x, this.size.y));
			}
			if (component.material.HasProperty("AlphaView"))
			{
				component.material.SetVector("AlphaView", new Vector4(this.alpha, 0f, 0f, 0f));
			}
		}
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, this.material);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
