using UnityEngine;

/// <summary>
/// Plays one sound effect at a time by its resource name.
/// </summary>
public class AudioManager
{
	private static AudioManager instance;

	public static AudioManager Instance
	{
		get
		{
			if (instance == null)
				instance = new AudioManager();
			return instance;
		}
	}

	private AudioSource seSource;

	/// <summary>
	/// Loads the clip from Resources and plays it, stopping the effect playing before it.
	/// </summary>
	public void PlaySe(string name)
	{
		AudioClip clip = Resources.Load(name) as AudioClip;
		if (clip == null)
			return;

		if (seSource == null)
		{
			GameObject go = new GameObject("AudioManager");
			Object.DontDestroyOnLoad(go);
			seSource = go.AddComponent<AudioSource>();
		}
		seSource.Stop();
		seSource.clip = clip;
		seSource.Play();
	}

	public void StopSe()
	{
		if (seSource != null)
			seSource.Stop();
	}
}
