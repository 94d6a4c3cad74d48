/*
 * Gives each test a fresh engine, the game's static fields set back to the values they held before
 * any test ran, and its own empty temporary data folder named by GAME_DATA_DIR. Tests then drive
 * the program by passing command strings to the host's interpreter. Dispose resets the engine
 * again and deletes the folder. Tests run one at a time because the engine, statics, environment
 * variable and Console output are shared across the process.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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
			ResetGameStatics();
		}

		/// <summary>
		/// Filled once, on the first test, so it holds values from before any test changed them.
		/// </summary>
		static Dictionary<FieldInfo, object> initialStatics;

		/// <summary>The game's static state as a new process has it (its statics outlive scenes).</summary>
		static void ResetGameStatics()
		{
			if (initialStatics == null)
			{
				initialStatics = new Dictionary<FieldInfo, object>();
				foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
				{
					// Running each class constructor first puts static initializer values into the
					// snapshot.
					RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!field.IsLiteral && !field.IsInitOnly) initialStatics[field] = field.GetValue(null);
				}
			}
			// Collections come back as new empty instances of their type, so tests never share
			// one; other values are restored as recorded.
			foreach (var pair in initialStatics)
				pair.Key.SetValue(null, pair.Value is ICollection ? Activator.CreateInstance(pair.Value.GetType()) : pair.Value);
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
			// The finally block restores the console even when a command throws.
			try { Run(commands); }
			finally { Console.SetOut(standardOutput); }
			return output.ToString();
		}

		protected static T Find<T>() where T : UnityEngine.Component
		{
			// LINQ First throws if no engine object carries a T.
			return Engine.Objects.Select(go => go.GetComponent<T>()).First(c => c);
		}

		public void Dispose()
		{
			Engine.Reset();
			if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
		}
	}
}
