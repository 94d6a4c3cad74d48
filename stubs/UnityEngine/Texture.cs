// Stand-in for UnityEngine.Texture (engine): a blank placeholder.
namespace UnityEngine
{
	public class Texture : Object { }
}
