// Stand-in for the Unity engine (UnityEngine.AnimationCurve and Keyframe): a curve through keys, evaluated with
// Hermite interpolation between them and held flat before the first and after the last key.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
			: this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_keys;

		public AnimationCurve()
			: this(new Keyframe[0])
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>A copy of the keys, sorted by time.</summary>
		public Keyframe[] keys
		{
			get => (Keyframe[])m_keys.Clone();
			set
			{
				m_keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public float Evaluate(float time)
		{
			if (m_keys.Length == 0)
			{
				return 0f;
			}
			if (time <= m_keys[0].time)
			{
				return m_keys[0].value;
			}
			Keyframe last = m_keys[m_keys.Length - 1];
			if (time >= last.time)
			{
				return last.value;
			}
			int next = 1;
			while (m_keys[next].time < time)
			{
				next++;
			}
			Keyframe from = m_keys[next - 1];
			Keyframe to = m_keys[next];
			float span = to.time - from.time;
			if (span <= 0f)
			{
				return to.value;
			}
			float t = (time - from.time) / span;
			float t2 = t * t;
			float t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * from.value
				+ (t3 - 2f * t2 + t) * span * from.outTangent
				+ (-2f * t3 + 3f * t2) * to.value
				+ (t3 - t2) * span * to.inTangent;
		}
	}
}
