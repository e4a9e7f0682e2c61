// Stand-in for the Unity engine: Resources. Text assets are read from the Resources folder beside the program; the art is
// missing, so a sound or texture is a blank object with its name, and a prefab is a blank placeholder object that carries
// the game's component named by the path's last part.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".csv", ".txt", ".json", ".bytes" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!cache.TryGetValue(path, out asset) || Object.IsNull(asset))
			{
				asset = Find(path);
				if (asset == null) return null;
				cache[path] = asset;
			}
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		static Object Find(string path)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			string name = path.Substring(path.LastIndexOf('/') + 1);
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file)) return new TextAsset(name, File.ReadAllBytes(file));
			}
			string first = path.Split('/')[0];
			if (first == "Sound") return new AudioClip(name, 1f);
			if (first == "Texture") return new Texture2D(name);
			if (first == "Prefabs") return Placeholders.CreatePrefab(path);
			return null;
		}

		internal static void ClearCache() { cache.Clear(); }
	}
}
