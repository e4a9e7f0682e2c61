// Stand-in for NGUI: UIDragScrollView, which names the scroll view that dragging this object would move.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	// Set by the code that creates the item (NGUI's prefabs leave it empty), so it gets no placeholder.
	[System.NonSerialized] public UIScrollView scrollView;
}
