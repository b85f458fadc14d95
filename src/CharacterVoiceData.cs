using System;
using UnityEngine;

/// <summary>
/// A hero's voice clips (inspector data); one is picked at random and played from startFrame (30
/// frames a second) at volume.
/// </summary>
[Serializable]
public class CharacterVoiceData
{
	public AudioClip[]	audio;
	public int			startFrame;
	public float		volume = 1f;
}
