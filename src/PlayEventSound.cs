/*
 * PlayMaker action that picks a weighted random clip and plays it once on the SoundManager's
 * AudioSource at pitchChange, when effect sounds are enabled in the options. OnEnter and OnActive
 * both take this path, and OnResetPitch sets pitch back to 1 and replays the clip the source held
 * when OnEnter last ran. Awake writes checkHealthPoint into the global PlayerHealthPointRate
 * variable. The action does not call Finish.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven Sound")]
public class PlayEventSound : FsmStateAction
{
	[CompoundArray("Audio Clips", "Audio Clip", "Weight")]
	public AudioClip[] audioClips;

	[HasFloatSlider(0f, 1f)]
	public FsmFloat[] weights;

	private AudioSource findAudio;

	private AudioClip currentClip;

	private AudioClip orginClip;

	[HideInInspector]
	public string strFilter = string.Empty;

	[HasFloatSlider(0f, 1f)]
	public float checkHealthPoint = 0.5f;

	[HasFloatSlider(0f, 1.1f)]
	public float pitchChange = 1f;

	[HasFloatSlider(0f, 1f)]
	public FsmFloat volume = 1f;

	public PlayEventSound()
	{
	}

	public override void Awake()
	{
		// The variable is global, so each instance of this action writes its own threshold there
		// and the last one to wake wins.
		FsmVariables.GlobalVariables.GetFsmFloat("PlayerHealthPointRate").Value = this.checkHealthPoint;
	}

	public override void Reset()
	{
		this.checkHealthPoint = 0.5f;
		this.pitchChange = 1f;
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
		this.findAudio = SoundManager.Instance.GetComponent<AudioSource>();
		// Saved before the source's clip is replaced below, so OnResetPitch can put it back.
		this.orginClip = this.findAudio.clip;
		float pitch = this.findAudio.pitch;
		pitch = this.pitchChange;
		this.findAudio.pitch = pitch;
		this.DoPlayRandomClip();
		if (null != this.currentClip)
		{
			this.findAudio.clip = this.currentClip;
			this.findAudio.pitch = pitch;
			if (OptionManager.Instance.IsEnableEffectSound)
			{
				this.findAudio.PlayOneShot(this.currentClip, this.volume.Value);
			}
		}
	}

	public void OnResetPitch()
	{
		this.findAudio = SoundManager.Instance.GetComponent<AudioSource>();
		this.findAudio.pitch = 1f;
		if (null != this.currentClip)
		{
			this.findAudio.clip = this.orginClip;
			if (OptionManager.Instance.IsEnableEffectSound)
			{
				this.findAudio.PlayOneShot(this.orginClip, this.volume.Value);
			}
		}
	}

	public void OnActive()
	{
		this.findAudio = SoundManager.Instance.GetComponent<AudioSource>();
		float pitch = this.findAudio.pitch;
		pitch = this.pitchChange;
		this.findAudio.pitch = pitch;
		this.DoPlayRandomClip();
		if (null != this.currentClip)
		{
			this.findAudio.clip = this.currentClip;
			if (OptionManager.Instance.IsEnableEffectSound)
			{
				this.findAudio.PlayOneShot(this.currentClip, this.volume.Value);
			}
		}
	}

	private void DoPlayRandomClip()
	{
		// currentClip keeps the last picked clip, so when the weighted pick returns -1 or lands on
		// an empty slot the earlier clip plays again; Reset gives three empty slots of weight 1.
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
