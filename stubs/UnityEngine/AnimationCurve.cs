// Stand-in for the Unity engine: AnimationCurve and Keyframe (Hermite curve through the keys, as Unity evaluates it).
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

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
		Keyframe[] keys_;

		public AnimationCurve(params Keyframe[] keys)
		{
			keys_ = (Keyframe[])keys.Clone();
			Array.Sort(keys_, (a, b) => a.time.CompareTo(b.time));
		}

		// The time of the last key (the length of a clip that holds the curve).
		internal float duration { get { return keys_.Length == 0 ? 0f : keys_[keys_.Length - 1].time; } }

		public float Evaluate(float time)
		{
			if (keys_.Length == 0) return 0f;
			if (time <= keys_[0].time) return keys_[0].value;
			Keyframe last = keys_[keys_.Length - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (keys_[i].time < time) i++;
			Keyframe k0 = keys_[i - 1], k1 = keys_[i];
			float dt = k1.time - k0.time;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * dt * k0.outTangent
				+ (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
		}
	}
}
