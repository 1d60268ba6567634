// Stands in for Google Play Games saved games (GooglePlayGames.BasicApi.SavedGame): a saved game is the file
// "PlayGames_<name>.sav" in Application.persistentDataPath (GAME_DATA_DIR); it is opened, written and read back
// on a later frame, for a signed-in player only.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success = 1,
		InternalError = -2,
		AuthenticationError = -3,
	}

	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
	}

	public interface ISavedGameMetadata
	{
	}

	public struct SavedGameMetadataUpdate
	{
		public class Builder
		{
			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate();
			}
		}
	}

	public class SavedGameClient
	{
		private class SavedGameFile : ISavedGameMetadata
		{
			public string Filename { get; set; }

			public string Path
			{
				get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayGames_" + Filename + ".sav"); }
			}
		}

		private readonly PlayGamesPlatform m_platform;

		internal SavedGameClient(PlayGamesPlatform platform)
		{
			m_platform = platform;
		}

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			PluginCallbacks.Post(() =>
			{
				if (!m_platform.IsAuthenticated)
				{
					callback(SavedGameRequestStatus.AuthenticationError, null);
					return;
				}
				callback(SavedGameRequestStatus.Success, new SavedGameFile { Filename = filename });
			});
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			PluginCallbacks.Post(() =>
			{
				SavedGameFile file = (SavedGameFile)metadata;
				try
				{
					Directory.CreateDirectory(Application.persistentDataPath);
					File.WriteAllBytes(file.Path, updatedBinaryData);
				}
				catch (IOException e)
				{
					Debug.LogError(string.Format("[Play Games] saved game {0} not written: {1}", file.Filename, e.Message));
					callback(SavedGameRequestStatus.InternalError, metadata);
					return;
				}
				callback(SavedGameRequestStatus.Success, metadata);
			});
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			PluginCallbacks.Post(() =>
			{
				SavedGameFile file = (SavedGameFile)metadata;
				// a saved game never written reads as empty
				byte[] data = File.Exists(file.Path) ? File.ReadAllBytes(file.Path) : new byte[0];
				completedCallback(SavedGameRequestStatus.Success, data);
			});
		}
	}
}
