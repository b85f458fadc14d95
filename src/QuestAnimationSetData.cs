using UnityEngine;

/// <summary>
/// One quest action of the player: its clip, the frames at which its effects fire and the sounds
/// that go with them.
/// </summary>
[System.Serializable]
public class QuestAnimationSetData
{
	public enum eConstDefines
	{
		MAX_FX_PER_ANIMATION = 2,
	}

	// The sounds of one effect slot; one is picked at random, played at its own volume.
	[System.Serializable]
	public class AudioClipArr
	{
		public AudioClip[] audio;
		public float[] volume;
	}

	// The quest action this entry plays.
	public int ID;

	public AnimationClip animation;

	/// <summary>
	/// Frame (30 per second) at which each effect slot fires.
	/// </summary>
	public float[] beginFrame = new float[(int)eConstDefines.MAX_FX_PER_ANIMATION];

	public GameObject[] effect = new GameObject[(int)eConstDefines.MAX_FX_PER_ANIMATION];
	public Transform[] effectTransform = new Transform[(int)eConstDefines.MAX_FX_PER_ANIMATION];
	public bool[] effectFixed = new bool[(int)eConstDefines.MAX_FX_PER_ANIMATION];
	public AudioSource[] audioSource = new AudioSource[(int)eConstDefines.MAX_FX_PER_ANIMATION];
	public AudioClipArr[] audioArr;
}
