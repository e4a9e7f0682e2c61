// Stand-in for NGUI: UICamera, the UI's event camera. No touches are processed; Notify sends an event to an object.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera>();

	// The camera of the first enabled UICamera.
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera c in list)
				if (c != null) return c.GetComponent<Camera>();
			return null;
		}
	}

	// The camera that handles events; the stand-in has just the one.
	public static Camera currentCamera { get { return mainCamera; } }

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	// Sends the event (e.g. "OnClick") to the object's components when it is active, unless it is a disabled button,
	// whose collider NGUI turns off.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (!NGUITools.GetActive(go)) return;
		foreach (UIButton b in go.GetComponents<UIButton>())
			if (!b.colliderEnabled) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
