using UnityEngine.StandIn;

namespace Host
{
	/// <summary>
	/// Registers the scenes the engine would load from its scene files; each is built in code.
	/// </summary>
	public static class SceneBuilder
	{
		public const string MainMenuScene = "MainMenuScene";

		public static void RegisterAll()
		{
			Engine.RegisterScene(MainMenuScene, Host.MainMenuScene.Build);
			Engine.RegisterScene(GameScene.Name, GameScene.Build);
			Engine.RegisterScene(HandEvaluationTestScene.Name, HandEvaluationTestScene.Build);
		}
	}
}
