/*
 * Plays one randomly chosen clip from RagdollSounds, skipping playback when there is no
 * AudioSource or no clips.
 */
using UnityEngine;

public class RegdollRandomSound : MonoBehaviour 
{
	public AudioClip[] RagdollSounds;
	private AudioSource ragdollAudioSoure;

	public void OutputRagdollRandomSound() 
	{
		ragdollAudioSoure = transform.GetComponent<AudioSource>();

		if (null != ragdollAudioSoure)
		{
			if (RagdollSounds.Length == 0) 
			{
				return;
			}

			// With int arguments, Random.Range excludes the upper bound, so the index runs from 0
			// to Length-1.
			int nRandom = Random.Range(0, RagdollSounds.Length);
			ragdollAudioSoure.clip = RagdollSounds[nRandom];
			ragdollAudioSoure.Play();
		}
	}
}
