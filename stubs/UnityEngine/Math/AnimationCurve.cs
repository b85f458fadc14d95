// Stand-in for the Unity engine (not the engine): see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys)
		{
			if (keys != null) m_Keys.AddRange(keys);
			Sort();
		}
		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
				Sort();
			}
		}
		/// <summary>
		/// Unity's AnimationCurve also has an indexer, AddKey, MoveKey, RemoveKey and the Linear
		/// and EaseInOut factories; this stub has none of them.
		/// </summary>
		public int length { get { return m_Keys.Count; } }

		void Sort() { m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }

		// Hermite interpolation between the keys around the time, clamped outside (wrap modes not used).
		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			Keyframe a = m_Keys[i - 1], b = m_Keys[i];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float t = (time - a.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f, h10 = t3 - 2f * t2 + t, h01 = -2f * t3 + 3f * t2, h11 = t3 - t2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}
	}
}
