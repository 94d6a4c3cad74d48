// Stand-in for UnityEngine.Coroutine (engine): a running coroutine.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool endOfFrame;
		internal float resumeAt;
		internal int resumeFrame;
	}
}
