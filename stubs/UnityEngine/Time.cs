// Stand-in for UnityEngine.Time (engine): frames are fixed steps of 1/60 s.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return StandIn.Engine.FrameTime; } }
		public static float unscaledDeltaTime { get { return StandIn.Engine.FrameTime; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return StandIn.Engine.FrameCount; } }
	}
}
