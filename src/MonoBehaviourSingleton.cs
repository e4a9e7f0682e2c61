using UnityEngine;

/// <summary>
/// A scene component reached through a static instance: the one in the scene, made when there is none.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T mInstance;

	public static T instance
	{
		get
		{
			if (mInstance == null)
				mInstance = FindObjectOfType<T>();
			if (mInstance == null)
				mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
			return mInstance;
		}
	}
}
