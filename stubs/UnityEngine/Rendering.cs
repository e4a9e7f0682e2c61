// Stand-in for the Unity engine: Renderer, MeshRenderer, SkinnedMeshRenderer, Material, Texture and Texture2D.
// Nothing is drawn; they keep the state the code sets.
using System.Collections.Generic;

namespace UnityEngine
{
	// Blank: no pixels.
	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public sealed class Texture2D : Texture
	{
		internal Texture2D(string name) { name_ = name; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		internal Material(string name) { name_ = name; }

		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 2000;

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material material_;

		// Its own copy of the shared material, as Unity hands out.
		public Material material
		{
			get { return material_ ?? (material_ = new Material(name + " (Instance)")); }
			set { material_ = value; }
		}

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }
}
