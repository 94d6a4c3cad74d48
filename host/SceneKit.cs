using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Builds scene objects in code the way the engine loads them from scene files: objects,
	/// components, prefabs, and the inspector fields wired. A still-empty field of an engine type
	/// gets a fresh child object named after the field; missing art is a blank placeholder.
	/// </summary>
	public static class SceneKit
	{
		public static GameObject Obj(string name, Transform parent = null, bool ui = false)
		{
			var go = new GameObject(name);
			if (ui) go.AddComponent<RectTransform>();
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static GameObject UI(string name, Transform parent) { return Obj(name, parent, true); }

		/// <summary>A new object with the component, its empty fields wired.</summary>
		public static T Make<T>(string name, Transform parent = null, bool ui = true, Action<T> setup = null) where T : Component
		{
			var component = Obj(name, parent, ui).AddComponent<T>();
			setup?.Invoke(component);
			Wire(component);
			return component;
		}

		/// <summary>A prefab: a template object that never runs; Instantiate copies it.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build, bool ui = true)
		{
			var go = Obj(name, null, ui);
			go.isPrefab = true;
			build(go);
			return go;
		}

		public static T Text<T>(string name, Transform parent, string text) where T : TMP_Text
		{
			var t = UI(name, parent).AddComponent<T>();
			t.text = text;
			return t;
		}

		static readonly Assembly engine = typeof(GameObject).Assembly;

		public static void Wire(Component component)
		{
			bool ui = component.transform is RectTransform;
			foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
				Type type = field.FieldType;
				object current = field.GetValue(component);
				if (current is UnityEngine.Object o && o) continue;
				object value = null;
				if (type == typeof(Sprite) || type == typeof(Material) || type == typeof(Texture) || type == typeof(Mesh))
					value = Activator.CreateInstance(type);
				else if (type == typeof(GameObject))
					value = Obj(field.Name, component.transform, ui);
				else if (type == typeof(Transform))
					value = Obj(field.Name, component.transform).transform;
				else if (type == typeof(RectTransform))
					value = UI(field.Name, component.transform).transform;
				else if (typeof(Component).IsAssignableFrom(type) && (type.Assembly == engine || type == typeof(UIObject) || type == typeof(UILoadingIndicator)))
					value = Obj(field.Name, component.transform, ui || typeof(Graphic).IsAssignableFrom(type)).AddComponent(type);
				if (value != null) field.SetValue(component, value);
			}
		}
	}
}
