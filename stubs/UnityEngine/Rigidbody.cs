// Stand-in for UnityEngine.Rigidbody (engine): no physics runs here.
namespace UnityEngine
{
	public class Rigidbody : Component { }
}
