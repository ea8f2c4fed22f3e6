// Stand-in for UnityEngine's Random (the engine is absent here): a seeded pseudo-random source with Unity's ranges.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static readonly object _lock = new object();
		static int _seed = Environment.TickCount;
		static System.Random _rng = new System.Random(_seed);

		// Setting the seed restarts the sequence, so the same seed gives the same numbers.
		public static int seed
		{
			get { lock (_lock) return _seed; }
			set { lock (_lock) { _seed = value; _rng = new System.Random(value); } }
		}

		// min inclusive, max exclusive; min when they are equal; (max, min] when max is below min.
		public static int Range(int min, int max)
		{
			lock (_lock)
			{
				if (max > min) return (int)(min + _rng.NextInt64((long)max - min));
				if (max < min) return (int)(min - _rng.NextInt64((long)min - max));
				return min;
			}
		}

		// Both ends inclusive.
		public static float Range(float min, float max)
		{
			float t;
			lock (_lock) t = (float)(_rng.NextInt64(0, (1L << 24) + 1) / (double)(1L << 24));
			return min + (max - min) * t;
		}
	}
}
