// Stand-in for UnityEngine.UI.LayoutElement (engine UI): no layout runs here.
namespace UnityEngine.UI
{
	public class LayoutElement : Behaviour { }
}
