// Stand-in for UnityEngine.WWW (engine): only URL escaping is used.
namespace UnityEngine
{
	public class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
