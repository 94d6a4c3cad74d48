// Stand-in for UnityEngine.RaycastHit (engine).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}
}
