// Stand-in for the Unity engine: blank placeholders for the missing prefabs and the empty serialized fields of scene
// and prefab components. Internal to the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		internal static readonly Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>>();
		static readonly Dictionary<string, Type> typeByName = new Dictionary<string, Type>();

		const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// Unity's rule: public or [SerializeField], not static, readonly or [NonSerialized].
		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		// Each empty serialized field of the game's (a Component, GameObject, or array or List of them) gets a blank child
		// named after the field, carrying that type; its components are filled in turn, except for a type that is already
		// being filled further up. A field of a [Serializable] class of the game's is never null, as Unity creates it; its
		// own fields are filled the same way under a blank child named after the field.
		internal static void Fill(Component c, List<Type> ancestors)
		{
			if (c.filled || c is Transform) return;
			c.filled = true;
			ancestors.Add(c.GetType());
			FillFields(c, c.transform, ancestors);
			ancestors.RemoveAt(ancestors.Count - 1);
		}

		static void FillFields(object target, Transform parent, List<Type> ancestors)
		{
			for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(DeclaredInstance))
				{
					if (!IsSerialized(f)) continue;
					Type ft = f.FieldType, elem = ft;
					int kind = 0;
					if (ft.IsArray) { elem = ft.GetElementType(); kind = 1; }
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { elem = ft.GetGenericArguments()[0]; kind = 2; }
					object cur = f.GetValue(target);
					if (IsGameSerializable(elem))
					{
						if (ancestors.Contains(elem)) continue;
						ancestors.Add(elem);
						if (kind == 0 && cur == null) f.SetValue(target, cur = Activator.CreateInstance(elem, true));
						else if (cur == null) f.SetValue(target, cur = kind == 1 ? Array.CreateInstance(elem, 0) : Activator.CreateInstance(ft));
						IList items = kind == 0 ? new[] { cur } : (IList)cur;
						for (int i = 0; i < items.Count; i++)
						{
							Transform holder = parent.Find(f.Name);
							if (holder == null) holder = Blank(f.Name, parent).transform;
							if (kind != 0) holder = Blank(i.ToString(), holder).transform;
							FillFields(items[i], holder, ancestors);
						}
						ancestors.RemoveAt(ancestors.Count - 1);
						continue;
					}
					if (elem != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(elem) || elem.IsAbstract)) continue;
					bool empty = kind == 0 ? Object.IsNull(cur as Object) : kind == 1 ? cur == null || ((Array)cur).Length == 0 : cur == null || ((IList)cur).Count == 0;
					if (!empty || ancestors.Exists(a => elem.IsAssignableFrom(a))) continue;

					GameObject child = Blank(f.Name, parent);
					Object value = elem == typeof(GameObject) ? child : (Object)Lifecycle.AddComponent(child, elem);
					if (Object.IsNull(value)) continue;
					foreach (Component cc in child.components.ToArray()) Fill(cc, ancestors);
					if (kind == 0) f.SetValue(target, value);
					else if (kind == 1)
					{
						Array a = Array.CreateInstance(elem, 1);
						a.SetValue(value, 0);
						f.SetValue(target, a);
					}
					else
					{
						IList list = (IList)(cur ?? Activator.CreateInstance(ft));
						list.Add(value);
						f.SetValue(target, list);
					}
				}
			}
		}

		static bool IsGameSerializable(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(Object).Assembly && t.Assembly != typeof(string).Assembly;
		}

		static GameObject Blank(string name, Transform parent)
		{
			GameObject child = new GameObject(name);
			child.placeholder = true;
			child.transform.SetParent(parent, false);
			return child;
		}

		// A placeholder takes the component it is asked for, except that one which already carries a game component does
		// not take another, unrelated game component: that is the code probing what an object is (a unit asked whether
		// it is a VoxelMesh), not asking a prefab for its contents.
		internal static bool Takes(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return false;
			if (type.Assembly == typeof(Object).Assembly) return true;
			foreach (Component c in go.components)
				if (!c.destroyed && c.GetType().Assembly != typeof(Object).Assembly) return false;
			return true;
		}

		// GetComponent on a placeholder: the component is added, and its fields filled, before its Awake.
		internal static Component AddAsked(GameObject go, Type type)
		{
			Lifecycle.BeginDefer();
			Component c = Lifecycle.AddComponent(go, type);
			foreach (Component cc in go.components.ToArray()) Fill(cc, new List<Type>());
			Lifecycle.EndDefer();
			return c;
		}

		// Resources.Load of Prefabs/...: a blank asset named by the path's last part, carrying the game's component of
		// that name where there is one, with the contents that the start registered for it.
		internal static GameObject CreatePrefab(string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Scenes.assetDepth++;
			Lifecycle.BeginDefer();
			GameObject go = new GameObject(name);
			go.placeholder = true;
			Type t = ComponentType(name);
			if (t != null) Lifecycle.AddComponent(go, t);
			Action<GameObject> build;
			if (prefabBuilders.TryGetValue(name, out build))
			{
				try { build(go); }
				catch (Exception e) { Lifecycle.Report(e); }
			}
			foreach (Component c in go.GetComponentsInChildren<Component>(true)) Fill(c, new List<Type>());
			Lifecycle.EndDefer();
			Scenes.assetDepth--;
			return go;
		}

		// The game's Component type with this name (searched in every loaded assembly that uses the stand-ins).
		internal static Type ComponentType(string name)
		{
			Type found;
			if (typeByName.TryGetValue(name, out found)) return found;
			Assembly stubs = typeof(Object).Assembly;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a != stubs && !Array.Exists(a.GetReferencedAssemblies(), n => n.Name == stubs.GetName().Name)) continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || t.Name != name || t.IsAbstract || t.IsGenericTypeDefinition || !typeof(Component).IsAssignableFrom(t)) continue;
					if (found == null || found.Assembly == stubs) found = t;
				}
			}
			if (found != null) typeByName[name] = found;
			return found;
		}
	}
}
