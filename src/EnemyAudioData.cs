using UnityEngine;

/// <summary>
/// The sounds of one effect slot of an enemy animation: one of the clips is picked at random and
/// played at its own volume.
/// </summary>
[System.Serializable]
public class EnemyAudioData
{
	public AudioClip[] audio;
	public float[] volume;
}
