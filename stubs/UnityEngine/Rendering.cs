// Stand-in for the Unity engine: Renderer, MeshRenderer, SkinnedMeshRenderer, Material, Texture and Texture2D.
// Nothing is drawn.
namespace UnityEngine
{
	// Blank: no pixels.
	public class Texture : Object
	{
		public int width { get { return 0; } }
		public int height { get { return 0; } }
	}

	public sealed class Texture2D : Texture
	{
		internal Texture2D(string name) { name_ = name; }
	}

	public class Material : Object
	{
		internal Material(string name) { name_ = name; }

		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; }

		// Nothing is drawn and nothing reads a colour back, so none is kept.
		public void SetColor(string propertyName, Color color) { }
	}

	public class Renderer : Component
	{
		Material material_;

		// Its own copy of the shared material, as Unity hands out.
		public Material material { get { return material_ ?? (material_ = new Material(name + " (Instance)")); } }

		public bool isVisible { get { return gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }
}
