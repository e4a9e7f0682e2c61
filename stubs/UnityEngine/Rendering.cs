// Stand-in for the Unity engine: Renderer, MeshRenderer, SkinnedMeshRenderer, Material, Texture and Texture2D.
// Nothing is drawn; they keep the state the code sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int width_;
		internal int height_;

		public virtual int width { get { return width_; } set { width_ = value; } }
		public virtual int height { get { return height_; } set { height_ = value; } }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			width_ = width;
			height_ = height;
		}

		internal Texture2D(string name) { name_ = name; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Material source)
		{
			name_ = source.name_;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors);
		}

		internal Material(string name) { name_ = name; }

		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}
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

		public Material sharedMaterial { get { return material; } set { material_ = value; } }

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }
}
