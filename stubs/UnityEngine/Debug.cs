// Stand-in for UnityEngine.Debug (engine): prints to standard output and raises
// Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			// Unlike Unity, warnings and errors get their type as a prefix here, and the stack
			// trace passed on is the .NET one.
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.RaiseLog(text, Environment.StackTrace, type);
		}
	}
}
