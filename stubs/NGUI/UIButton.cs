// Stand-in for NGUI: UIButton. isEnabled stands for the button's collider: UICamera.Notify sends nothing to a disabled one.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	internal bool colliderEnabled = true;

	// The calls that the prefab sets for a tap.
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { EventDelegate.Execute(onClick); }

	public bool isEnabled
	{
		get { return enabled && colliderEnabled; }
		set { colliderEnabled = value; }
	}
}
