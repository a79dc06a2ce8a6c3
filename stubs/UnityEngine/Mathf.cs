// Stand-ins for UnityEngine.Mathf and UnityEngine.Random (seedable).
namespace UnityEngine
{
	public static class Mathf
	{
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public const float PI = (float)System.Math.PI;
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Cos(float f) { return (float)System.Math.Cos(f); }
		public static int RoundToInt(float f) { return (int)System.Math.Round(f, System.MidpointRounding.ToEven); }
	}

	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static void InitState(int seed)
		{
			s_Random = new System.Random(seed);
		}

		// min inclusive, max exclusive
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_Random.Next(min, max);
		}

		// both inclusive
		public static float Range(float min, float max)
		{
			// NextDouble stays below 1, so max itself never comes, though Unity's float Range can
			// return it.
			return min + (float)s_Random.NextDouble() * (max - min);
		}
	}
}
