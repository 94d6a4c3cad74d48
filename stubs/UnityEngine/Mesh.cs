// Stand-in for UnityEngine.Mesh (engine): a blank placeholder.
namespace UnityEngine
{
	public class Mesh : Object { }
}
