using UnityEngine;

/// <summary>
/// The game's progress values, kept in PlayerPrefs under their own keys (no cipher). The keys written are listed
/// in PlayerPrefs "EPP_KEYS" (";i:KEY;s:KEY;..."), so that CloudManager can save them all.
/// </summary>
public static class EncryptedPlayerPrefs
{
	const string KEYS = "EPP_KEYS";

	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key, string.Empty);
	}

	public static void SetInt(string key, int value)
	{
		AddKey("i:" + key);
		PlayerPrefs.SetInt(key, value);
	}

	public static void SetString(string key, string value)
	{
		AddKey("s:" + key);
		PlayerPrefs.SetString(key, value);
	}

	/// <summary>
	/// Every key written, with "i:" or "s:" in front for an int or a string.
	/// </summary>
	public static string[] GetKeys()
	{
		return PlayerPrefs.GetString(KEYS, string.Empty).Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
	}

	static void AddKey(string entry)
	{
		string keys = PlayerPrefs.GetString(KEYS, string.Empty);
		if (keys.Contains(";" + entry + ";"))
			return;
		PlayerPrefs.SetString(KEYS, (keys.Length == 0 ? ";" : keys) + entry + ";");
	}
}
