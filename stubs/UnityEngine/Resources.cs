// Stand-in for UnityEngine.Resources (engine): returns what the host registered under a path.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Engine.resources.TryGetValue(path, out var asset) ? asset : null;
		}
	}
}
