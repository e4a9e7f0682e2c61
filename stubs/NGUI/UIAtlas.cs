// Stand-in for NGUI: UIAtlas, a list of sprites in one texture (only what the game calls).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] float mPixelSize = 1f;

	public Material spriteMaterial { get { return material; } }

	public List<UISpriteData> spriteList { get { return mSprites; } }

	public float pixelSize { get { return mPixelSize; } }

	public bool premultipliedAlpha { get { return false; } }

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData sp in mSprites)
			if (sp.name == name) return sp;
		return null;
	}
}
