// Stand-in for NGUI: UIBasicSprite, the base of sprites and textures (only what the game calls). Nothing is drawn.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }
	public enum AdvancedType { Invisible, Sliced }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected Flip mFlip = Flip.Nothing;

	public AdvancedType centerType = AdvancedType.Sliced;

	public Type type { get { return mType; } }

	public virtual float pixelSize { get { return 1f; } }

	public virtual bool premultipliedAlpha { get { return false; } }

	// Nothing is drawn, so no geometry is made.
	protected void Fill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Rect outer, Rect inner) { }
}
