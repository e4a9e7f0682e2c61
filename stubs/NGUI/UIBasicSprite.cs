// Stand-in for NGUI: UIBasicSprite, the base of sprites and textures (only what the game calls). Nothing is drawn.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }
	public enum AdvancedType { Invisible, Sliced, Tiled }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[SerializeField] protected float mFillAmount = 1f;

	public AdvancedType centerType = AdvancedType.Sliced;

	public virtual Type type { get { return mType; } set { mType = value; MarkAsChanged(); } }

	public Flip flip { get { return mFlip; } set { mFlip = value; MarkAsChanged(); } }

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); MarkAsChanged(); } }

	public virtual float pixelSize { get { return 1f; } }

	public virtual bool premultipliedAlpha { get { return false; } }

	// Nothing is drawn, so no geometry is made.
	protected void Fill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Rect outer, Rect inner) { }
}
