using UnityEngine;

/// <summary>
/// The warning area an enemy casts before an area skill lands. Instantiate loads the effect
/// prefab by name and sizes it to the skill's reach; the effect stays EffectPlayTime seconds
/// (the skill's explosion delay), cycling through its textures if it was given some, and then
/// removes itself.
/// </summary>
public class CastingAreaEffect : MonoBehaviour
{
	[HideInInspector] public string EffectName;
	[HideInInspector] public float Distance;
	[HideInInspector] public float EffectPlayTime;
	[HideInInspector] public Transform ActivatorEffectTransform;

	private Texture2D[] textures;
	private float elapsed;

	public static CastingAreaEffect Instantiate(string effectName, Vector3 position, Vector3 eulerAngles, float distance)
	{
		GameObject prefab = Resources.Load(effectName) as GameObject;
		GameObject effectObject = (null != prefab) ? Object.Instantiate(prefab) as GameObject : new GameObject(effectName);

		effectObject.transform.position = position;
		effectObject.transform.eulerAngles = eulerAngles;
		if (0.0f < distance)
			effectObject.transform.localScale = new Vector3(distance, 1.0f, distance);

		CastingAreaEffect effect = effectObject.GetComponent<CastingAreaEffect>();
		if (null == effect)
			effect = effectObject.AddComponent<CastingAreaEffect>();

		effect.EffectName = effectName;
		effect.Distance = distance;
		return effect;
	}

	public void SetTexture2DArray(Texture2D[] textureArray)
	{
		textures = textureArray;
	}

	/// <summary>
	/// Puts the effect and its children on the named layer (the caster's layer).
	/// </summary>
	public void SetLayerKind(string layerName)
	{
		int layer = IFUtil.GetLayerNumByLayerStr(layerName);
		if (0 > layer)
			return;

		foreach (Transform child in GetComponentsInChildren<Transform>())
			child.gameObject.layer = layer;
	}

	void Update()
	{
		elapsed += Time.deltaTime;

		if (null != textures && 0 < textures.Length && 0.0f < EffectPlayTime && null != renderer)
		{
			int idx = Mathf.Min(textures.Length - 1, (int)(elapsed / EffectPlayTime * textures.Length));
			renderer.material.mainTexture = textures[idx];
		}

		if (elapsed >= EffectPlayTime)
			Destroy(gameObject);
	}
}
