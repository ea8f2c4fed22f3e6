// Stand-in for UnityEngine.Social (no game service here): answers from the local service (one local player, scores, achievements); the Show...UI calls only log.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get { return LocalSocialService.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = LocalSocialService.ReportProgress(achievementID, progress);
			if (callback != null) callback(ok);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = LocalSocialService.ReportScore(score, board, null);
			if (callback != null) callback(ok);
		}

		/// <summary>Answers the profiles it knows (the local player, and other players with a score); unknown ids are left out.</summary>
		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			var found = new List<IUserProfile>();
			foreach (string id in userIDs ?? new string[0])
				if (id == LocalSocialService.localUser.id) found.Add(LocalSocialService.localUser);
				else if (LocalSocialService.HasScores(id)) found.Add(new LocalSocialProfile { id = id });
			if (callback != null) callback(found.ToArray());
		}

		public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }
		public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }
	}
}
