// Part of the stand-in for the Unity engine: Screen, a phone screen whose size the host sets
// (Screen.HostSetSize; 640x1136 portrait by default).
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	/// <summary>
	/// Unlike Unity, where width and height report the real display, these are whatever HostSetSize
	/// last gave, 640x1136 at start.
	/// </summary>
	public static class Screen
	{
		internal const int DefaultWidth = 640;
		internal const int DefaultHeight = 1136;

		static int s_Width = DefaultWidth;
		static int s_Height = DefaultHeight;

		public static int width {
			get { return s_Width; }
		}

		public static int height {
			get { return s_Height; }
		}

		public static float dpi { get; internal set; }

		public static ScreenOrientation orientation { get; set; }

		public static int sleepTimeout { get; set; }

		public static bool fullScreen { get; set; }

		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }

		internal static void HostSetSize(int w, int h)
		{
			s_Width = w;
			s_Height = h;
		}

		internal static void Reset()
		{
			s_Width = DefaultWidth;
			s_Height = DefaultHeight;
			dpi = 326f;
			orientation = ScreenOrientation.Portrait;
			sleepTimeout = SleepTimeout.SystemSetting;
			fullScreen = true;
			autorotateToPortrait = true;
			autorotateToPortraitUpsideDown = true;
			autorotateToLandscapeLeft = true;
			autorotateToLandscapeRight = true;
		}
	}
}
