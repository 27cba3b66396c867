// Stand-in for the Unity engine (UnityEngine.Time): the frame clock. EngineLoop.Step advances it by a
// simulated frame time; nothing here reads the wall clock.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time;
		internal static double s_unscaledTime;
		private static float s_deltaTime;
		private static float s_unscaledDeltaTime;
		private static int s_frameCount;

		/// <summary>Game time (scaled) since the start, at the beginning of this frame.</summary>
		public static float time => (float)s_time;

		/// <summary>The scaled length of this frame: its unscaled length times timeScale.</summary>
		public static float deltaTime => s_deltaTime;

		public static float unscaledDeltaTime => s_unscaledDeltaTime;

		/// <summary>Unscaled time since the start (simulated frames, not the wall clock).</summary>
		public static float realtimeSinceStartup => (float)s_unscaledTime;

		public static int frameCount => s_frameCount;

		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float unscaledDelta)
		{
			s_frameCount++;
			s_unscaledDeltaTime = unscaledDelta;
			s_deltaTime = unscaledDelta * timeScale;
			s_unscaledTime += unscaledDelta;
			s_time += s_deltaTime;
		}

		internal static void Reset()
		{
			s_time = 0;
			s_unscaledTime = 0;
			s_deltaTime = 0f;
			s_unscaledDeltaTime = 0f;
			s_frameCount = 0;
			timeScale = 1f;
		}
	}
}
