// Stand-in for UnityEngine.UI.Graphic (engine UI): nothing is drawn; it keeps its colour.
namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}
}
