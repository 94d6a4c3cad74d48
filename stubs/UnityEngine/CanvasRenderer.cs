// Stand-in for UnityEngine.CanvasRenderer (engine): nothing is drawn.
namespace UnityEngine
{
	public class CanvasRenderer : Component
	{
		public int materialCount;

		public void SetMesh(Mesh m) { }
		public void SetMaterial(Material m, int index) { }
	}
}
