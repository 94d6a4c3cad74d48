// Stand-in for UnityEngine.UI.Image (engine UI): keeps its sprite and fill.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}
}
