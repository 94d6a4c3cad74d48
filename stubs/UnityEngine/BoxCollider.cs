// Stand-in for UnityEngine.BoxCollider (engine): a box of the given size, scaled with its object.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); }
		}
	}
}
