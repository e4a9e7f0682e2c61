using UnityEngine;

// A spawn area of the stage map. WaveRoot finds it by name (Data_Stage.m_SpawnAreaName).
public class WaveArea : MonoBehaviour
{
	public enum eTYPE
	{
		STATIC,
		STATIC_RANDOM,
		FOLLOW_PLAYER,
	}

	public eTYPE type;

	// Size of the area on the ground (x, z).
	public Vector3 size = new Vector3(100f, 0f, 100f);

	public Vector3 RandomPostion()
	{
		Vector3 p = transform.position;
		p.x += Random.Range(-size.x, size.x) * 0.5f;
		p.z += Random.Range(-size.z, size.z) * 0.5f;
		return p;
	}
}
