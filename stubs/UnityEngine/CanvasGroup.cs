// Stand-in for UnityEngine.CanvasGroup (engine): keeps its alpha and interaction flags.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}
