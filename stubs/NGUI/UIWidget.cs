// Stand-in for NGUI: UIWidget. Nothing is drawn; the widget keeps its colour, alpha and size.
using UnityEngine;

public class UIWidget : UIRect
{
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

	public OnPostFillCallback onPostFill;

	[SerializeField] Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	// The part of the widget that is drawn: left, bottom, right, top, from 0 to 1.
	protected Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);
	protected bool mChanged = true;

	public Color color { get { return mColor; } set { mColor = value; MarkAsChanged(); } }

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; MarkAsChanged(); }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(value, minWidth); MarkAsChanged(); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(value, minHeight); MarkAsChanged(); }
	}

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	// Where the pivot lies in the widget: (0,0) bottom left, (1,1) top right. Every widget here keeps NGUI's default
	// pivot, the centre.
	public Vector2 pivotOffset { get { return new Vector2(0.5f, 0.5f); } }

	public virtual Vector4 border { get { return Vector4.zero; } }

	public virtual Material material { get { return null; } }

	public virtual Texture mainTexture
	{
		get { Material mat = material; return mat != null ? mat.mainTexture : null; }
		set { throw new System.NotImplementedException(GetType() + " has no mainTexture setter"); }
	}

	// Left, bottom, right, top of the drawn rectangle around the pivot.
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 pv = pivotOffset;
			float x0 = -pv.x * mWidth;
			float y0 = -pv.y * mHeight;
			return new Vector4(Mathf.Lerp(x0, x0 + mWidth, mDrawRegion.x), Mathf.Lerp(y0, y0 + mHeight, mDrawRegion.y),
				Mathf.Lerp(x0, x0 + mWidth, mDrawRegion.z), Mathf.Lerp(y0, y0 + mHeight, mDrawRegion.w));
		}
	}

	public void MarkAsChanged() { mChanged = true; }

	// Nothing is drawn, so no panel holds the widget's geometry.
	public void RemoveFromPanel() { mChanged = true; }

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
	}

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}
