// Stand-in for UnityEngine.UI.Button (engine UI): a selectable the game enables and disables.
namespace UnityEngine.UI
{
	public class Button : Selectable
	{
	}
}
