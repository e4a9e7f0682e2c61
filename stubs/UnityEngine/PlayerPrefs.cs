// Stand-in for the Unity engine: PlayerPrefs, kept in memory and written to PlayerPrefs.json under
// Application.persistentDataPath at the end of a frame in which something changed, and on Save().
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store = new Store();
		static bool changed;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return store.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { float v; return store.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return store.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; }
		public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; }
		public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; }

		static void Remove(string key)
		{
			store.ints.Remove(key);
			store.floats.Remove(key);
			store.strings.Remove(key);
			changed = true;
		}

		public static void DeleteAll()
		{
			store = new Store();
			changed = true;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
			changed = false;
		}

		internal static void FlushIfChanged()
		{
			if (changed) Save();
		}

		internal static void Load()
		{
			store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
			changed = false;
		}
	}
}
