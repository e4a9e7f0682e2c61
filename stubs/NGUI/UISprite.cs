// Stand-in for NGUI: UISprite. Nothing is drawn; the sprite keeps its atlas and sprite name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; MarkAsChanged(); } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; MarkAsChanged(); } }
}
