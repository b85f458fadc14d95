/*
 * Serializable settings for one result sound: its start frame, an array of clips and a volume.
 */
using UnityEngine;

[System.Serializable]
public class InGameResultSoundData
{
    public float startFrame = 0f;
    public AudioClip[] audio = null;
    public float volume = 1f;
}
