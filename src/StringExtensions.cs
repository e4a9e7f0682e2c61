using System;
using System.Collections.Generic;
using LC.MiniJSON;

/// <summary>
/// Helpers that the game calls on strings and on parsed JSON.
/// </summary>
public static class StringExtensions
{
	/// <summary>
	/// The JSON object in the string, or null when it holds none.
	/// </summary>
	public static Dictionary<string, object> jsonDeserialize(this string json)
	{
		return Json.Deserialize(json) as Dictionary<string, object>;
	}

	/// <summary>
	/// The number under key, 0 when there is none.
	/// </summary>
	public static int GetInt(this Dictionary<string, object> dict, string key)
	{
		object value;
		if (dict.TryGetValue(key, out value) == false || value == null)
			return 0;
		return Convert.ToInt32(value);
	}

	/// <summary>
	/// The text of the key made of this string and the arguments, in the current language.
	/// </summary>
	public static string To(this string prefix, params object[] args)
	{
		return STR.To(prefix, string.Concat(args));
	}
}
