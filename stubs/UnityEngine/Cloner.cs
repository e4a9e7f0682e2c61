// Stand-in for the Unity engine: Instantiate. Clones a GameObject with its children and components, copying their
// serialized fields (and the engine stand-ins' own state) and re-pointing references into the clone. Internal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// The game clones only its prefabs, which are GameObjects.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = (GameObject)original;
			Lifecycle.BeginDefer();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, map, Scenes.NewRootScene());
			foreach (KeyValuePair<object, object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
			root.name_ = src.name_ + "(Clone)";
			if (position.HasValue)
			{
				root.transform_.position = position.Value;
				root.transform_.rotation = rotation.Value;
			}
			Lifecycle.EndDefer();
			return root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, SceneData scene)
		{
			GameObject g = new GameObject(src.name_, scene);
			g.activeSelf_ = src.activeSelf_;
			g.placeholder = src.placeholder;
			map[src] = g;
			map[src.transform_] = g.transform_;
			g.transform_.localPosition_ = src.transform_.localPosition_;
			g.transform_.localRotation_ = src.transform_.localRotation_;
			g.transform_.localScale_ = src.transform_.localScale_;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				Lifecycle.Attach(g, n);
				map[c] = n;
			}
			foreach (Transform child in src.transform_.children)
			{
				GameObject cg = CloneTree(child.go, map, scene);
				cg.transform_.parent_ = g.transform_;
				g.transform_.children.Add(cg.transform_);
			}
			return g;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			dst.filled = src.filled;
			if (src is Behaviour) ((Behaviour)dst).enabled_ = ((Behaviour)src).enabled_;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyDeclared(t, src, dst, map, 0);
		}

		// The game's serialized fields; every field of the stand-ins' own types (they keep their state in plain fields).
		static void CopyDeclared(Type t, object src, object dst, Dictionary<object, object> map, int depth)
		{
			bool stub = t.Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in t.GetFields(DeclaredInstance))
			{
				if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (!stub && !Placeholders.IsSerialized(f)) continue;
				object value;
				if (Copy(f.GetValue(src), map, depth, out value)) f.SetValue(dst, value);
			}
		}

		// false: a value that Unity would not copy (the clone keeps what its constructor gave it).
		static bool Copy(object v, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			object mapped;
			if (v is Object)
			{
				if (map.TryGetValue(v, out mapped)) result = mapped;
				return true;
			}
			if (v is Delegate) return false;
			Type vt = v.GetType();
			if (vt.IsArray)
			{
				Array a = (Array)v;
				Array na = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (Copy(a.GetValue(i), map, depth, out e)) na.SetValue(e, i);
				}
				result = na;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(vt);
				foreach (object x in (IList)v)
				{
					object e;
					list.Add(Copy(x, map, depth, out e) ? e : null);
				}
				result = list;
				return true;
			}
			if (depth < 7 && vt.IsDefined(typeof(SerializableAttribute), false) && vt.Assembly != typeof(object).Assembly
				&& !vt.FullName.StartsWith("System."))
			{
				// A new instance, as Unity makes it: fields it does not serialize keep their initial values.
				object n = Activator.CreateInstance(vt, true);
				for (Type t = vt; t != null && t != typeof(object); t = t.BaseType) CopyDeclared(t, v, n, map, depth + 1);
				result = n;
				return true;
			}
			return false;
		}
	}
}
