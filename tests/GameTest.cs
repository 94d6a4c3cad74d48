using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test starts from a clean engine and an empty data folder of its own, and drives the
	/// program through the host's command interpreter.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string dataFolder;
		protected readonly CommandInterpreter host = new CommandInterpreter();

		protected GameTest()
		{
			dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataFolder);
			Engine.Reset();
		}

		protected void Run(params string[] commands)
		{
			foreach (var command in commands) host.Execute(command);
		}

		/// <summary>What the commands print.</summary>
		protected string Printed(params string[] commands)
		{
			var standardOutput = Console.Out;
			var output = new StringWriter();
			Console.SetOut(output);
			try { Run(commands); }
			finally { Console.SetOut(standardOutput); }
			return output.ToString();
		}

		protected static T Find<T>() where T : UnityEngine.Component
		{
			return Engine.Objects.Select(go => go.GetComponent<T>()).First(c => c);
		}

		public void Dispose()
		{
			Engine.Reset();
			if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
		}
	}
}
