// Stand-in for Google Play Games' saved games (GooglePlayGames.BasicApi.SavedGame, smallest form): each saved game is a file under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    /// <summary>
    /// Every call here answers Success, unlike Play Games, whose status also has failure values
    /// such as a timeout or a signed-out user.
    /// </summary>
    public enum SavedGameRequestStatus { Success = 1 }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
    }

    // The only copy is on this machine, so there is never a conflict to resolve. Answers come on a later frame.
    class LocalSavedGameClient : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
        }

        static string PathOf(ISavedGameMetadata metadata)
        {
            return Path.Combine(Application.persistentDataPath, "SavedGame_" + metadata.Filename);
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            ISavedGameMetadata metadata = new Metadata { Filename = filename };
            EngineLoop.Post(() => completedCallback(SavedGameRequestStatus.Success, metadata));
        }

        // A saved game never written reads as no bytes.
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            string path = PathOf(metadata);
            byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            EngineLoop.Post(() => completedCallback(SavedGameRequestStatus.Success, data));
        }

        /// <summary>
        /// The metadata update is ignored here, while Play Games saves the description and played
        /// time it carries.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(PathOf(metadata), updatedBinaryData);
            EngineLoop.Post(() => completedCallback(SavedGameRequestStatus.Success, metadata));
        }
    }
}
