// Stand-in for UnityEngine.MeshCollider (engine).
namespace UnityEngine
{
	public class MeshCollider : Collider { }
}
