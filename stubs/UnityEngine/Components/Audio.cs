// Stand-in for the Unity engine (not the engine): see README.md.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	// Plays no sound: keeps its settings, and is "playing" from Play until its clip's length has passed
	// in Time.time (always, when looping) or Stop.
	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		bool m_Paused;
		float m_Start;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused) return false;
				if (loop) return true;
				float len = clip == null ? 0f : clip.length;
				if ((Time.time - m_Start) * Mathf.Abs(pitch) > len) m_Playing = false;
				return m_Playing;
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_Paused = false;
			m_Start = Time.time;
		}
		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
		}
		public void Pause() { m_Paused = true; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public sealed class AudioListener : Behaviour
	{
	}
}
