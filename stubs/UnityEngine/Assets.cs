// Stand-in for the Unity engine: TextAsset, AudioClip and AssetBundle (only what the game calls).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(string name, byte[] data)
		{
			name_ = name;
			this.data = data;
		}

		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
	}

	public sealed class AudioClip : Object
	{
		readonly float length_;

		internal AudioClip(string name, float length)
		{
			name_ = name;
			length_ = length;
		}

		public float length { get { return length_; } }
	}

	// Nothing ships asset bundles here; one that the code is handed holds no assets.
	public sealed class AssetBundle : Object
	{
		internal AssetBundle() { }

		public Object[] LoadAllAssets() { return new Object[0]; }

		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}
}
