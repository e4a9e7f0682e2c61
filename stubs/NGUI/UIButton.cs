// Stand-in for NGUI: UIButton. isEnabled stands for the button's collider: UICamera.Notify sends nothing to a disabled one.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	internal bool colliderEnabled = true;

	public virtual bool isEnabled
	{
		get { return enabled && colliderEnabled; }
		set { colliderEnabled = value; }
	}
}
