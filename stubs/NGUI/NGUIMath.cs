// Stand-in for NGUI: NGUIMath (only what the game calls).
using UnityEngine;

public static class NGUIMath
{
	// A rectangle in texture pixels (top-down) as texture coordinates (0 to 1, bottom-up).
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.x / width, 1f - (rect.y + rect.height) / height, rect.width / width, rect.height / height);
	}
}
