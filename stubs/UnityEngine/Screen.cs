// Stand-in for UnityEngine.Screen (engine): a 1920x1080 screen at 96 dpi.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
		public static float dpi { get { return 96f; } }
	}
}
