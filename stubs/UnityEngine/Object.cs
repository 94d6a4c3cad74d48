// Stand-in for UnityEngine.Object (engine): a destroyed object compares equal to null; Destroy
// takes effect at the end of the frame; Instantiate copies a GameObject with its children.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other == null) return !this;
			return ReferenceEquals(this, other) || (other is Object o && o == this);
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.persistent = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return Cloner.Clone(go, null);
			// With two components of the same type, this returns the first copy of that type,
			// while Unity returns the copy of the one passed.
			if (original is Component c) return Cloner.Clone(c.gameObject, null).GetComponent(c.GetType());
			// Unity also clones other objects such as materials, but here anything other than a
			// game object or component throws.
			throw new ArgumentException("Cannot instantiate " + original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Instantiate(original);
			GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
			go.transform.position = position;
			go.transform.rotation = rotation;
			return copy;
		}
	}
}
