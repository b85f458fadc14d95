// Stand-in for the engine's image-effects package (not the package): no rendering; see README.md.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;

	Material m_Material;

	// The effect's material, made from its shader when first asked for.
	protected Material material
	{
		get
		{
			if (m_Material == null)
				m_Material = new Material(shader);
			return m_Material;
		}
	}
}
