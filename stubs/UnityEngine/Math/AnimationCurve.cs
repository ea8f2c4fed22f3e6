// Stand-in for UnityEngine's AnimationCurve and Keyframe (the engine is absent here): Hermite interpolation between keys with their tangents, clamped outside the keys.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		/// <summary>A key as a data file gives it, [time, value] (flat tangents).</summary>
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
	}

	[Serializable]
	public class AnimationCurve
	{
		// The keys, in any order (sorted by time when evaluated); a data file sets this array.
		public Keyframe[] keys = new Keyframe[0];

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

		public float Evaluate(float time)
		{
			Keyframe[] k = keys;
			if (k == null || k.Length == 0) return 0f;
			if (k.Length == 1) return k[0].value;
			for (int i = 1; i < k.Length; i++)
			{
				if (k[i].time < k[i - 1].time)
				{
					k = (Keyframe[])k.Clone();
					Array.Sort(k, (p, q) => p.time.CompareTo(q.time));
					keys = k;
					break;
				}
			}
			if (time <= k[0].time) return k[0].value;
			if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int n = 1;
			while (k[n].time < time) n++;
			Keyframe k0 = k[n - 1], k1 = k[n];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			// An infinite tangent makes a step: the value holds until the next key.
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float s = (time - k0.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
