// Stand-in for the Unity engine: GameObject and SendMessageOptions (only what the game calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly Transform transform_;
		internal bool activeSelf_ = true;
		internal SceneData scene;
		// A blank stand-in for a missing prefab or art: GetComponent adds what it is asked for (Placeholders.Takes).
		internal bool placeholder;

		public GameObject(string name) : this(name, Scenes.NewRootScene()) { }

		internal GameObject(string name, SceneData scene)
		{
			name_ = name;
			this.scene = scene;
			transform_ = new Transform();
			transform_.go = this;
			this.components.Add(transform_);
			Lifecycle.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return transform_; } }
		public bool activeSelf { get { return activeSelf_; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform_; t != null; t = t.parent_)
					if (!t.go.activeSelf_) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			activeSelf_ = value;
			Lifecycle.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType) { return Lifecycle.AddComponent(this, componentType); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			// Unity's GetComponent gives null when no component of the type is present, but on a
			// placeholder this stub may add the asked type and return the new component instead.
			if (placeholder && Placeholders.Takes(this, type)) return Placeholders.AddAsked(this, type);
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T) list.Add((T)(object)c);
			foreach (Transform child in go.transform_.children.ToArray())
				Collect(child.go, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform_; t != null; t = t.parent_)
			{
				if (!t.go.activeInHierarchy) continue;
				foreach (Component c in t.go.components)
					if (!c.destroyed && c is T) return (T)(object)c;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Lifecycle.SendMessage(this, methodName, value, options);
		}
	}
}
