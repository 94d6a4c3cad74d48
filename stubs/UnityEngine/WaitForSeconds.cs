// Stand-in for UnityEngine.WaitForSeconds (engine): resumes a coroutine after game time passes.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
