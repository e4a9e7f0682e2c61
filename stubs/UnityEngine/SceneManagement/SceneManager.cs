// Stand-in for the Unity engine: SceneManager, Scene and LoadSceneMode (only what the game calls).
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1,
	}

	public struct Scene
	{
		internal SceneData data;

		public string name { get { return data == null ? null : data.name; } }
	}

	public class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { data = Scenes.active }; }

		// Loaded at the end of the frame (at once when called outside a frame).
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { Scenes.Request(sceneName, mode, false); }

		// progress rises over a few frames, then the scene loads and isDone is true.
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Scenes.Request(sceneName, mode, true); }
	}
}
