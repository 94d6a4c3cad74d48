// Stand-in for UnityEngine.Canvas (engine).
namespace UnityEngine
{
	public class Canvas : Behaviour { }
}
