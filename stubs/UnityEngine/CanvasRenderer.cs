// Stand-in for UnityEngine.CanvasRenderer (engine): keeps what it is given; nothing is drawn.
namespace UnityEngine
{
	public class CanvasRenderer : Component
	{
		public int materialCount;
		Mesh mesh;
		Material material;

		public void SetMesh(Mesh m) { mesh = m; }
		public void SetMaterial(Material m, int index) { material = m; }
	}
}
