// Stand-in for the Unity engine: Application and RuntimePlatform (the device is an Android phone).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsEditor,
		IPhonePlayer,
		Android,
	}

	public sealed class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		// The environment variable GAME_SAVE_PATH if set, else a folder "save" beside the program.
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_SAVE_PATH");
				return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "save") : p;
			}
		}

		public static void Quit() { EngineLoop.quit = true; }

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		public static void CaptureScreenshot(string filename, int superSize) { Debug.Log("CaptureScreenshot " + filename); }
	}
}
