// Stand-in for NGUI: UIGrid. Reposition places the active children in rows of cells, as NGUI's horizontal grid does.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Cells in a row; 0 puts every child in one row.
	public int maxPerLine = 0;

	public virtual void Reposition()
	{
		int x = 0;
		int y = 0;
		foreach (Transform t in NGUITools.ActiveChildren(transform))
		{
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
