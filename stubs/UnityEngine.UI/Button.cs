// Stand-in for UnityEngine.UI.Button (engine UI): a click runs the listeners of onClick.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}
}
