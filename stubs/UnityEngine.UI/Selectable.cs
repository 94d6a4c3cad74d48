// Stand-in for UnityEngine.UI.Selectable (engine UI).
namespace UnityEngine.UI
{
	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}
}
