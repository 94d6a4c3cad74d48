// Stand-in for UnityEngine.Time (engine): frames are fixed steps of 1/60 s.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return StandIn.Engine.FrameTime; } }
	}
}
