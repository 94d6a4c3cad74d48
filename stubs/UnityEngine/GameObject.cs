// Stand-in for UnityEngine.GameObject (engine): components, active state with the lifecycle
// messages, layer; prefabs are template objects that never run.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool persistent;
		internal bool prefab;
		bool active = true;
		Transform trans;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform();
			Attach(trans);
			Engine.Register(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		/// <summary>Marks this object as a prefab: a template that is never awake and survives scene loads.</summary>
		public bool isPrefab { get { return prefab; } set { prefab = value; persistent |= value; } }

		/// <summary>
		/// Here any object flagged as a prefab, and everything under it, counts as inactive; Unity
		/// has no such flag.
		/// </summary>
		public bool activeInHierarchy
		{
			get
			{
				for (var t = trans; t != null; t = t.parent)
					if (!t.gameObject.active || t.gameObject.prefab || t.gameObject.destroyed) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool wasActive = activeInHierarchy;
			active = value;
			bool isActive = activeInHierarchy;
			if (wasActive && !isActive) Engine.Deactivated(this);
			else if (!wasActive && isActive) Engine.Activated(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return trans;
			if (type == typeof(RectTransform))
			{
				if (trans is RectTransform) return trans;
				var rt = new RectTransform();
				rt.CopyFrom(trans);
				components[components.IndexOf(trans)] = rt;
				rt.go = this;
				trans.destroyed = true;
				trans = rt;
				return rt;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && !GetComponent(req.m_Type0)) AddComponent(req.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Cloner.InitSerializedFields(c);
			Attach(c);
			if (c is MonoBehaviour mb) Engine.Added(mb);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.active) return;
			found.AddRange(go.GetComponents<T>());
			foreach (var child in go.trans.children) Collect(child.gameObject, includeInactive, found);
		}

	}
}
