// Stand-in for the Unity engine: Object (only what the game calls). A destroyed Object compares equal to null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal static int nextId;
		internal int instanceId = ++nextId;
		internal string name_ = "";
		internal bool destroyed;

		public virtual string name { get { return name_; } set { name_ = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		// Done at the end of the frame (or t seconds of game time later).
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Lifecycle.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Lifecycle.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) Scenes.MoveToDontDestroy(go.transform.root.gameObject);
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			// Lifecycle.FindActive goes through components only, so a type that is not a
			// Component, such as GameObject, gives null here, where Unity would find an active
			// GameObject.
			foreach (Object o in Lifecycle.FindActive(type)) return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Lifecycle.FindActive(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

	}
}
