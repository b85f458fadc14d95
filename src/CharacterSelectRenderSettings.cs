/*
 * A serializable set of fog, ambient light, skybox, halo and flare values for character selection;
 * it holds data only and has no behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterSelectRenderSettings
{
	public bool fog;

	public Color fogColor;

	public FogMode fogMode;

	public float fogDensity;

	public float fogStartDistance;

	public float fogEndDistance;

	public Color ambientLight;

	public Material skybox;

	public float haloStrength;

	public float flareStrength;

	public float flareFadeSpeed;

	public CharacterSelectRenderSettings()
	{
	}
}
