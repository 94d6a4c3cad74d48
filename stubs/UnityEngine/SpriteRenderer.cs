// Stand-in for UnityEngine.SpriteRenderer (engine).
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}
}
