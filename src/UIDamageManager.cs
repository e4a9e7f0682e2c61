using UnityEngine;

// Floating numbers over the battle (damage, heal, shield): a label placed on the UI over a world point, gone after a second.
public class UIDamageManager : MonoBehaviour
{
	private static UIDamageManager instance;

	public GameObject prefabText;

	public float lifeTime = 1f;

	void Awake()
	{
		instance = this;
	}

	public static void Show(Vector3 pos, string text, Color color)
	{
		if (null == instance)
		{
			return;
		}

		GameObject go = Instantiate(instance.prefabText);
		go.transform.parent = instance.transform;

		if (null != GameCamera.uiCamera && null != UICamera.mainCamera)
		{
			Vector3 screenPos = GameCamera.uiCamera.WorldToScreenPoint(pos);
			screenPos.z = 0f;
			go.transform.position = UICamera.mainCamera.ScreenToWorldPoint(screenPos);
		}

		UILabel label = go.GetComponent<UILabel>();
		label.text = text;
		label.color = color;

		Destroy(go, instance.lifeTime);
	}
}
