// Stand-in for the Unity engine: Random, seedable (only what the game calls).
namespace UnityEngine
{
	public sealed class Random
	{
		static System.Random rng = new System.Random(0);

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// Both ends included, as Unity's float Range.
		public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0, 0x1000000 + 1) / (double)0x1000000); }

		// max excluded, as Unity's int Range; min when max <= min.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
