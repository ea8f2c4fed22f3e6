// Stand-in for the Google Play Games plugin's BasicApi types (no Play services here): client configuration, leaderboard request options and answers, invitation and match placeholders.
using System;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadNetworkOnly }
	public enum LeaderboardStart { TopScores, PlayerCentered }
	public enum LeaderboardCollection { Public }
	public enum LeaderboardTimeSpan { Weekly }

	public class LeaderboardScoreData
	{
		public bool Valid { get; internal set; }
		public PlayGamesScore[] Scores { get; internal set; } = new PlayGamesScore[0];
		public ulong ApproximateCount { get; internal set; }
	}

	/// <summary>Keeps what the builder was given; the local service needs none of it.</summary>
	public class PlayGamesClientConfiguration
	{
		bool _savedGames, _googlePlus;
		Action<Invitation, bool> _invitationDelegate;
		Action<TurnBasedMatch, bool> _matchDelegate;

		public class Builder
		{
			readonly PlayGamesClientConfiguration _configuration = new PlayGamesClientConfiguration();

			public Builder EnableSavedGames() { _configuration._savedGames = true; return this; }
			public Builder RequireGooglePlus() { _configuration._googlePlus = true; return this; }
			public Builder WithInvitationDelegate(Action<Invitation, bool> invitationDelegate) { _configuration._invitationDelegate = invitationDelegate; return this; }
			public Builder WithMatchDelegate(Action<TurnBasedMatch, bool> matchDelegate) { _configuration._matchDelegate = matchDelegate; return this; }
			public PlayGamesClientConfiguration Build() { return _configuration; }
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>Never received here.</summary>
	public class Invitation { }

	/// <summary>Never received here.</summary>
	public class TurnBasedMatch { }
}

namespace GooglePlayGames.OurUtils
{
	public static class PlayGamesHelperObject
	{
		/// <summary>Everything here already runs on the game thread, so the action runs at once.</summary>
		public static void RunOnGameThread(Action action) { if (action != null) action(); }
	}
}
