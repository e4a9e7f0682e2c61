// Stand-in for the Unity engine: Input. The start presses keys and moves the finger with the stand-in-only setters.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		struct Finger { public Vector3 position; public bool down; }

		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keyDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keyUp = new HashSet<KeyCode>();
		static readonly Queue<Finger> fingerQueue = new Queue<Finger>();
		static Vector3 fingerPos;
		static bool fingerDown;

		/// <summary>Stand-in only: the key is down (GetKeyDown, GetKey) on the next frame and up (GetKeyUp) on the frame after.</summary>
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		/// <summary>Stand-in only: the finger (mouse button 0) at a screen position, down or up, from the next frame on.
		/// Each call takes effect on a frame of its own.</summary>
		public static void SetFinger(Vector3 screenPosition, bool down)
		{
			fingerQueue.Enqueue(new Finger { position = screenPosition, down = down });
		}

		public static bool GetKey(KeyCode key) { return keyDown.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keyDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keyUp.Contains(key); }

		public static Vector3 mousePosition { get { return fingerPos; } }
		public static bool GetMouseButton(int button) { return button == 0 && fingerDown; }

		// Called by EngineLoop at the start of each frame.
		internal static void NextFrame()
		{
			keyUp.Clear();
			keyUp.UnionWith(keyDown);
			keyDown.Clear();
			keyDown.UnionWith(pressed);
			keyUp.ExceptWith(keyDown);
			pressed.Clear();

			if (fingerQueue.Count > 0)
			{
				Finger f = fingerQueue.Dequeue();
				fingerPos = f.position;
				fingerDown = f.down;
			}
		}

		internal static void Reset()
		{
			pressed.Clear();
			keyDown.Clear();
			keyUp.Clear();
			fingerQueue.Clear();
			fingerPos = Vector3.zero;
			fingerDown = false;
		}
	}
}
