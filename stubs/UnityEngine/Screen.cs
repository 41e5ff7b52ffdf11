// Stand-in for Unity's Screen: a fixed-size screen (the host may change it).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}
}
