/*
 * Copies every value kept through EncryptedPlayerPrefs into one JSON saved game on Google Play
 * Games, and back. Save and load both go through Open, which opens the saved game named SAVE_NAME,
 * settles conflicts by longest playtime, and runs the given step only when opening succeeds. Each
 * key keeps its two-character type prefix in the JSON, so loading can tell ints from strings.
 * AnalyticsManager hears when each operation starts, and of its end only on success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using LC.MiniJSON;

/// <summary>
/// Saves the game's progress (every value kept through EncryptedPlayerPrefs) to the signed-in player's saved
/// game, and loads it back.
/// </summary>
public static class CloudManager
{
	const string SAVE_NAME = "GameData";

	public static void SaveToCloud()
	{
		AnalyticsManager.Save(true);
		var values = new Dictionary<string, object>();
		foreach (string entry in EncryptedPlayerPrefs.GetKeys())
		{
			// The first two characters are the type prefix: "i:X" is read as the int X and stored
			// under "i:X".
			string key = entry.Substring(2);
			if (entry.StartsWith("i:"))
				values[entry] = EncryptedPlayerPrefs.GetInt(key);
			else
				values[entry] = EncryptedPlayerPrefs.GetString(key);
		}
		byte[] data = Encoding.UTF8.GetBytes(Json.Serialize(values));

		// The bytes are fixed here; the commit runs later, once Open succeeds.
		Open(meta => PlayGamesPlatform.Instance.SavedGame.CommitUpdate(meta, new SavedGameMetadataUpdate.Builder().Build(), data,
			(status, m) =>
			{
				Debug.Log("[CloudManager] save " + status + ", " + values.Count + " values");
				if (status == SavedGameRequestStatus.Success)
					AnalyticsManager.Save(false);
			}));
	}

	/// <summary>
	/// Loads the saved values, then the title scene, so that every screen reads them again.
	/// </summary>
	public static void LoadFromCloud()
	{
		AnalyticsManager.Load(true);
		Open(meta => PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(meta, (status, data) =>
		{
			// A failed read, or a payload that is not a JSON object, gives null and changes
			// nothing.
			var values = status == SavedGameRequestStatus.Success ? Json.Deserialize(Encoding.UTF8.GetString(data)) as Dictionary<string, object> : null;
			Debug.Log("[CloudManager] load " + status + ", " + (values == null ? 0 : values.Count) + " values");
			if (values == null)
				return;

			foreach (var pair in values)
			{
				string key = pair.Key.Substring(2);
				// Convert.ToInt32 is needed because MiniJSON returns parsed numbers as long or
				// double.
				if (pair.Key.StartsWith("i:"))
					EncryptedPlayerPrefs.SetInt(key, Convert.ToInt32(pair.Value));
				else
					EncryptedPlayerPrefs.SetString(key, (string)pair.Value);
			}
			GameManager.CHARACTER.upgradeSerialize = EncryptedPlayerPrefs.GetString("UPGRADE_POINT");
			PlayerPrefs.Save();
			AnalyticsManager.Load(false);
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameManager.SCENE_TITLE);
		}));
	}

	static void Open(Action<ISavedGameMetadata> then)
	{
		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SAVE_NAME, DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseLongestPlaytime, (status, meta) =>
			{
				if (status == SavedGameRequestStatus.Success)
					then(meta);
				else
					Debug.Log("[CloudManager] open " + status);
			});
	}
}
