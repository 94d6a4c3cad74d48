// Stand-in for UnityEngine.Random (engine): Range excludes the upper bound for ints and includes it
// for floats.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
