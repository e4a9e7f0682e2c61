using UnityEngine;

/// <summary>
/// The language of the game's texts, kept in PlayerPrefs "LANGUAGE".
/// </summary>
public class SHString
{
	public enum eLocalize
	{
		ENG = 0,
		KOR = 1,
	}

	public static eLocalize _Localize
	{
		get { return (eLocalize)PlayerPrefs.GetInt("LANGUAGE", (int)eLocalize.ENG); }
		set { PlayerPrefs.SetInt("LANGUAGE", (int)value); }
	}

	public static int SuppotedLanguageCount
	{
		get { return System.Enum.GetValues(typeof(eLocalize)).Length; }
	}
}
