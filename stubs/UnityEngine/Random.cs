// Part of the stand-in for the Unity engine: Random, a seedable generator (the host sets the seed
// through EngineModules / Random.seed so runs can be repeated).
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed;
		static System.Random s_Rng = new System.Random(0);

		public static int seed {
			get { return s_Seed; }
			set {
				s_Seed = value;
				s_Rng = new System.Random(value);
			}
		}

		// [0, 1], both ends included as Unity's.
		public static float value {
			get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); }
		}

		// min inclusive, max inclusive (floats).
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min inclusive, max exclusive; min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return s_Rng.Next(min, max);
		}

		public static Quaternion rotation {
			get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
		}

		internal static void Reset(int newSeed)
		{
			seed = newSeed;
		}
	}
}
