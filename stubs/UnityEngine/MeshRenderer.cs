// Stand-in for UnityEngine.MeshRenderer (engine).
namespace UnityEngine
{
	public class MeshRenderer : Renderer { }
}
