// Stand-in for the Unity engine: the object registry and the lifecycle calls (Awake, OnEnable, OnDisable, OnDestroy),
// Destroy, SendMessage and the catching of exceptions thrown by game callbacks. Internal to the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<Component> deferred = new List<Component>();
		static int deferDepth;
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static bool InWorld(GameObject go) { return !go.destroyed && go.scene != null && go.scene.loaded && !go.scene.asset; }

		internal static bool IsAlive(Component c) { return !c.destroyed && InWorld(c.go) && c.go.activeInHierarchy; }

		// ---- creation ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add " + type);
				return null;
			}
			if (type == typeof(Transform)) return go.transform;
			// Only the first required type, m_Type0, is added in this stub, whereas Unity's
			// RequireComponent also adds the types in m_Type1 and m_Type2.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && !req.m_Type0.IsAbstract && FindOn(go, req.m_Type0) == null)
					AddComponent(go, req.m_Type0);
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
			Attach(go, c);
			if (!c.deferred && c is MonoBehaviour && InWorld(go) && go.activeInHierarchy) Activate((MonoBehaviour)c);
			return c;
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			components.Add(c);
			if (deferDepth > 0)
			{
				c.deferred = true;
				deferred.Add(c);
			}
		}

		internal static Component FindOn(GameObject go, Type type)
		{
			foreach (Component c in go.components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		// While deferred, components that are added wait for EndDefer to get Awake/OnEnable.
		internal static void BeginDefer() { deferDepth++; }

		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			Component[] list = deferred.ToArray();
			deferred.Clear();
			foreach (Component c in list) c.deferred = false;
			foreach (Component c in list)
				if (c is MonoBehaviour && IsAlive(c)) Activate((MonoBehaviour)c);
		}

		internal static List<Component> Deferred { get { return deferred; } }

		// ---- activation ----

		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.deferred) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (!IsAlive(mb)) return;
			}
			if (mb.enabled_ && !mb.live)
			{
				mb.live = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void Deactivate(MonoBehaviour mb)
		{
			if (mb.live)
			{
				mb.live = false;
				Call(mb, "OnDisable");
			}
			Coroutines.Stop(mb, null);
		}

		// Brings every component under go to life, or out of it, as the hierarchy's active state and scene say.
		internal static void Refresh(GameObject go)
		{
			bool alive = InWorld(go) && go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (alive) Activate(mb);
				else if (mb.live || mb.awoken) Deactivate(mb);
			}
			foreach (Transform child in go.transform_.children.ToArray())
				if (!child.go.destroyed) Refresh(child.go);
		}

		internal static void RefreshEnabled(MonoBehaviour mb)
		{
			if (mb.enabled_)
			{
				if (IsAlive(mb)) Activate(mb);
			}
			else if (mb.live)
			{
				mb.live = false;
				Call(mb, "OnDisable");
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.scaledTime + t));
		}

		internal static void ProcessDestroys()
		{
			if (destroyQueue.Count == 0) return;
			KeyValuePair<Object, double>[] due = destroyQueue.FindAll(p => p.Value <= Time.scaledTime + 1e-6).ToArray();
			destroyQueue.RemoveAll(p => p.Value <= Time.scaledTime + 1e-6);
			foreach (KeyValuePair<Object, double> p in due)
				if (!p.Key.destroyed) DestroyNow(p.Key);
		}

		// The game destroys GameObjects and components, nothing else.
		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject) DestroyGameObject((GameObject)obj);
			else DestroyComponent((Component)obj);
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.destroyed) return;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour) Deactivate((MonoBehaviour)c);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) Call((MonoBehaviour)c, "OnDestroy");
			Transform parent = go.transform_.parent_;
			if (parent != null) RemoveRef(parent.children, go.transform_);
			go.transform_.parent_ = null;
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Deactivate(mb);
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			RemoveRef(c.go.components, c);
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform_.children) CollectTree(child.go, tree);
		}

		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		// Ends the run as Unity ends the application (OnDisable, then OnDestroy, on every live behaviour, so the game's
		// static events keep no handler of it), then forgets every object (EngineLoop.Start).
		internal static void ResetWorld()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Deactivate((MonoBehaviour)c);
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) Call((MonoBehaviour)c, "OnDestroy");
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			deferred.Clear();
			deferDepth = 0;
			destroyQueue.Clear();
		}

		internal static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		// ---- queries ----

		// The game looks up components only.
		internal static IEnumerable<Object> FindActive(Type type)
		{
			foreach (Component c in components.ToArray())
				if (type.IsInstanceOfType(c) && IsAlive(c)) yield return c;
		}

		// ---- calls ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethod(name, DeclaredInstance, null, Type.EmptyTypes, null);
				if (m != null) break;
			}
			byName[name] = m;
			return m;
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			return m == null ? null : Invoke(m, mb, null);
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (Exception e) { Report(e); }
			return null;
		}

		// Start, which may be a coroutine.
		internal static void CallStart(MonoBehaviour mb)
		{
			IEnumerator routine = Call(mb, "Start") as IEnumerator;
			if (routine != null && !mb.destroyed) Coroutines.Start(mb, routine);
		}

		// Prints an exception from a game callback as Unity's console does and keeps it in EngineLoop.exceptions.
		internal static void Report(Exception e)
		{
			Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
			EngineLoop.exceptions.Add(e);
		}

		internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					MethodInfo m = FindReceiver(c.GetType(), methodName, value);
					if (m == null) continue;
					received = true;
					Invoke(m, c, m.GetParameters().Length == 0 ? null : new object[] { value });
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static MethodInfo FindReceiver(Type type, string name, object value)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo none = null, one = null;
				foreach (MethodInfo m in t.GetMethods(DeclaredInstance))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) none = m;
					else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
				}
				if (value != null && one != null) return one;
				if (none != null) return none;
				if (one != null) return one;
			}
			return null;
		}
	}
}
