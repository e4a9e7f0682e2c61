using UnityEngine;

/// <summary>
/// What this build is: its version. One object kept across scenes, made when first asked for (instance).
/// </summary>
public class BuildManager : MonoBehaviourSingleton<BuildManager>
{
	public string GAME_VERSION = "1.0.0";

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
