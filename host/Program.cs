using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine.StandIn;

namespace Host
{
	/// <summary>
	/// The start: loads a scene (MainMenuScene unless another is named), runs the frames in real
	/// time and takes one typed command a line from standard input.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = args.Length > 0 ? args[0] : SceneBuilder.MainMenuScene;
			var interpreter = new CommandInterpreter();
			interpreter.Start(scene);

			var lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true };
			reader.Start();

			var clock = Stopwatch.StartNew();
			long frames = 0;
			while (true)
			{
				if (lines.TryTake(out string command, 0))
				{
					if (!interpreter.Execute(command)) break;
					clock.Restart();
					frames = 0;
					continue;
				}
				if (lines.IsCompleted) break;
				long due = (long)(clock.Elapsed.TotalSeconds / Engine.FrameTime);
				if (frames < due)
				{
					Engine.Step();
					frames++;
				}
				else Thread.Sleep(2);
			}
			interpreter.Quit();
			return 0;
		}
	}
}
