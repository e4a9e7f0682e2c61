// Stand-in for NGUI: UICenterOnChild, in the form the game calls (CenterOn by child index). It moves at once.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	// Centers the scroll view above on the index-th active child; the stand-in never animates, whatever 'immediate' says.
	public void CenterOn(int index, bool immediate)
	{
		var children = NGUITools.ActiveChildren(transform);
		if (index < 0 || index >= children.Count) return;
		Transform target = children[index];

		UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
		UIPanel panel = view != null ? view.panel : null;
		if (panel != null)
		{
			// The panel's clip centre and the target, both in the panel's space; the panel moves by the difference
			// and its clip offset by the opposite, as NGUI's SpringPanel does.
			Transform pt = panel.transform;
			Vector4 clip = panel.baseClipRegion;
			Vector2 co = panel.clipOffset;
			Vector3 offset = pt.InverseTransformPoint(target.position) - new Vector3(clip.x + co.x, clip.y + co.y, 0f);
			if (!view.canMoveVertically) offset.y = 0f;
			offset.z = 0f;
			pt.localPosition = pt.localPosition - offset;
			panel.clipOffset = co + new Vector2(offset.x, offset.y);
		}
	}
}
