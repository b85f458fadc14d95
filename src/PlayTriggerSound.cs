/*
 * PlayMaker action that crossfades to a weighted random clip on the SoundManager object. Each
 * entry adds a new looping AudioSource for the clip and keeps the previous source in preAudio;
 * OnUpdate lowers preAudio's volume until it is destroyed and raises the new source toward volume
 * 1. The action does not call Finish, so the fade runs only while its state stays active.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven Sound")]
public class PlayTriggerSound : FsmStateAction
{
	public SoundTrigger trigger;

	[CompoundArray("Audio Clips", "Audio Clip", "Weight")]
	public AudioClip[] audioClips;

	[HasFloatSlider(0f, 1f)]
	public FsmFloat[] weights;

	private AudioClip currentClip;

	private AudioSource curAudio;

	private AudioSource preAudio;

	[HideInInspector]
	public string strFilter = string.Empty;

	private float fStartVolume;

	[HasFloatSlider(0f, 1f)]
	public FsmFloat volume = 1f;

	public PlayTriggerSound()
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
			this.curAudio = SoundManager.Instance.transform.gameObject.AddComponent<AudioSource>();
			this.curAudio.loop = true;
			this.fStartVolume = 1f;
		}
		else
		{
			// If an earlier crossfade is still running, its fading source is destroyed at once and
			// the source it was fading into becomes the one to fade out.
			if (null != this.preAudio && null != this.curAudio && this.curAudio != this.preAudio)
			{
				UnityEngine.Object.Destroy(this.preAudio);
				audioSource = this.curAudio;
			}
			this.preAudio = audioSource;
			this.curAudio = SoundManager.Instance.transform.gameObject.AddComponent<AudioSource>();
			this.curAudio.loop = true;
			this.fStartVolume = 0.1f;
		}
		this.DoPlayRandomClip();
		this.curAudio.enabled = false;
		this.curAudio.clip = this.currentClip;
		this.curAudio.enabled = true;
		if (OptionManager.Instance.IsEnableEffectSound)
		{
			this.curAudio.PlayOneShot(this.currentClip, this.fStartVolume);
		}
	}

	public override void OnUpdate()
	{
		if (null != this.preAudio)
		{
			// At 0.0005 per frame a source at volume 1 takes 2000 frames to reach 0; the fade-in
			// step of 0.005 takes 180 frames to go from 0.1 to 1.
			this.preAudio.volume -= 0.0005f;
			if (0f >= this.preAudio.volume)
			{
				UnityEngine.Object.Destroy(this.preAudio);
			}
		}
		if (null != this.curAudio)
		{
			if (this.fStartVolume == 1f)
			{
				return;
			}
			this.fStartVolume += 0.005f;
			if (this.fStartVolume > 1f)
			{
				this.fStartVolume = 1f;
			}
			this.curAudio.volume = this.fStartVolume;
		}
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
