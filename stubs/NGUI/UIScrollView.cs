// Stand-in for NGUI: UIScrollView. Nothing is dragged; ResetPosition brings the content back to where it started.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	bool mHasStart;
	Vector3 mStartPos;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// Every scroll view here keeps NGUI's default movement, sideways.
	public bool canMoveHorizontally { get { return true; } }

	public bool canMoveVertically { get { return false; } }

	void Awake() { RememberStart(); }

	void RememberStart()
	{
		if (mHasStart) return;
		mHasStart = true;
		mStartPos = transform.localPosition;
	}

	// Moves the panel back to its start and its clip offset by as much, so the clip stays on the content.
	public void ResetPosition()
	{
		RememberStart();
		Vector3 moved = transform.localPosition - mStartPos;
		transform.localPosition = mStartPos;
		UIPanel p = panel;
		if (p != null) p.clipOffset += new Vector2(moved.x, moved.y);
	}
}
