// Stand-in for the game engine's player loop (no engine can be had here): it keeps the objects of
// the loaded scenes, calls the MonoBehaviour messages, runs coroutines and the per-frame systems,
// holds the input the host feeds in and loads the scenes the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Engine
	{
		/// <summary>
		/// Each Step moves Time.time on by exactly this much, and Time.deltaTime always returns it;
		/// in Unity both follow the real length of each frame.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<Action> frameSystems = new List<Action>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static string pendingScene;
		internal static bool building;

		public static IReadOnlyList<GameObject> Objects { get { return objects; } }
		public static int FrameCount { get; private set; }
		public static string ActiveScene { get; private set; } = "";
		/// <summary>Exceptions thrown by the game's code inside messages and callbacks, as printed.</summary>
		public static readonly List<string> Errors = new List<string>();

		#region Input fed by the host
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool mouseDown, mouseHeld, mouseUp;
		internal static Vector3 mousePosition = new Vector3(960, 540, 0);
		/// <summary>The object under the pointer; Physics.Raycast hits it when its layer is in the mask.</summary>
		public static GameObject PointerTarget;

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void MouseDown(GameObject target) { PointerTarget = target; mouseDown = true; mouseHeld = true; }
		public static void MouseUp() { mouseUp = true; mouseHeld = false; }
		#endregion

		public static string DataFolder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mahjong-game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		/// <summary>Runs an action at the start of the next frame (backend and network callbacks).</summary>
		public static void RunNextFrame(Action action) { nextFrame.Add(action); }

		public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		/// <summary>Forgets every object, scene, resource and queued callback (tests start clean).</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToList()) go.destroyed = true;
			foreach (var mb in behaviours) mb.destroyed = true;
			objects.Clear(); behaviours.Clear(); toDestroy.Clear(); coroutines.Clear(); nextFrame.Clear();
			resources.Clear(); keysDown.Clear();
			mouseDown = mouseHeld = mouseUp = false;
			PointerTarget = null; pendingScene = null; ActiveScene = ""; FrameCount = 0;
			Errors.Clear();
			Time.time = 0;
			foreach (var reset in resetHooks) reset();
		}

		internal static readonly List<Action> resetHooks = new List<Action>();

		/// <summary>Builds a registered scene now: the objects, then Awake/OnEnable in creation order.</summary>
		public static void LoadScene(string name)
		{
			if (!sceneBuilders.TryGetValue(name, out var build))
				throw new ArgumentException("No scene named " + name);
			foreach (var go in objects.ToList())
				if (!go.persistent && go.transform.parent == null)
					DestroyNow(go);
			toDestroy.Clear();
			int first = objects.Count;
			ActiveScene = name;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (var go in objects.Skip(first).ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components.ToList())
						if (c is MonoBehaviour mb) Awaken(mb);
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Step()
		{
			FrameCount++;
			Time.time += FrameTime;
			var calls = nextFrame;
			nextFrame = new List<Action>();
			foreach (var call in calls) Guard(call);

			for (int i = 0; i < behaviours.Count; i++)
			{
				var mb = behaviours[i];
				if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			}
			foreach (var mb in behaviours.ToArray())
				if (mb.started && mb.isActiveAndEnabled && mb.update != null)
					Guard(mb.update);

			RunCoroutines(false);
			foreach (var system in frameSystems.ToArray()) Guard(system);
			RunCoroutines(true);

			keysDown.Clear();
			mouseDown = false;
			mouseUp = false;
			FlushDestroyed();
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Quitting: OnApplicationQuit to every behaviour, then the preferences are saved.</summary>
		public static void Quit()
		{
			SendToAll("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void SendToAll(string message, params object[] args)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.isActiveAndEnabled) Send(mb, message, args);
		}

		#region Lifecycle
		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(MonoBehaviour mb)
		{
			behaviours.Add(mb);
			if (!building && mb.gameObject.activeInHierarchy)
				Awaken(mb);
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				mb.update = FindMessage(mb, "Update");
				Send(mb, "Awake");
			}
			if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed)
				Send(mb, "OnEnable");
		}

		internal static void Activated(GameObject go)
		{
			if (building) return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && go.activeInHierarchy) Awaken(mb);
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Activated(child.gameObject);
		}

		internal static void Deactivated(GameObject go)
		{
			if (building) return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
				{
					StopCoroutines(mb);
					Send(mb, "OnDisable");
				}
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivated(child.gameObject);
		}

		internal static void Destroy(Object obj)
		{
			if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void FlushDestroyed()
		{
			while (toDestroy.Count > 0)
			{
				var list = toDestroy.ToList();
				toDestroy.Clear();
				foreach (var obj in list) DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (var c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.transform.destroyed = true;
				go.transform.SetParent(null, false);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c && !(obj is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb);
					if (mb.awoken)
					{
						if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
						Send(mb, "OnDestroy");
					}
					behaviours.Remove(mb);
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}
		#endregion

		#region Messages
		static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo FindMethod(Type type, string name)
		{
			if (messageCache.TryGetValue((type, name), out var found)) return found;
			MethodInfo mi = null;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
				if (mi != null) break;
			}
			messageCache[(type, name)] = mi;
			return mi;
		}

		static Action FindMessage(MonoBehaviour mb, string name)
		{
			var mi = FindMethod(mb.GetType(), name);
			if (mi == null || mi.GetParameters().Length != 0) return null;
			return () => mi.Invoke(mb, null);
		}

		/// <summary>Calls a message by name on one behaviour, as the engine does (any access level).</summary>
		public static void Send(MonoBehaviour mb, string name, params object[] args)
		{
			var mi = FindMethod(mb.GetType(), name);
			if (mi == null || mi.GetParameters().Length != args.Length) return;
			Guard(() =>
			{
				var result = mi.Invoke(mb, args);
				// A Start that returns IEnumerator runs as a coroutine, as in Unity. Any other
				// message returning IEnumerator only creates its iterator here, so none of its
				// body runs; Unity also runs collision and trigger messages written that way as
				// coroutines.
				if (result is IEnumerator routine && name == "Start") mb.StartCoroutine(routine);
			});
		}

		/// <summary>Runs game code the way the engine does: an exception is printed and the frame goes on.</summary>
		public static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
				Errors.Add(text);
				Debug.LogError(text);
			}
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more = false;
			Guard(() => more = co.routine.MoveNext());
			if (!more || co.owner.destroyed) { coroutines.Remove(co); return; }
			object wait = co.routine.Current;
			co.endOfFrame = wait is WaitForEndOfFrame;
			// Only WaitForSeconds and WaitForEndOfFrame are told apart. Any other yielded value, a
			// nested Coroutine or IEnumerator included, resumes on the next frame, while Unity
			// waits for a yielded coroutine to finish.
			co.resumeAt = wait is WaitForSeconds ws ? Time.time + ws.seconds : Time.time;
			co.resumeFrame = FrameCount + (co.endOfFrame ? 0 : 1);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (!coroutines.Contains(co) || co.endOfFrame != endOfFrame) continue;
				if (FrameCount < co.resumeFrame || Time.time + 1e-4f < co.resumeAt) continue;
				Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName = null)
		{
			coroutines.RemoveAll(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName));
		}

		#endregion
	}
}
