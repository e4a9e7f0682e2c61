// Stand-in for the Unity engine: loaded scenes and scene loading. A scene's root objects come from what the start
// registered for its name (EngineLoop.RegisterScene). Internal to the stand-in.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal sealed class SceneData
	{
		internal string name;
		internal bool loaded = true;
		internal bool asset;
		internal SceneData(string name) { this.name = name; }
	}

	internal static class Scenes
	{
		sealed class Pending
		{
			internal string name;
			internal LoadSceneMode mode;
			internal AsyncOperation op;
			internal int framesLeft;
		}

		internal static readonly Dictionary<string, Action> registered = new Dictionary<string, Action>();
		internal static readonly List<SceneData> loaded = new List<SceneData>();
		internal static SceneData active;
		internal static SceneData dontDestroy = new SceneData("DontDestroyOnLoad");
		// Prefab assets live here: not in any scene, so no Awake or Update.
		internal static readonly SceneData assets = new SceneData("") { loaded = false, asset = true };
		internal static SceneData building;
		internal static int assetDepth;
		static readonly List<Pending> pending = new List<Pending>();

		internal static SceneData NewRootScene()
		{
			if (assetDepth > 0) return assets;
			if (building != null) return building;
			if (active == null)
			{
				active = new SceneData("");
				loaded.Add(active);
			}
			return active;
		}

		internal static void SetSceneOfTree(GameObject go, SceneData scene)
		{
			go.scene = scene;
			foreach (Transform child in go.transform_.children) SetSceneOfTree(child.go, scene);
		}

		internal static void MoveToDontDestroy(GameObject root)
		{
			if (root.scene == null || root.scene.asset) return;
			SetSceneOfTree(root, dontDestroy);
		}

		internal static AsyncOperation Request(string name, LoadSceneMode mode, bool async)
		{
			if (!registered.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			// An asynchronous load here always takes three end-of-frame passes. Progress reads
			// 0.3, then 0.6, and the third pass loads the scene and sets progress to 1 and done to
			// true. In Unity, the time depends on the load itself.
			Pending p = new Pending { name = name, mode = mode, op = new AsyncOperation(), framesLeft = async ? 3 : 0 };
			if (!async && !EngineLoop.inFrame)
			{
				LoadNow(name, mode);
				p.op.done = true;
				p.op.progress_ = 1f;
				return p.op;
			}
			pending.Add(p);
			return p.op;
		}

		// End of frame: synchronous loads happen now; asynchronous ones advance and load after a few frames.
		internal static void EndOfFrame()
		{
			foreach (Pending p in pending.ToArray())
			{
				if (p.framesLeft > 0)
				{
					p.framesLeft--;
					p.op.progress_ = Math.Min(0.9f, p.op.progress_ + 0.3f);
					if (p.framesLeft > 0) continue;
				}
				pending.Remove(p);
				LoadNow(p.name, p.mode);
				p.op.progress_ = 1f;
				p.op.done = true;
			}
		}

		internal static void LoadNow(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in Lifecycle.objects.ToArray())
					if (!go.destroyed && go.transform_.parent_ == null && go.scene != null && go.scene.loaded && !ReferenceEquals(go.scene, dontDestroy))
						Lifecycle.DestroyNow(go);
				foreach (SceneData s in loaded) s.loaded = false;
				loaded.Clear();
			}
			SceneData scene = new SceneData(name);
			loaded.Add(scene);
			if (mode == LoadSceneMode.Single || active == null || !active.loaded) active = scene;
			SceneData before = building;
			building = scene;
			Lifecycle.BeginDefer();
			try { registered[name](); }
			catch (Exception e) { Lifecycle.Report(e); }
			foreach (Component c in Lifecycle.Deferred.ToArray())
				if (ReferenceEquals(c.go.scene, scene) && !c.destroyed) Placeholders.Fill(c, new List<Type>());
			building = before;
			Lifecycle.EndDefer();
		}

		internal static void Reset()
		{
			foreach (SceneData s in loaded) s.loaded = false;
			loaded.Clear();
			pending.Clear();
			active = null;
			building = null;
			assetDepth = 0;
			dontDestroy = new SceneData("DontDestroyOnLoad");
		}
	}
}
