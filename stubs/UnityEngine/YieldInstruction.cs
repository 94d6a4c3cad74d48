// Stand-in for UnityEngine.YieldInstruction (engine).
namespace UnityEngine
{
	public class YieldInstruction { }
}
