// Stand-in for the game-services back end behind UnityEngine.Social and Google Play Games (no server here): one local player, scores, achievements and saved games kept on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>The one local player; signs in unless the player has answered no (refuseSignIn).</summary>
	internal sealed class LocalSocialUser : ILocalUser
	{
		public const string ID = "local_player_1";
		public const string NAME = "Player";

		public bool authenticated { get; internal set; }
		public string id { get { return ID; } }
		public string userName { get { return NAME; } }
		public bool isFriend { get { return false; } }
		public Texture2D image { get { return null; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = !LocalSocialService.refuseSignIn;
			Debug.Log("Social: sign-in " + (authenticated ? "succeeded (" + ID + ")" : "refused"));
			if (callback != null) callback(authenticated);
		}
	}

	/// <summary>Another player who has a score here (a rival that a test put on a board): a public profile named after its id.</summary>
	internal sealed class LocalSocialProfile : IUserProfile
	{
		public string id { get; internal set; }
		public string userName { get { return id; } }
		public bool isFriend { get { return false; } }
		public Texture2D image { get { return null; } }
	}

	/// <summary>One score row: the player's best (lowest: the boards here are lap times) and the metadata sent with it.</summary>
	internal sealed class LocalScore
	{
		public string userID;
		public long value;
		public string metadata;
		public long order;
	}

	internal static class LocalSocialService
	{
		internal static bool refuseSignIn;
		internal static readonly LocalSocialUser localUser = new LocalSocialUser();
		static readonly Dictionary<string, double> _achievements = new Dictionary<string, double>();
		static readonly JsonSerializerOptions _json = new JsonSerializerOptions { IncludeFields = true };

		internal static void Reset()
		{
			refuseSignIn = false;
			localUser.authenticated = false;
			File.Delete(BoardsPath);
			_achievements.Clear();
		}

		/// <summary>The leaderboards are one file under Application.persistentDataPath, read at each use and written at each change.</summary>
		static string BoardsPath { get { return Path.Combine(Application.persistentDataPath, "Leaderboards.json"); } }

		static Dictionary<string, List<LocalScore>> Boards()
		{
			return File.Exists(BoardsPath) ? JsonSerializer.Deserialize<Dictionary<string, List<LocalScore>>>(File.ReadAllText(BoardsPath), _json) : new Dictionary<string, List<LocalScore>>();
		}

		static void Save(Dictionary<string, List<LocalScore>> boards) { File.WriteAllText(BoardsPath, JsonSerializer.Serialize(boards, _json)); }

		/// <summary>A board's rows (a new board when missing).</summary>
		static List<LocalScore> Rows(Dictionary<string, List<LocalScore>> boards, string board)
		{
			List<LocalScore> rows;
			if (!boards.TryGetValue(board, out rows)) boards[board] = rows = new List<LocalScore>();
			return rows;
		}

		/// <summary>Keeps the player's best (lowest) value; a worse report is accepted but changes nothing.</summary>
		internal static bool ReportScore(long value, string board, string metadata)
		{
			if (!localUser.authenticated || string.IsNullOrEmpty(board)) return false;
			Dictionary<string, List<LocalScore>> boards = Boards();
			List<LocalScore> rows = Rows(boards, board);
			LocalScore row = rows.Find(r => r.userID == localUser.id);
			if (row == null) rows.Add(row = new LocalScore { userID = localUser.id, value = long.MaxValue });
			if (value < row.value)
			{
				row.value = value;
				row.metadata = metadata;
				row.order = DateTime.UtcNow.Ticks;
			}
			Save(boards);
			return true;
		}

		/// <summary>Another player's best on a board (a test's rival); no sign-in needed.</summary>
		internal static void SetScore(string board, string userID, long value, string metadata)
		{
			Dictionary<string, List<LocalScore>> boards = Boards();
			List<LocalScore> rows = Rows(boards, board);
			rows.RemoveAll(r => r.userID == userID);
			rows.Add(new LocalScore { userID = userID, value = value, metadata = metadata, order = DateTime.UtcNow.Ticks });
			Save(boards);
		}

		/// <summary>Whether any board has a score of this player.</summary>
		internal static bool HasScores(string userID)
		{
			foreach (List<LocalScore> rows in Boards().Values)
				if (rows.Exists(r => r.userID == userID)) return true;
			return false;
		}

		/// <summary>The board's rows, best (lowest) first; ties go to the earlier report.</summary>
		internal static List<LocalScore> Ranked(string board)
		{
			List<LocalScore> rows;
			var result = Boards().TryGetValue(board ?? "", out rows) ? rows : new List<LocalScore>();
			result.Sort((a, b) => a.value != b.value ? a.value.CompareTo(b.value) : a.order.CompareTo(b.order));
			return result;
		}

		/// <summary>Progress only goes up (0 to 100).</summary>
		internal static bool ReportProgress(string achievementID, double progress)
		{
			if (!localUser.authenticated || string.IsNullOrEmpty(achievementID)) return false;
			double old;
			_achievements.TryGetValue(achievementID, out old);
			_achievements[achievementID] = Math.Max(old, Math.Min(100d, progress));
			return true;
		}

		/// <summary>Saved games are files in a folder under Application.persistentDataPath.</summary>
		internal static string SavedGamePath(string filename)
		{
			foreach (char c in Path.GetInvalidFileNameChars()) filename = filename.Replace(c, '_');
			return Path.Combine(Application.persistentDataPath, "SavedGames", filename);
		}
	}
}
