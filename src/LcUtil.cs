/// <summary>
/// Small helpers for saved values.
/// </summary>
public class LcUtil
{
	/// <summary>
	/// An int kept under a key of the saved values, read and written on every access.
	/// </summary>
	public class PrefsInt
	{
		string mKey;
		int mDefault;

		public PrefsInt(string key, int defaultValue)
		{
			mKey = key;
			mDefault = defaultValue;
		}

		public int value
		{
			get { return EncryptedPlayerPrefs.GetInt(mKey, mDefault); }
			set { EncryptedPlayerPrefs.SetInt(mKey, value); }
		}
	}
}
