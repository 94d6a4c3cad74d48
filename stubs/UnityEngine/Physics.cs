// Stand-in for UnityEngine.Physics (engine): a ray hits the object the host's pointer is over,
// when that object is active, has a collider and its layer is in the mask.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			GameObject target = Engine.PointerTarget;
			if (!target || !target.activeInHierarchy || (layerMask & (1 << target.layer)) == 0) return false;
			var collider = target.GetComponent<Collider>();
			if (!collider) return false;
			hitInfo.collider = collider;
			return true;
		}
	}
}
