// Stand-in for the Unity engine (not the engine): see README.md.
namespace UnityEngine
{
	// Simulates no particles: keeps whether it plays. Play and Stop act on the child systems too.
	public sealed class ParticleSystem : Component
	{
		bool m_Playing;

		public bool isPlaying { get { return m_Playing; } }

		public void Play()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.m_Playing = true;
		}
		public void Stop()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.m_Playing = false;
		}
	}
}
