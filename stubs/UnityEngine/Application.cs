// Stand-in for UnityEngine.Application (engine): OpenURL prints the URL; log messages are raised
// to the subscribers of logMessageReceived.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The URLs opened so far, newest last.</summary>
		public static readonly System.Collections.Generic.List<string> OpenedUrls = new System.Collections.Generic.List<string>();

		static Application() { StandIn.Engine.resetHooks.Add(OpenedUrls.Clear); }

		public static void OpenURL(string url)
		{
			OpenedUrls.Add(url);
			Console.WriteLine("[OpenURL] " + url);
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			var handler = logMessageReceived;
			if (handler != null) handler(condition, stackTrace, type);
		}
	}
}
