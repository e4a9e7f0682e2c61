using UnityEngine;

// The battle camera: it looks at the hero from offset and follows it; Shake jolts it for a while.
public class GameCamera : MonoBehaviour
{
	public static GameCamera instance { get; private set; }

	// The camera that shows the battle field; the UI places its markers with it.
	public static Camera uiCamera { get { return null == instance ? null : instance.mainCamera; } }

	public Camera mainCamera;

	public Vector3 offset = new Vector3(0f, 300f, -200f);

	public float shakePower = 4f;

	public Transform target;

	private float mShakeTime;

	void Awake()
	{
		instance = this;
	}

	public static void Shake(float time)
	{
		if (null != instance)
		{
			instance.mShakeTime = Mathf.Max(instance.mShakeTime, time);
		}
	}

	public void SetPosition(Vector3 pos)
	{
		transform.position = pos + offset;
		transform.rotation = Quaternion.LookRotation(offset * -1f);
	}

	void LateUpdate()
	{
		if (null == target)
		{
			return;
		}

		SetPosition(target.position);

		if (mShakeTime > 0f)
		{
			mShakeTime -= Time.deltaTime;
			transform.position += new Vector3(Random.Range(-shakePower, shakePower), 0f, Random.Range(-shakePower, shakePower));
		}
	}
}
