// Stand-in for NGUI: UISprite. Nothing is drawn; the sprite keeps its sprite name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; MarkAsChanged(); } }
}
