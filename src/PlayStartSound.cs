/*
 * PlayMaker action that picks a weighted random clip, sets it as the looping clip of the
 * SoundManager's AudioSource (adding a source if there is none), plays it once at volume when
 * effect sounds are enabled, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven Sound")]
public class PlayStartSound : FsmStateAction
{
	[CompoundArray("Audio Clips", "Audio Clip", "Weight")]
	public AudioClip[] audioClips;

	[HasFloatSlider(0f, 1f)]
	public FsmFloat[] weights;

	private AudioClip currentClip;

	[HasFloatSlider(0f, 1f)]
	public FsmFloat volume = 1f;

	public PlayStartSound()
	{
	}

	public override void Reset()
	{
		this.audioClips = new AudioClip[3];
		this.weights = new FsmFloat[]
		{
			1f,
			1f,
			1f
		};
		this.volume = 1f;
	}

	public override void OnEnter()
	{
		AudioSource audioSource = SoundManager.Instance.GetComponent<AudioSource>();
		if (null == audioSource)
		{
			audioSource = SoundManager.Instance.transform.gameObject.AddComponent<AudioSource>();
		}
		this.DoPlayRandomClip();
		// Setting loop and clip does not start playback; only PlayOneShot below plays, and it
		// plays the clip once regardless of loop.
		audioSource.loop = true;
		audioSource.clip = this.currentClip;
		if (OptionManager.Instance.IsEnableEffectSound)
		{
			audioSource.PlayOneShot(this.currentClip, this.volume.Value);
		}
		base.Finish();
	}

	private void DoPlayRandomClip()
	{
		if (this.audioClips.Length == 0)
		{
			return;
		}
		int randomWeightedIndex = ActionHelpers.GetRandomWeightedIndex(this.weights);
		if (randomWeightedIndex != -1)
		{
			AudioClip audioClip = this.audioClips[randomWeightedIndex];
			if (audioClip != null)
			{
				this.currentClip = audioClip;
			}
		}
	}
}
