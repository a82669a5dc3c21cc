// Stand-in for UnityEngine.Random: Unity's Range semantics (int max exclusive, float max inclusive) over System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		public static void InitState(int seed) { s_Rng = new System.Random(seed); }

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value { get { return s_Rng.Next(0x1000001) / (float)0x1000000; } }

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive == maxExclusive) return minInclusive;
			if (minInclusive < maxExclusive) return s_Rng.Next(minInclusive, maxExclusive);
			// Reversed bounds: Unity answers within (max, min].
			return (int)(minInclusive - (long)(s_Rng.NextDouble() * ((long)minInclusive - maxExclusive)));
		}

		internal static void ResetStandIn() { s_Rng = new System.Random(); }
	}
}
