// Stand-in for UnityEngine.Sprite (engine): a blank placeholder.
namespace UnityEngine
{
	public class Sprite : Object { }
}
