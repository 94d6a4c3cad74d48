// Stand-in for UnityEngine.Space (engine).
namespace UnityEngine
{
	public enum Space { World, Self }
}
