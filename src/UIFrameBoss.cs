using UnityEngine;

// The boss's frame on the battle HUD.
public class UIFrameBoss : MonoBehaviour
{
	private static UIFrameBoss instance;

	void Awake()
	{
		instance = this;
	}

	public static void Hide()
	{
		if (null != instance)
		{
			instance.gameObject.SetActive(false);
		}
	}
}
