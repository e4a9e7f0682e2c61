// Stand-in for NGUI: NGUITools (only what the game and the other NGUI stand-ins call).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	// The component on the object or on the nearest parent that has one.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] found = t.gameObject.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return null;
	}

	// The children whose own object is active, in order.
	internal static List<Transform> ActiveChildren(Transform parent)
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in parent)
			if (t.gameObject.activeSelf) list.Add(t);
		return list;
	}
}
