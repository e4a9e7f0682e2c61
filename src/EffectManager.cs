using UnityEngine;

// Plays one-shot effects in the battle: an effect prefab is cloned at a point and removed after lifeTime seconds.
public class EffectManager : MonoBehaviourSingleton<EffectManager>
{
	public float lifeTime = 3f;

	public void PlayEffect(GameObject prefab, Vector3 pos)
	{
		if (null == prefab)
		{
			return;
		}

		GameObject go = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		Destroy(go, lifeTime);
	}
}
