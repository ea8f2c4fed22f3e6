/*
 * Wraps Unity's Social API and the Play Games platform for sign-in, achievements, scores,
 * leaderboard loading and saved-game storage, and most public calls report failure at once when no
 * user is signed in. Leaderboard loads are queued: LoadScoresRequest adds a request, and Update
 * calls LoadScoresRequestProcess each frame, which runs one request at a time through the public
 * LoadScores. LoadScores starts one or two private LoadScores queries that fill a shared
 * rank-keyed dictionary and resolve player names through a profile cache. Scores go out as the
 * value times 1000 in a long and are divided back on load. Cloud saves and loads first open the
 * file through GetCloudFileHandle, then commit or read bytes.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.OurUtils;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using DataSource = GooglePlayGames.BasicApi.DataSource;

using System.Collections.Generic;

namespace GooglePlayGames
{
	public class GooglePlayGamesHelper : SingletonMonoBehaviour<GooglePlayGamesHelper>
	{
		private class LoadScoresRequestData
		{
			public string leaderboardID;
			public int topScoresRowCount;
			public int playerCenteredRowCount;
			public System.Action<bool, ulong, SortedDictionary<int, LeaderboardData>> onResult;
		}

		private static GooglePlayGamesHelper _instance;
		/// <summary>
		/// Created lazily on first access through NewInstance(true); the new keyword hides the base
		/// class's instance property.
		/// </summary>
		public new static GooglePlayGamesHelper instance { get { if(_instance == null) { _instance = SingletonMonoBehaviour<GooglePlayGamesHelper>.NewInstance(true); } return _instance; } }

		/// <summary>
		/// ID and userName return these guest values whenever the local user is not authenticated.
		/// </summary>
		public static readonly string GUEST_ID = string.Empty;
		public static readonly string GUEST_USER_NAME = "Guest";
		/// <summary>
		/// Every leaderboard query asks for the public collection over the weekly time span.
		/// </summary>
		public static readonly LeaderboardCollection LOAD_SCORES_COLLECTION = LeaderboardCollection.Public;
		public static readonly LeaderboardTimeSpan LOAD_SCORES_TIMESPAN = LeaderboardTimeSpan.Weekly;

		/// <summary>
		/// Lets Initialize configure the platform only once; it is set last, so a call that throws
		/// part way leaves it false and a later call tries again.
		/// </summary>
		private bool _initialize	= false;
		public bool isAuthenticated { get { return Social.localUser.authenticated; } }
		public string ID			{ get { return !Social.localUser.authenticated ? GUEST_ID : Social.localUser.id; } }
		public string userName		{ get { return !Social.localUser.authenticated ? GUEST_USER_NAME : Social.localUser.userName; } }
		public Texture2D userImage	{ get { return !Social.localUser.authenticated ? null : Social.localUser.image; } }
		/// <summary>
		/// Profiles cached by user id from earlier Social.LoadUsers results, so players seen before
		/// need no lookup.
		/// </summary>
		private Dictionary<string, IUserProfile> _userProfiles = new Dictionary<string, IUserProfile>();
		/// <summary>
		/// Kept equal to _loadScoresRequestQueue.Count; the add, dequeue and cancel paths each
		/// change both together.
		/// </summary>
		private int _loadScoresRequestQueueCount = 0;
		public bool isLoadScoresRequestProcess { get { return _loadScoresRequestProcess; } }
		/// <summary>
		/// True from the moment a request is dequeued until its callback has run, so only one
		/// leaderboard load runs at a time.
		/// </summary>
		private bool _loadScoresRequestProcess = false;
		/// <summary>
		/// Requests are served first in, first out: Update takes index 0.
		/// </summary>
		private List<LoadScoresRequestData> _loadScoresRequestQueue = new List<LoadScoresRequestData>();
		/// <summary>
		/// Realtime of the last cloud save; it starts at 0, so the first save adds all time since
		/// startup to the played time.
		/// </summary>
		private float _lastCloudSaveRealtime = 0f;

		#region Initialize

		/// <summary>
		/// Turns on saved games, registers the invitation and match delegates, requires Google+
		/// sign-in, then activates the platform so Social calls go to Play Games.
		/// </summary>
		public void Initialize()
		{
			if(_initialize) { return; }

			PlayGamesPlatform.DebugLogEnabled = false;

			var builder = new PlayGamesClientConfiguration.Builder();
			builder.EnableSavedGames();
			// Register a callback to handle invitations while the game is running.
			builder.WithInvitationDelegate(OnWithInvitation);
			// Register a callback for turn based match notifications while the game is running.
			builder.WithMatchDelegate(OnWithMatch);
			// We need a Google+ Sign In for this game for achievements, Invites etc.
			builder.RequireGooglePlus();

			// Activate the Google Play Games platform
			PlayGamesPlatform.InitializeInstance(builder.Build());
			PlayGamesPlatform.Activate();

			_initialize = true;
		}

		#endregion

		#region Account

		/// <summary>
		/// If already signed in, the callback gets true at once, during this call; otherwise
		/// Authenticate passes its own result to it.
		/// </summary>
		public void Login(System.Action<bool> onResult)
		{
			System.Action<bool> OnResult = onResult;

			if(Social.localUser.authenticated)									{ OnResult(true); }
			else																{ Social.localUser.Authenticate(OnResult); }
		}

		public void Logout()
		{
			if(Social.localUser.authenticated)									{ PlayGamesPlatform.Instance.SignOut(); }
		}

		#endregion

		#region Achievement

		public void SetAchievement(string achievementID, bool achievement, System.Action<bool> onResult)
		{
			System.Action<bool> OnResult = onResult;

			// Maps the flag to 0 or 100 percent progress, so false reports 0 and does not unlock.
			if(Social.localUser.authenticated)									{ Social.ReportProgress(achievementID, !achievement ? 0d : 100d, OnResult); }
			else																{ OnResult(false); }
		}

		public void ShowAchievementsUI()
		{
			if(Social.localUser.authenticated)									{ Social.ShowAchievementsUI(); }
		}

		#endregion

		#region Score

		public void ReportScore(float score, string board, System.Action<bool> onResult)
		{
			System.Action<bool> OnResult = onResult;

			// Example: 12.3456f becomes about 12345.6 in double math and truncates to 12345;
			// LoadScores turns it back into 12.345.
			if(Social.localUser.authenticated)									{ Social.ReportScore((long)(score * 1000d), board, OnResult); }
			else																{ OnResult(false); }
		}

		public void ReportScore(float score, string board, string metadata, System.Action<bool> onResult)
		{
			System.Action<bool> OnResult = onResult;

			// Same times-1000 scaling as the overload above, with a metadata string sent through
			// the platform instance.
			if(Social.localUser.authenticated)									{ PlayGamesPlatform.Instance.ReportScore((long)(score * 1000d), board, metadata, OnResult); }
			else																{ OnResult(false); }
		}

		/// <summary>
		/// Drops only pending requests; one already taken by LoadScoresRequestProcess still
		/// completes and calls its callback.
		/// </summary>
		public void CancelLoadScoresRequest()
		{
			_loadScoresRequestQueue.Clear();
			_loadScoresRequestQueueCount = 0;
		}

		/// <summary>
		/// The request is only stored here; Update starts it on a later frame. When not signed in,
		/// the callback gets (false, 0, null) at once.
		/// </summary>
		public void LoadScoresRequest(string leaderboardID, int topScoresRowCount, int playerCenteredRowCount, System.Action<bool, ulong, SortedDictionary<int, LeaderboardData>> onResult)
		{
			System.Action<bool, ulong, SortedDictionary<int, LeaderboardData>> OnResult = onResult;

			if(Social.localUser.authenticated)
			{
				LoadScoresRequestData data = new LoadScoresRequestData();
				data.leaderboardID = leaderboardID;
				data.topScoresRowCount = topScoresRowCount;
				data.playerCenteredRowCount = playerCenteredRowCount;
				data.onResult = OnResult;

				_loadScoresRequestQueue.Add(data);
				_loadScoresRequestQueueCount++;
				
			}
			else
			{
				OnResult(false, 0, null);
			}
		}

		private void LoadScoresRequestProcess()
		{
			// Runs only when idle and the queue is non-empty, taking the oldest request first.
			if(!_loadScoresRequestProcess && _loadScoresRequestQueueCount > 0)
			{
				_loadScoresRequestProcess = true;

				var Data = _loadScoresRequestQueue[0];
				_loadScoresRequestQueue.RemoveAt(0);
				_loadScoresRequestQueueCount--;

				LoadScores(Data.leaderboardID, Data.topScoresRowCount, Data.playerCenteredRowCount, delegate(bool success, ulong playerCount, SortedDictionary<int, LeaderboardData> leaderboardDatas)
				{
					Data.onResult(success, playerCount, leaderboardDatas);

					// Cleared after the caller's callback, so the next request starts no earlier
					// than the next frame's Update.
					_loadScoresRequestProcess = false;
				});
			}
		}

		/// <summary>
		/// Merges a top-scores load and a player-centred load into one dictionary and calls
		/// onResult once. OnResult1 counts finished loads, clears Success if any load fails, and
		/// fires when the count reaches the number of loads started. Example: both row counts above
		/// 0 means two loads each pass 2; the first finish makes the count 1, the second makes it 2
		/// and fires.
		/// </summary>
		public void LoadScores(string leaderboardID, int topScoresRowCount, int playerCenteredRowCount, System.Action<bool, ulong, SortedDictionary<int, LeaderboardData>> onResult)
		{
			int CompleteCount	= 0;
			bool Success		= true;
			System.Action<int, bool, ulong, SortedDictionary<int, LeaderboardData>>
			OnResult1	=
			(
				(int CheckCompleteCount, bool success, ulong playerCount, SortedDictionary<int, LeaderboardData> leaderboardDatas) =>
				{
					if(!success)
					{
						Success = false;
					}

					if(++CompleteCount == CheckCompleteCount)
					{
						// playerCount and the final dictionary are those passed by whichever load
						// finished last.
						onResult(Success, playerCount, leaderboardDatas);
					}
				}
			);

			if(Social.localUser.authenticated)
			{
				SortedDictionary<int, LeaderboardData>
				LeaderboardDatas	= new SortedDictionary<int, LeaderboardData>();

				if(topScoresRowCount > 0 && playerCenteredRowCount > 0)
				{
					LoadScores(leaderboardID, LeaderboardStart.TopScores, topScoresRowCount, LeaderboardDatas, delegate(bool success, ulong playerCount){ OnResult1(2, success, playerCount, LeaderboardDatas); });
					LoadScores(leaderboardID, LeaderboardStart.PlayerCentered, playerCenteredRowCount, LeaderboardDatas, delegate(bool success, ulong playerCount){ OnResult1(2, success, playerCount, LeaderboardDatas); });
				}
				else if(topScoresRowCount > 0)
				{
					LoadScores(leaderboardID, LeaderboardStart.TopScores, topScoresRowCount, LeaderboardDatas, delegate(bool success, ulong playerCount){ OnResult1(1, success, playerCount, LeaderboardDatas); });
				}
				else
				{
					LoadScores(leaderboardID, LeaderboardStart.PlayerCentered, playerCenteredRowCount, LeaderboardDatas, delegate(bool success, ulong playerCount){ OnResult1(1, success, playerCount, LeaderboardDatas); });
				}
			}
			else
			{
				// Not signed in: expected count 1, so onResult fires at once with (false, 0,
				// null).
				OnResult1(1, false, 0, null);
			}
		}

		/// <summary>
		/// Runs one platform query, adds its rows to the shared dictionary, fills in names from the
		/// cache or one Social.LoadUsers batch, then reports through OnResult.
		/// </summary>
		private void LoadScores(string leaderboardID, LeaderboardStart start, int rowCount, SortedDictionary<int, LeaderboardData> leaderboardDatas, System.Action<bool, ulong> onResult)
		{
			System.Action<bool, ulong>
			OnResult	=
			(
				(bool success, ulong playerCount) =>
				{
					// The result is sent back through RunOnGameThread, so callers receive it on
					// Unity's game thread.
					PlayGamesHelperObject.RunOnGameThread
					(
						() =>
						{
							onResult(success, playerCount);
						}
					);
				}
			);

			bool Complete = false;
			PlayGamesPlatform.Instance.LoadScores
			(
				leaderboardID, start, rowCount,
				LOAD_SCORES_COLLECTION,
				LOAD_SCORES_TIMESPAN,
				(LeaderboardScoreData data) =>
				{
					// Only the first callback for this query is handled; any later call returns
					// here.
					if(Complete) { return; }

					Complete = true;

					if(!data.Valid)
					{
						OnResult(false, 0);
						return;
					}

					LeaderboardData				leaderboardData		= null;
					List<string>				noUserProfiles		= null;
					IUserProfile				userProfile			= null;

					foreach(PlayGamesScore score in data.Scores)
					{

						// A rank already in the dictionary is skipped, so rows shared by the top
						// and player-centred loads appear once, as the first load wrote them.
						if(!leaderboardDatas.ContainsKey(score.rank))
						{
							leaderboardData							= new LeaderboardData();
							leaderboardData.ID						= score.userID;
							leaderboardData.rank					= score.rank;
							// Reverses the times-1000 scaling in ReportScore, for example 12345
							// becomes 12.345.
							leaderboardData.value					= (float)score.value / 1000.0f;
							leaderboardData.formattedValue			= score.formattedValue;
							leaderboardData.metadata				= score.metadata;

							if(_userProfiles.TryGetValue(leaderboardData.ID, out userProfile))
							{
								leaderboardData.userName	= userProfile.userName;
								leaderboardData.userImage	= userProfile.image;
								leaderboardData.friend		= userProfile.isFriend;
							}
							else
							{
								// Players not in the cache are collected so their profiles can be
								// fetched in one request.
								if(noUserProfiles == null)
								{
									noUserProfiles = new List<string>();
								}
								noUserProfiles.Add(leaderboardData.ID);
							}

							leaderboardDatas.Add(leaderboardData.rank, leaderboardData);
						}
					}

					if(noUserProfiles != null)
					{
						Social.LoadUsers
						(
							noUserProfiles.ToArray(),
							(IUserProfile[] userProfiles) =>
							{
								foreach(IUserProfile profile in userProfiles)
								{
									// Scans the whole shared dictionary, including rows from the
									// other load, and updates the first entry whose ID matches.
									foreach(var element in leaderboardDatas)
									{
										if(element.Value.ID == profile.id)
										{
											element.Value.userName		= profile.userName;
											element.Value.userImage		= profile.image;
											element.Value.friend		= profile.isFriend;

											// Add throws when the id is already cached, for
											// example when two loads fetched the same player; the
											// empty catch keeps the earlier profile.
											try
											{
												_userProfiles.Add(element.Value.ID, profile);
											}
											catch {}

											break;
										}
									}
								}

								// The platform's ApproximateCount is passed on as the total player
								// count.
								OnResult(true, data.ApproximateCount);
							}
						);
					}
					else
					{
						OnResult(true, data.ApproximateCount);
					}
				}
			);
		}

		public void ShowLeaderboardUI()
		{
			if(Social.localUser.authenticated)									{ Social.ShowLeaderboardUI(); }
		}

		#endregion

		#region Cloud

		/// <summary>
		/// Opens the file, adds realtime played since the last save to the stored played time, then
		/// commits the bytes with a description holding the current local time.
		/// </summary>
		public void SaveCloud(string filename, byte[] datas, System.Action<bool> onResult)
		{
			System.Action<bool> OnResult = onResult;

			if(Social.localUser.authenticated)
			{
				GetCloudFileHandle
				(
					filename,
					(SavedGameRequestStatus status, ISavedGameMetadata metaData) =>
					{
						if(status != SavedGameRequestStatus.Success)
						{
							OnResult(false);
						}
						else
						{
							// Example: stored 10 minutes, last save at 100 s, now 160 s, giving 10
							// minutes 60 seconds. Played time matters because conflicts keep the
							// longest-played version.
							System.TimeSpan playedTime = metaData.TotalTimePlayed + System.TimeSpan.FromSeconds(Time.realtimeSinceStartup - _lastCloudSaveRealtime);
							// Updated before the commit finishes, so a failed commit still moves
							// the mark forward.
							_lastCloudSaveRealtime = Time.realtimeSinceStartup;
							PlayGamesPlatform.Instance.SavedGame.CommitUpdate
							(
								metaData,
								new SavedGameMetadataUpdate.Builder().WithUpdatedPlayedTime(playedTime).WithUpdatedDescription("Saved game at " + System.DateTime.Now).Build(),
								datas,
								(SavedGameRequestStatus resultStatus, ISavedGameMetadata resultMetaData) =>
								{
									OnResult(resultStatus == SavedGameRequestStatus.Success);
								}
							);
						}
					}
				);
			}
			else
			{
				OnResult(false);
			}
		}

		/// <summary>
		/// On any failed step the callback receives false and null; on success, the file's bytes.
		/// </summary>
		public void LoadCloud(string filename, System.Action<bool, byte[]> onResult)
		{
			System.Action<bool, byte[]> OnResult = onResult;

			if(Social.localUser.authenticated)
			{
				GetCloudFileHandle
				(
					filename,
					(SavedGameRequestStatus status, ISavedGameMetadata metaData) =>
					{
						if(status != SavedGameRequestStatus.Success)
						{
							OnResult(false, null);
						}
						else
						{
							PlayGamesPlatform.Instance.SavedGame.ReadBinaryData
							(
								metaData,
								(SavedGameRequestStatus resultStatus, byte[] resultDatas) =>
								{
									OnResult(resultStatus == SavedGameRequestStatus.Success, resultDatas);
								}
							);
						}
					}
				);
			}
			else
			{
				OnResult(false, null);
			}
		}

		private static void GetCloudFileHandle(string filename, System.Action<SavedGameRequestStatus, ISavedGameMetadata> onResult)
		{
			// Reads only from the network and settles conflicting versions by keeping the one with
			// the longest played time.
			PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution
			(
				filename,
				DataSource.ReadNetworkOnly,
				ConflictResolutionStrategy.UseLongestPlaytime,
				onResult
			);
		}
		#endregion
		
		#region Etc

		private void OnWithInvitation(Invitation invitation, bool shouldAutoAccept)
		{
		}

		private void OnWithMatch(TurnBasedMatch match, bool shouldAutoLaunch)
		{
		}
		#endregion
		/// <summary>
		/// Drives the leaderboard request queue once per frame.
		/// </summary>
		protected void Update()
		{
			LoadScoresRequestProcess();
		}
	}
}
