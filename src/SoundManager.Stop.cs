using UnityEngine;

/// <summary>
/// The stops the stage end calls before the player runs off.
/// </summary>
public partial class SoundManager
{
	/// <summary>
	/// Skill sounds play on each actor's own source, not on the SoundManager, so it holds none to
	/// stop.
	/// </summary>
	public void StopSkillSoundAll()
	{
	}

	/// <summary>
	/// Stops the start sound: PlayStartSound plays it on the SoundManager's first source.
	/// </summary>
	public void StopBattleBeginSoundAll()
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		if (null != audioSource && audioSource.isPlaying)
			audioSource.Stop();
	}
}
