// Stand-in-only class (not part of Unity's API): it does the engine's player loop for the start (play/) and the tests.
// It loads the first scene, runs frames of a fixed time step and holds what the start registered.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Each frame advances this much unscaled time; Time.deltaTime = FrameTime * Time.timeScale.
		public const float FrameTime = 1f / 30f;

		// True once Application.Quit() was called.
		public static bool quit;

		// Every exception thrown by a game callback, caught and printed to standard error; the loop goes on.
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static bool inFrame;
		static readonly List<Action> posts = new List<Action>();

		// build creates the scene's root objects (new GameObject, AddComponent) and sets the values the code reads.
		public static void RegisterScene(string name, Action build) { Scenes.registered[name] = build; }

		// Contents of the prefab placeholder named name (the last part of its path), run on it when it is created.
		public static void RegisterPrefab(string name, Action<GameObject> build) { Placeholders.prefabBuilders[name] = build; }

		// Resets the whole world (objects, scenes, time, input, frame count, saved values reloaded, the SDK stand-ins' sign-in
		// and push session), seeds Random from the clock as the engine draws anew each launch, and loads firstScene.
		public static void Start(string firstScene)
		{
			Lifecycle.ResetWorld();
			Coroutines.Reset();
			Scenes.Reset();
			Resources.ClearCache();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Random.InitState((int)DateTime.UtcNow.Ticks);
			posts.Clear();
			exceptions.Clear();
			quit = false;
			inFrame = false;
			PlayerPrefs.Load();
			GooglePlayGames.PlayGamesPlatform.Reset();
			OneSignalPush.OneSignal.Reset();
			Scenes.Request(firstScene, LoadSceneMode.Single, false);
		}

		// Runs a at the start of the next frame.
		public static void Post(Action a) { posts.Add(a); }

		// Frames for that much unscaled time; stops early once the game quits.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames && !quit; i++) Frame();
		}

		public static void Frame()
		{
			inFrame = true;
			Time.frameCount_++;
			Time.deltaTime_ = FrameTime * Time.timeScale_;
			Time.unscaledTime_ += FrameTime;
			Time.scaledTime += Time.deltaTime_;
			Input.NextFrame();

			Action[] now = posts.ToArray();
			posts.Clear();
			foreach (Action a in now)
			{
				try { a(); }
				catch (Exception e) { Lifecycle.Report(e); }
			}

			Physics.Step();
			Coroutines.RunFixed();

			List<Component> all = Lifecycle.components;
			for (int i = 0; i < all.Count; i++)
			{
				MonoBehaviour mb = all[i] as MonoBehaviour;
				if (mb != null && mb.live && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Lifecycle.CallStart(mb);
				}
			}
			CallAll("Update");
			Coroutines.RunMain();
			int count = all.Count;
			for (int i = 0; i < count; i++)
				if (Lifecycle.IsAlive(all[i])) all[i].EngineTick();
			CallAll("LateUpdate");

			Coroutines.inEndOfFrame = true;
			Lifecycle.ProcessDestroys();
			Coroutines.RunEndOfFrame();
			Lifecycle.ProcessDestroys();
			Coroutines.inEndOfFrame = false;
			Scenes.EndOfFrame();
			PlayerPrefs.FlushIfChanged();
			Lifecycle.Compact();
			Coroutines.Compact();
			inFrame = false;
		}

		static void CallAll(string method)
		{
			List<Component> all = Lifecycle.components;
			int count = all.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour mb = all[i] as MonoBehaviour;
				if (mb != null && mb.live && mb.started && !mb.destroyed) Lifecycle.Call(mb, method);
			}
		}

		// The active GameObject whose hierarchy path ends with path ("PanelTitle(Clone)/btnStart" or "btnStart").
		public static GameObject Find(string path)
		{
			foreach (GameObject root in Roots())
			{
				GameObject found = FindIn(root, path);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject FindIn(GameObject go, string path)
		{
			if (!go.activeSelf_) return null;
			string p = PathOf(go);
			if (p == path || p.EndsWith("/" + path)) return go;
			foreach (Transform child in go.transform_.children.ToArray())
			{
				GameObject found = FindIn(child.go, path);
				if (found != null) return found;
			}
			return null;
		}

		public static string PathOf(GameObject go)
		{
			StringBuilder sb = new StringBuilder(go.name);
			for (Transform t = go.transform_.parent_; t != null; t = t.parent_) sb.Insert(0, t.go.name + "/");
			return sb.ToString();
		}

		// Root objects of the loaded scenes and the DontDestroyOnLoad ones.
		public static IEnumerable<GameObject> Roots()
		{
			foreach (GameObject go in Lifecycle.objects.ToArray())
				if (go.transform_.parent_ == null && Lifecycle.InWorld(go)) yield return go;
		}
	}
}
