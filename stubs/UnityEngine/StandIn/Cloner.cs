// Part of the engine stand-in: the engine's serialization of component fields. A new component's
// serialized fields are never null (empty strings, lists and arrays, new [Serializable] objects);
// Instantiate copies a GameObject with its children and components, serialized fields the engine's
// way (public or [SerializeField], lists, arrays and [Serializable] classes by value), references
// into the copied hierarchy pointing at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
	static class Cloner
	{
		public static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = Engine.building;
			Engine.building = true;
			GameObject copy;
			try
			{
				copy = CopyObjects(original, map);
				if (parent != null) copy.transform.SetParent(parent, false);
				copy.name = original.name + "(Clone)";
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform))
					{
						CopyFields(c, pair.Value, map, c.GetType().Assembly == typeof(Cloner).Assembly, 0);
						InitSerializedFields(pair.Value);
					}
			}
			finally { Engine.building = wasBuilding; }
			if (!Engine.building && copy.activeInHierarchy) Engine.Activated(copy);
			return copy;
		}

		static GameObject CopyObjects(GameObject original, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name);
			map[original] = copy;
			copy.layer = original.layer;
			copy.tag = original.tag;
			if (original.transform is RectTransform)
				copy.AddComponent(typeof(RectTransform));
			var t = copy.transform;
			t.localPosition = original.transform.localPosition;
			t.localRotation = original.transform.localRotation;
			t.localScale = original.transform.localScale;
			map[original.transform] = t;
			foreach (var c in original.components)
			{
				if (c is Transform || c.destroyed) continue;
				var componentCopy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(componentCopy);
				map[c] = componentCopy;
				if (componentCopy is MonoBehaviour mb)
				{
					mb.enabled = ((Behaviour)c).enabled;
					Engine.behaviours.Add(mb);
				}
			}
			foreach (var child in original.transform.children)
			{
				var childCopy = CopyObjects(child.gameObject, map);
				childCopy.transform.SetParent(t, false);
			}
			if (!original.activeSelf) copy.SetActive(false);
			return copy;
		}

		/// <summary>Fills the null serialized fields of a new game component, as deserializing it would.</summary>
		public static void InitSerializedFields(object target, int depth = 0)
		{
			// Unity's serializer stops nesting at a depth of 10, but here filling stops past 7
			// levels.
			if (target.GetType().Assembly == typeof(Cloner).Assembly || depth > 7) return;
			foreach (var f in Fields(target.GetType(), false))
			{
				if (f.GetValue(target) != null) continue;
				Type type = f.FieldType;
				if (type == typeof(string)) f.SetValue(target, "");
				else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(type));
				else if (type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
				{
					var value = Activator.CreateInstance(type);
					InitSerializedFields(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		static IEnumerable<FieldInfo> Fields(Type type, bool all)
		{
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsNotSerialized) continue;
					if (!all && ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsInitOnly)) continue;
					if (!all && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (f.DeclaringType.Assembly == typeof(Cloner).Assembly && f.DeclaringType != type && !all) continue;
					yield return f;
				}
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool all, int depth)
		{
			foreach (var f in Fields(from.GetType(), all))
			{
				if (all && (f.Name == "go" || f.Name == "destroyed" || f.Name == "awoken" || f.Name == "started" || f.Name == "update")) continue;
				var value = CopyValue(f.GetValue(from), map, all, depth);
				if (value != Skip) f.SetValue(to, value);
			}
		}

		static readonly object Skip = new object();

		static object CopyValue(object value, Dictionary<Object, Object> map, bool all, int depth)
		{
			if (value == null) return null;
			if (value is Object obj) return map.TryGetValue(obj, out var mapped) ? mapped : obj;
			var type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
			// Nested values past 7 levels are dropped here, where Unity's serializer allows 10.
			if (depth > 7) return Skip;
			// Unity does not serialize nested lists or arrays of arrays, but here they are copied
			// element by element at any nesting.
			if (value is Array array)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					var item = CopyValue(array.GetValue(i), map, all, depth + 1);
					if (item != Skip) copy.SetValue(item, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value)
				{
					var itemCopy = CopyValue(item, map, all, depth + 1);
					copy.Add(itemCopy == Skip ? null : itemCopy);
				}
				return copy;
			}
			if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var copy = Activator.CreateInstance(type);
				CopyFields(value, copy, map, false, depth + 1);
				return copy;
			}
			return all ? value : Skip;
		}
	}
}
