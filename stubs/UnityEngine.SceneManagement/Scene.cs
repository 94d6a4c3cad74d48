// Stand-in for UnityEngine.SceneManagement.Scene (engine).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}
}
