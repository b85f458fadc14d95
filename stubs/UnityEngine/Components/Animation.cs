// Stand-in for the Unity engine (not the engine): see README.md.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		Default = 0,
		Clamp = 1
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
	}

	public class TrackedReference
	{
	}

	// A state keeps its values; its time runs with Time.time while it plays (reckoned when read, so
	// no frame hook is needed). A clip that doesn't loop stops after its length. Serializable so that an
	// instantiated copy gets states of its own.
	[System.Serializable]
	public sealed class AnimationState : TrackedReference
	{
		internal Animation owner;
		bool m_Enabled;
		float m_Time;
		float m_Stamp;
		float m_Speed = 1f;

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float speed
		{
			get { return m_Speed; }
			set
			{
				Advance();
				m_Speed = value;
			}
		}
		public bool enabled
		{
			get
			{
				Advance();
				return m_Enabled;
			}
			set
			{
				Advance();
				m_Enabled = value;
			}
		}
		public float time
		{
			get
			{
				Advance();
				return m_Time;
			}
			set
			{
				Advance();
				m_Time = value;
			}
		}
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		internal WrapMode EffectiveWrap
		{
			get
			{
				WrapMode w = wrapMode;
				if (w == WrapMode.Default && owner != null) w = owner.wrapMode;
				if (w == WrapMode.Default && clip != null) w = clip.wrapMode;
				return w;
			}
		}

		void Advance()
		{
			float now = Time.time;
			if (m_Enabled)
			{
				m_Time += (now - m_Stamp) * m_Speed;
				WrapMode w = EffectiveWrap;
				if ((w == WrapMode.Once || w == WrapMode.Default) && (m_Time > length || m_Time < 0f))
				{
					m_Enabled = false;
					m_Time = 0f;
				}
			}
			m_Stamp = now;
		}

		internal void Start()
		{
			Advance();
			if (!m_Enabled) m_Time = m_Speed < 0f ? length : 0f;
			m_Enabled = true;
			weight = 1f;
		}
	}

	// Plays nothing: keeps its states by name and which of them play (see AnimationState).
	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		List<AnimationState> m_Queue = new List<AnimationState>();

		AnimationClip m_Clip;
		// The default clip is one of the animation's states, as in the engine's inspector list.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; if (value != null) AddClip(value, value.name); }
		}
		public WrapMode wrapMode { get; set; }
		// The clips a prefab's Animation lists (set by a view): each gets its state under its name.
		internal AnimationClip[] animations
		{
			set
			{
				foreach (AnimationClip c in value)
					AddClip(c, c.name);
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_States)
				{
					if (s.name == name) return s;
				}
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				RunQueue();
				foreach (AnimationState s in m_States)
				{
					if (s.enabled) return true;
				}
				return false;
			}
		}

		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
		public int GetClipCount() { return m_States.Count; }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState();
				s.owner = this;
				s.name = newName;
				m_States.Add(s);
			}
			s.clip = clip;
		}
		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		// The state of the default clip (added under the clip's name if missing).
		string DefaultName
		{
			get
			{
				if (clip == null) return m_States.Count > 0 ? m_States[0].name : null;
				foreach (AnimationState s in m_States)
				{
					if (s.clip == clip) return s.name;
				}
				AddClip(clip, clip.name);
				return clip.name;
			}
		}

		public bool Play() { return Play(DefaultName, PlayMode.StopSameLayer); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState target = animation == null ? null : this[animation];
			if (target == null) return false;
			foreach (AnimationState s in m_States)
			{
				if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) s.enabled = false;
			}
			target.Start();
			return true;
		}
		public void CrossFade(string animation) { Play(animation, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { Play(animation, PlayMode.StopSameLayer); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers); }
		// Plays at once, or (CompleteOthers) when nothing else plays any more.
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			AnimationState s = this[animation];
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
			else m_Queue.Add(s);
			return s;
		}

		void RunQueue()
		{
			if (m_Queue.Count == 0) return;
			foreach (AnimationState s in m_States)
			{
				if (s.enabled) return;
			}
			AnimationState next = m_Queue[0];
			m_Queue.RemoveAt(0);
			Play(next.name);
		}

		public bool IsPlaying(string name)
		{
			RunQueue();
			AnimationState s = this[name];
			return s != null && s.enabled;
		}
		public void Stop()
		{
			m_Queue.Clear();
			foreach (AnimationState s in m_States)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}
		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s == null) return;
			s.enabled = false;
			s.time = 0f;
		}
		// Poses nothing (no skeleton is animated).
		public void Sample() { }
	}
}
