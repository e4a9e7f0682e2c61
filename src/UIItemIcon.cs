/*
 * The icon of an equipment item (DataItem), or an empty icon.
 */
using UnityEngine;

public class UIItemIcon : MonoBehaviour
{
	public UISprite spIcon;

	public void SetData(DataItem item)
	{
		spIcon.spriteName = item.mRow.m_ItemIcon;
	}

	public void SetEmpty()
	{
		spIcon.spriteName = string.Empty;
	}
}
