// Stand-in for UnityEngine.SceneManagement.SceneManager (engine): LoadScene builds the named scene
// at the end of the frame from the builder the host registered.
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }

		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
	}
}
