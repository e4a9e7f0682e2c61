// Stand-in for NGUI: UIPanel. Nothing is drawn; the panel keeps its alpha, clip region and clip offset.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	// Centre x, centre y, width, height.
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] int mStartingRenderQueue = 3000;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public Vector4 baseClipRegion { get { return mClipRange; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	public int startingRenderQueue { get { return mStartingRenderQueue; } }
}
