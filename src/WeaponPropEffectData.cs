using System;
using UnityEngine;

/// <summary>
/// One level of a weapon property effect (inspector data): up to eight effects, each with its start
/// frame (30 frames a second), prefab, anchor, whether it follows the owner, and its sounds and
/// their volumes.
/// </summary>
[Serializable]
public class WeaponPropEffectData
{
	public int BeginFrame1;
	public int BeginFrame2;
	public int BeginFrame3;
	public int BeginFrame4;
	public int BeginFrame5;
	public int BeginFrame6;
	public int BeginFrame7;
	public int BeginFrame8;

	public GameObject EffDefault1;
	public GameObject EffDefault2;
	public GameObject EffDefault3;
	public GameObject EffDefault4;
	public GameObject EffDefault5;
	public GameObject EffDefault6;
	public GameObject EffDefault7;
	public GameObject EffDefault8;

	public Transform EffTransDefault1;
	public Transform EffTransDefault2;
	public Transform EffTransDefault3;
	public Transform EffTransDefault4;
	public Transform EffTransDefault5;
	public Transform EffTransDefault6;
	public Transform EffTransDefault7;
	public Transform EffTransDefault8;

	public bool FixedPosition1;
	public bool FixedPosition2;
	public bool FixedPosition3;
	public bool FixedPosition4;
	public bool FixedPosition5;
	public bool FixedPosition6;
	public bool FixedPosition7;
	public bool FixedPosition8;

	public AudioClip[] SndDefault1;
	public AudioClip[] SndDefault2;
	public AudioClip[] SndDefault3;
	public AudioClip[] SndDefault4;
	public AudioClip[] SndDefault5;
	public AudioClip[] SndDefault6;
	public AudioClip[] SndDefault7;
	public AudioClip[] SndDefault8;

	public float[] SndDefaultVol1;
	public float[] SndDefaultVol2;
	public float[] SndDefaultVol3;
	public float[] SndDefaultVol4;
	public float[] SndDefaultVol5;
	public float[] SndDefaultVol6;
	public float[] SndDefaultVol7;
	public float[] SndDefaultVol8;
}
