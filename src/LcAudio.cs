using UnityEngine;

/// <summary>
/// The game's sound player: one object kept across scenes, made when first asked for (instance). It logs what it is
/// asked to play and keeps the name of the BGM playing; the volumes are kept in PlayerPrefs, and a volume set applies
/// to what is playing.
/// </summary>
public class LcAudio : MonoBehaviourSingleton<LcAudio>
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public static float _VolumeBGM
	{
		get { return PlayerPrefs.GetFloat("VOLUME_BGM", 1f); }
		set
		{
			PlayerPrefs.SetFloat("VOLUME_BGM", value);
			LcAudio playing = FindObjectOfType<LcAudio>();
			if (playing != null && playing.bgmName != null) Debug.Log("[LcAudio] BGM " + playing.bgmName + " volume " + value);
		}
	}

	public static float _VolumeFX
	{
		get { return PlayerPrefs.GetFloat("VOLUME_FX", 1f); }
		set
		{
			PlayerPrefs.SetFloat("VOLUME_FX", value);
			Debug.Log("[LcAudio] FX volume " + value);
		}
	}

	/// <summary>
	/// The name of the BGM playing.
	/// </summary>
	public string bgmName;

	public void PlayAtClipFX(AudioClip clip)
	{
		PlayFX(clip == null ? null : clip.name);
	}

	public void PlayFXAtPath(string path)
	{
		PlayFX(NameOf(path));
	}

	public void PlayAtClipBGM(AudioClip clip, bool loop, bool fade)
	{
		PlayBGM(clip == null ? null : clip.name, loop, fade);
	}

	public void PlayBGMAtPath(string path, bool loop, bool fade)
	{
		PlayBGM(NameOf(path), loop, fade);
	}

	void PlayFX(string name)
	{
		Debug.Log("[LcAudio] FX " + name + " volume " + _VolumeFX);
	}

	void PlayBGM(string name, bool loop, bool fade)
	{
		bgmName = name;
		Debug.Log("[LcAudio] BGM " + name + (loop ? " loop" : "") + (fade ? " fade" : "") + " volume " + _VolumeBGM);
	}

	static string NameOf(string path)
	{
		return path.Substring(path.LastIndexOf('/') + 1);
	}
}
