/*
 * The heroes' face sprites. A face sprite is named after the hero's face (Data_Cha.m_Face) and the
 * expression, e.g. "arthur_happy". ShowFace puts the face on the battle HUD's face sprite (a UISprite
 * named spFace) when one is shown.
 */
using UnityEngine;

public static class UIFace
{
	public enum eFACE
	{
		NORMAL,
		HAPPY,
		ANGRY,
		PAIN,
		DEATH,
	}

	static UISprite mSprite;

	public static string To(this string face, eFACE f = eFACE.NORMAL)
	{
		return face + "_" + f.ToString().ToLowerInvariant();
	}

	public static void ShowFace(eFACE f, BaseUnit unit)
	{
		ShowFace(f, unit.faceUIName);
	}

	public static void ShowFace(eFACE f, string face)
	{
		if (null == mSprite)
		{
			foreach (UISprite sp in Object.FindObjectsOfType<UISprite>())
			{
				if (sp.name == "spFace")
					mSprite = sp;
			}
		}

		if (null != mSprite)
			mSprite.spriteName = face.To(f);
	}
}
