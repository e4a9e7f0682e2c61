using UnityEngine;

/// <summary>
/// The game's sound player: one object kept across scenes, made when first asked for (instance). It keeps what it was
/// asked to play (the BGM and the last effect) and logs it; the volumes are kept in PlayerPrefs.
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
		set { PlayerPrefs.SetFloat("VOLUME_BGM", value); }
	}

	public static float _VolumeFX
	{
		get { return PlayerPrefs.GetFloat("VOLUME_FX", 1f); }
		set { PlayerPrefs.SetFloat("VOLUME_FX", value); }
	}

	/// <summary>
	/// The name of the BGM playing, whether it loops, and the name of the last effect played.
	/// </summary>
	public string bgmName;
	public bool bgmLoop;
	public string fxName;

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
		fxName = name;
		Debug.Log("[LcAudio] FX " + name + " volume " + _VolumeFX);
	}

	void PlayBGM(string name, bool loop, bool fade)
	{
		bgmName = name;
		bgmLoop = loop;
		Debug.Log("[LcAudio] BGM " + name + (loop ? " loop" : "") + (fade ? " fade" : "") + " volume " + _VolumeBGM);
	}

	static string NameOf(string path)
	{
		return path.Substring(path.LastIndexOf('/') + 1);
	}
}
