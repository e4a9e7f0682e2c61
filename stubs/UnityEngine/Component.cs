// Stand-in for the Unity engine: Component and Behaviour (only what the game calls).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		// Placeholders have been put in its empty serialized fields (or it is a clone of a component that had).
		internal bool filled;
		// Added while Awake is held back (scene build, Instantiate, a prefab placeholder); EndDefer brings it to life.
		internal bool deferred;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform_; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

		// Per-frame work of the engine's own components (navigation, animation, sound).
		internal virtual void EngineTick() { }
	}

	public class Behaviour : Component
	{
		internal bool enabled_ = true;

		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (enabled_ == value) return;
				enabled_ = value;
				if (this is MonoBehaviour) Lifecycle.RefreshEnabled((MonoBehaviour)this);
			}
		}

	}
}
