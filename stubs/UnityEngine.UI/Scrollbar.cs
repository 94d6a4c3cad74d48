// Stand-in for UnityEngine.UI.Scrollbar (engine UI): keeps its value.
namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		public float value;
	}
}
