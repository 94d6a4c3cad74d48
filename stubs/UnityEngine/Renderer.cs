// Stand-in for UnityEngine.Renderer (engine): nothing is drawn; it keeps its material and state.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;

		public Material material
		{
			get { if (mat == null) mat = new Material(); return mat; }
			set { mat = value; }
		}
	}
}
