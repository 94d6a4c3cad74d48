// Stand-in for UnityEngine.LogType (engine).
namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }
}
