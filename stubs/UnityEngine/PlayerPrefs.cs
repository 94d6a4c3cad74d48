// Stand-in for UnityEngine.PlayerPrefs (engine): string preferences kept in prefs.json in the data
// folder (GAME_DATA_DIR), read on first use and written by Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static PlayerPrefs() { Engine.resetHooks.Add(() => values = null); }

		static string FilePath { get { return Path.Combine(Engine.DataFolder, "prefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void DeleteKey(string key) { Values.Remove(key); }

		/// <summary>
		/// Values set without a call to Save are lost here, while Unity also writes them when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
