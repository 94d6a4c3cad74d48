// Stand-in for UnityEngine.Material (engine): a blank placeholder with its colour and texture.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}
}
