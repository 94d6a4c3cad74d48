// Stand-in for UnityEngine.UI.Text (engine UI): keeps its text.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public virtual string text { get; set; } = "";
	}
}
