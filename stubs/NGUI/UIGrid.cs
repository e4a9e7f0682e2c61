// Stand-in for NGUI: UIGrid. Reposition places the active children side by side in cells, as NGUI's horizontal grid
// does with its default settings (cells 200 wide, no limit to a row).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	const float CellWidth = 200f;

	public void Reposition()
	{
		int x = 0;
		foreach (Transform t in NGUITools.ActiveChildren(transform))
			t.localPosition = new Vector3(CellWidth * x++, 0f, t.localPosition.z);
	}
}
