/*
 * Runs one text command per line against the running game. Execute splits off the verb and
 * dispatches it. call and type find a live component through a name-to-type lookup built once in
 * the constructor, then use reflection to invoke a public method or fill an input field. click and
 * key feed input, and wait and show pass time or print the screen. Verbs that don't advance frames
 * themselves get one Engine.Step afterwards, so their effect is processed before the next command.
 * Start must run first, because it registers the scenes before one is loaded by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The typed commands: call, type, click, key, wait, show, net, pause, quit. The program and
	/// the tests both drive the game through it.
	/// </summary>
	public class CommandInterpreter
	{
		/// <summary>
		/// Maps a component type's short name, such as "UIPanelLogin", to its Type, or to null when
		/// no searchable type has that name.
		/// </summary>
		readonly Func<string, Type> findType;

		public CommandInterpreter()
		{
			// Only component types from the assembly holding UEncryptPrefs and from the engine
			// assembly can be named in commands.
			var assemblies = new[] { typeof(UEncryptPrefs).Assembly, typeof(GameObject).Assembly };
			// Grouping by short name keeps the first type when two types share a name, so
			// ToDictionary never meets a duplicate key; the later type can't be reached by name.
			var types = assemblies.SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t))
				.GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
			findType = name => types.TryGetValue(name, out var t) ? t : null;
		}

		public void Start(string scene)
		{
			// Registration has to come before LoadScene, or the named scene can't be found.
			SceneBuilder.RegisterAll();
			Engine.LoadScene(scene);
		}

		public void Quit() { Engine.Quit(); }

		/// <summary>Runs one command line; false when it asks to quit.</summary>
		public bool Execute(string line)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are script comments: nothing runs, and no
			// frame is stepped.
			if (line.Length == 0 || line.StartsWith("#")) return true;
			// The split yields at most two parts, so the arguments keep their inner spaces: "type
			// Login.userName a b" gives verb "type" and rest "Login.userName a b".
			string[] parts = line.Split(' ', 2);
			string rest = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "call": Call(rest); break;
				case "type": TypeText(rest); break;
				// click, key, wait and show return here and skip the extra step at the end; click
				// and key step their own frames.
				case "click": Click(rest); return true;
				case "key": Key(rest); return true;
				// The invariant culture makes "0.5" parse the same in every locale; text that
				// isn't a number throws here.
				case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return true;
				case "show": Console.Write(Show()); return true;
				// Any argument other than exactly "on" means off, for both net and pause.
				case "net": NPBinding.NetworkConnectivity.SetConnected(rest == "on"); break;
				case "pause": Engine.SendToAll("OnApplicationPause", rest == "on"); break;
				case "quit": return false;
				default: Console.WriteLine("Unknown command: " + parts[0]); return true;
			}
			// Only call, type, net and pause reach this step, so components react to the change
			// before the next command is read.
			Engine.Step();
			return true;
		}

		void Call(string rest)
		{
			// The syntax is "call [Object/]Component.Method args", for example "call
			// panelLogin/UIPanelLogin.Show true".
			string[] words = rest.Split(' ', 2);
			string target = words[0];
			string objectName = null;
			// Splitting at the last slash lets the object name contain slashes: "a/b/C.M" gives
			// object "a/b" and target "C.M".
			int slash = target.LastIndexOf('/');
			if (slash >= 0)
			{
				objectName = target.Substring(0, slash);
				target = target.Substring(slash + 1);
			}
			int dot = target.LastIndexOf('.');
			if (dot < 0) { Console.WriteLine("call needs Component.Method"); return; }
			Component component = FindComponent(target.Substring(0, dot), objectName);
			if (!component) return;
			string methodName = target.Substring(dot + 1);
			string[] args = words.Length > 1 ? Split(words[1]) : new string[0];
			// Takes the first public instance method with that name whose parameters past the
			// given arguments are all optional. Argument types are not compared. Two arguments
			// match M(int, string, bool flag = false) but not M(int).
			MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(m => m.Name == methodName && args.Length <= m.GetParameters().Length
					&& m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
			if (method == null) { Console.WriteLine("No public method " + target + " taking " + args.Length + " arguments"); return; }
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
				values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
			Engine.Guard(() => method.Invoke(component, values));
		}

		/// <summary>
		/// A double quote toggles a mode in which spaces are kept, and the quote marks themselves
		/// are dropped. Runs of spaces give no empty items, so `5 "Good luck" x` yields ["5", "Good
		/// luck", "x"]. An unclosed quote keeps the rest of the text as one item.
		/// </summary>
		static string[] Split(string text)
		{
			var list = new List<string>();
			var current = new StringBuilder();
			bool quoted = false;
			foreach (char c in text)
			{
				if (c == '"') { quoted = !quoted; continue; }
				if (c == ' ' && !quoted)
				{
					if (current.Length > 0) { list.Add(current.ToString()); current.Clear(); }
					continue;
				}
				current.Append(c);
			}
			if (current.Length > 0) list.Add(current.ToString());
			return list.ToArray();
		}

		/// <summary>
		/// Enum names are matched case-insensitively. A GameObject or Component parameter is given
		/// the name of an active object and becomes null when no object or component matches. All
		/// other types go through ChangeType with the invariant culture, which throws on text it
		/// can't convert.
		/// </summary>
		object Convert(string text, Type type)
		{
			if (type == typeof(string)) return text;
			if (type.IsEnum) return Enum.Parse(type, text, true);
			if (type == typeof(bool)) return bool.Parse(text);
			if (typeof(GameObject) == type) return FindObject(text);
			if (typeof(Component).IsAssignableFrom(type)) return FindObject(text)?.GetComponent(type);
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The form is "type Component.field text". The text after the first space is assigned as
		/// written, spaces and quotes included. With no text the field is cleared.
		/// </summary>
		void TypeText(string rest)
		{
			string[] words = rest.Split(' ', 2);
			int dot = words[0].LastIndexOf('.');
			Component component = FindComponent(words[0].Substring(0, dot), null);
			if (!component) return;
			// GetField with only a name finds public fields only.
			FieldInfo field = component.GetType().GetField(words[0].Substring(dot + 1));
			if (field?.GetValue(component) is TMP_InputField input) input.text = words.Length > 1 ? words[1] : "";
			else Console.WriteLine("No input field " + words[0]);
		}

		/// <summary>
		/// Press and release each get their own frame, so the object sees the mouse go down, then
		/// up, on separate steps.
		/// </summary>
		void Click(string objectName)
		{
			GameObject go = FindObject(objectName);
			if (!go) { Console.WriteLine("No active object named " + objectName); return; }
			Engine.MouseDown(go);
			Engine.Step();
			Engine.MouseUp();
			Engine.Step();
		}

		static void Key(string keyName)
		{
			// The key is a KeyCode member name, matched without case ("key escape"); an unknown
			// name throws.
			Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), keyName, true));
			Engine.Step();
		}

		Component FindComponent(string typeName, string objectName)
		{
			Type type = findType(typeName);
			if (type == null) { Console.WriteLine("No component type " + typeName); return null; }
			// Objects under a prefab root are skipped, because they are templates rather than live
			// scene objects.
			var found = Engine.Objects.Where(go => !go.transform.root.gameObject.isPrefab && (objectName == null || go.name == objectName))
				.Select(go => go.GetComponent(type)).Where(c => c).ToList();
			// an active one first; else the only one, hidden, as a button's listener may still reach it
			var component = found.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? (found.Count == 1 ? found[0] : null);
			if (!component) Console.WriteLine("No active object with " + typeName + (objectName == null ? "" : " named " + objectName));
			return component;
		}

		static GameObject FindObject(string name)
		{
			// Only the first active object with exactly this name counts; inactive ones and later
			// duplicates are never returned.
			return Engine.Objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
		}

		/// <summary>Each text on screen (active, not faded out) with its object's path, then the local rack's tiles.</summary>
		public static string Show()
		{
			var output = new StringBuilder();
			foreach (var go in Engine.Objects.ToList())
			{
				if (!go.activeInHierarchy || FadedOut(go.transform)) continue;
				// An object's TMP text takes precedence over legacy Text, which takes precedence
				// over an input field's text.
				string text = go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<Text>()?.text ?? go.GetComponent<TMP_InputField>()?.text;
				if (!string.IsNullOrEmpty(text)) output.AppendLine(Path(go.transform) + ": " + text);
			}
			int playerTile = LayerMask.NameToLayer("PlayerTile");
			// Rack tiles are the active objects on the PlayerTile layer, sorted by local x, so
			// their names read left to right.
			var rack = Engine.Objects.Where(go => go.activeInHierarchy && go.layer == playerTile)
				.OrderBy(go => go.transform.localPosition.x).Select(go => go.name);
			output.AppendLine("Rack: " + string.Join(" ", rack));
			return output.ToString();
		}

		static bool FadedOut(Transform t)
		{
			// Walks from the object up to the root; a CanvasGroup with alpha below 0.01 anywhere
			// on the way hides the object, so a faded panel hides every text inside it.
			for (; t != null; t = t.parent)
			{
				var group = t.GetComponent<CanvasGroup>();
				if (group && group.alpha < 0.01f) return true;
			}
			return false;
		}

		static string Path(Transform t)
		{
			// Builds the path from the root down, for example
			// "UIManagerMain/Canvas/panelLogin/title".
			return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
		}
	}
}
