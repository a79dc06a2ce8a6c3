// Stand-in for UnityEngine.Time: advanced by the host's frame step, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			// No maximumDeltaTime cap, unlike Unity.
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = time = 0f;
		}
	}
}
