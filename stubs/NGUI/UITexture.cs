// Stand-in for NGUI: UITexture. Nothing is drawn; the widget keeps its texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; MarkAsChanged(); } }
}
