/*
 * The grid under a UIRecycleScrollView. Each pooled item is placed in the cell of the data index it
 * shows (UIRecycleScrollItem.Index): maxPerLine items a row (0 puts them all in one row), rows going
 * down. positionOffset is the row offset the scroll view has reached.
 */
using UnityEngine;

public class UIRecycleGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	public int positionOffset { get; protected set; }

	public void SetOffset(int offset)
	{
		positionOffset = offset;
		Reposition();
	}

	public void Reposition()
	{
		foreach (UIRecycleScrollItem item in GetComponentsInChildren<UIRecycleScrollItem>())
		{
			int x = (maxPerLine > 0) ? item.Index % maxPerLine : item.Index;
			int y = (maxPerLine > 0) ? item.Index / maxPerLine : 0;
			item.transform.localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0f);
		}
	}
}
