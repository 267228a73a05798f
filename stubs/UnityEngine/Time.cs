// Part of the stand-in for the Unity engine: the game clock, advanced by the host's frames.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime { get; set; }
		public static int frameCount { get; internal set; }

		static float scale = 1f;

		public static float timeScale {
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			timeSinceLevelLoad = fixedTime = 0f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
			scale = 1f;
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
			time += deltaTime;
			// Unity moves fixedTime in fixedDeltaTime steps; here it just copies time, and
			// realtimeSinceStartup follows Advance rather than the wall clock.
			fixedTime = time;
			timeSinceLevelLoad += deltaTime;
		}
	}
}
