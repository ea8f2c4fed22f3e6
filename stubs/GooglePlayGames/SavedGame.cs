// Stand-in for the Google Play Games plugin's saved-game API (no cloud here): each saved game is a file under Application.persistentDataPath/SavedGames, its played time a file beside it.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success, InternalError }
	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public interface ISavedGameMetadata
	{
		TimeSpan TotalTimePlayed { get; }
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
	}

	/// <summary>Keeps the played time and description it was given.</summary>
	public class SavedGameMetadataUpdate
	{
		TimeSpan? _playedTime;
		string _description;

		internal TimeSpan? UpdatedPlayedTime { get { return _playedTime; } }

		public class Builder
		{
			readonly SavedGameMetadataUpdate _update = new SavedGameMetadataUpdate();

			public Builder WithUpdatedPlayedTime(TimeSpan playedTime) { _update._playedTime = playedTime; return this; }
			public Builder WithUpdatedDescription(string description) { _update._description = description; return this; }
			public SavedGameMetadataUpdate Build() { return _update; }
		}
	}

	internal sealed class LocalSavedGame : ISavedGameMetadata
	{
		public string path;

		/// <summary>Kept beside the saved game, in ticks; a game never saved has played no time.</summary>
		public TimeSpan TotalTimePlayed { get { return File.Exists(path + ".time") ? TimeSpan.FromTicks(long.Parse(File.ReadAllText(path + ".time"))) : TimeSpan.Zero; } }
	}

	/// <summary>Needs the local player signed in; a game never saved reads as no bytes.</summary>
	internal sealed class LocalSavedGameClient : ISavedGameClient
	{
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!LocalSocialService.localUser.authenticated || string.IsNullOrEmpty(filename)) { callback(SavedGameRequestStatus.InternalError, null); return; }
			callback(SavedGameRequestStatus.Success, new LocalSavedGame { path = LocalSocialService.SavedGamePath(filename) });
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			var game = metadata as LocalSavedGame;
			SavedGameRequestStatus status = SavedGameRequestStatus.InternalError;
			if (game != null && LocalSocialService.localUser.authenticated)
			{
				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(game.path));
					File.WriteAllBytes(game.path, updatedBinaryData ?? new byte[0]);
					if (updateForMetadata != null && updateForMetadata.UpdatedPlayedTime.HasValue) File.WriteAllText(game.path + ".time", updateForMetadata.UpdatedPlayedTime.Value.Ticks.ToString());
					status = SavedGameRequestStatus.Success;
				}
				catch (Exception e) { Debug.Log("SavedGame: write failed: " + e.Message); }
			}
			callback(status, metadata);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			var game = metadata as LocalSavedGame;
			if (game == null || !LocalSocialService.localUser.authenticated) { completedCallback(SavedGameRequestStatus.InternalError, null); return; }
			byte[] data = null;
			try { data = File.Exists(game.path) ? File.ReadAllBytes(game.path) : new byte[0]; }
			catch (Exception e) { Debug.Log("SavedGame: read failed: " + e.Message); }
			completedCallback(data != null ? SavedGameRequestStatus.Success : SavedGameRequestStatus.InternalError, data);
		}
	}
}
