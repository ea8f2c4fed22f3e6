// Stand-in for the Google Play Games plugin's PlayGamesPlatform (no Play services here): the local player, its scores ranked best (lowest time) first, and saved games as files.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		/// <summary>The user's answer to the next sign-ins (the player's "signin no"/"signin yes"): when true, sign-in is refused. Defaults to false (sign-in succeeds).</summary>
		public static bool RefuseSignIn { set { LocalSocialService.refuseSignIn = value; } }

		/// <summary>Test hook: signs out and forgets every score, achievement and the refuse switch (saved-game files stay on disk).</summary>
		public static void DebugReset() { LocalSocialService.Reset(); }

		/// <summary>Test hook: puts another player's best score (a rival, shown under its id) on a board.</summary>
		public static void DebugSetScore(string board, string userID, long value, string metadata = null) { LocalSocialService.SetScore(board, userID, value, metadata); }

		public static bool DebugLogEnabled { get; set; }

		static PlayGamesPlatform _instance;
		public static PlayGamesPlatform Instance { get { return _instance ?? (_instance = new PlayGamesPlatform()); } }

		PlayGamesClientConfiguration _configuration;
		readonly LocalSavedGameClient _savedGame = new LocalSavedGameClient();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance._configuration = configuration; }
		public static void Activate() { Debug.Log("PlayGamesPlatform: activated"); }

		public ISavedGameClient SavedGame { get { return _savedGame; } }

		public void SignOut() { LocalSocialService.localUser.authenticated = false; }

		public void ReportScore(long score, string board, string metadata, Action<bool> callback)
		{
			bool ok = LocalSocialService.ReportScore(score, board, metadata);
			if (callback != null) callback(ok);
		}

		/// <summary>
		/// Top scores: the first rowCount rows. Player-centred: rowCount rows around the player's row (the top rows when the player
		/// has no score). Not signed in: an invalid answer.
		/// </summary>
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			var data = new LeaderboardScoreData();
			if (LocalSocialService.localUser.authenticated)
			{
				List<LocalScore> ranked = LocalSocialService.Ranked(leaderboardId);
				int first = 0;
				if (start == LeaderboardStart.PlayerCentered)
				{
					int mine = ranked.FindIndex(r => r.userID == LocalSocialService.localUser.id);
					if (mine >= 0) first = Math.Max(0, Math.Min(mine - rowCount / 2, ranked.Count - rowCount));
				}
				var scores = new List<PlayGamesScore>();
				for (int i = first; i < ranked.Count && scores.Count < Math.Max(0, rowCount); i++)
					scores.Add(new PlayGamesScore(ranked[i].userID, i + 1, ranked[i].value, ranked[i].metadata));
				data.Valid = true;
				data.Scores = scores.ToArray();
				data.ApproximateCount = (ulong)ranked.Count;
			}
			if (callback != null) callback(data);
		}
	}

	public class PlayGamesScore
	{
		internal PlayGamesScore(string userID, int rank, long value, string metadata)
		{
			this.userID = userID;
			this.rank = rank;
			this.value = value;
			this.metadata = metadata;
		}

		public string userID { get; private set; }
		public int rank { get; private set; }
		public long value { get; private set; }
		public string formattedValue { get { return value.ToString(); } }
		public string metadata { get; private set; }
	}
}
