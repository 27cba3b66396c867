// Stand-in for the Unity engine (UnityEngine.Screen, Resolution, SleepTimeout, QualitySettings): a fixed
// portrait phone screen of 1080x1920 pixels at 420 dpi and 60 Hz.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 1080;

		public static int height => 1920;

		public static float dpi => 420f;

		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }

		public int refreshRate { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}
}
