/*
 * Keeps one Leaderboard object per leaderboard ID, and each one fetches its scores from
 * GameServiceHelper and turns them into a fixed ten-row display table. A Leaderboard starts
 * loading as soon as NewLeaderboard creates it. When autoUpdate is on, Update polls on a timer:
 * every 30 seconds it retries boards that have not yet connected, and once every board has
 * connected it switches to reloading all boards every two minutes. ReportScore sends a score with
 * the country and class packed into string metadata or a numeric context, then reloads. BuildShow
 * later unpacks those fields for each row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class LeaderboardHelper : SingletonMonoBehaviour<LeaderboardHelper> {
	/// <summary>
	/// Number of extra automatic load attempts a Leaderboard makes after failed loads while it has
	/// never connected.
	/// </summary>
	public static readonly int RETRY_CONNECT_COUNT_WHEN_FAIL			= 5;

	/// <summary>
	/// Polling interval in seconds used until every leaderboard has connected at least once; the
	/// timer also starts with this value.
	/// </summary>
	public static readonly float AUTO_UPDATE_TIME_WHEN_ALL_CONNECT		= 30.0f;
	/// <summary>
	/// Polling interval of 120 seconds, used once all leaderboards have connected.
	/// </summary>
	public static readonly float AUTO_UPDATE_TIME						= 2.0f * 60.0f;
	
	public static readonly int TOTAL_VIEW_RANK_COUNT					= 10;
	
	public static readonly int TOP_VIEW_RANK_COUNT						= 5;
	/// <summary>
	/// Rows left for the player's neighbourhood after the top rows and one separator row: 10 - 5 -
	/// 1 = 4.
	/// </summary>
	public static readonly int ELSE_VIEW_RANK_COUNT						= TOTAL_VIEW_RANK_COUNT - TOP_VIEW_RANK_COUNT - 1;
	
	public static readonly int TOP_SCORES_ROW_COUNT						= TOTAL_VIEW_RANK_COUNT;
	/// <summary>
	/// (4 - 1) * 2 + 1 = 7, passed to LoadScoresRequest as the player-centered row count.
	/// </summary>
	public static readonly int PLAYER_CENTERED_ROW_COUNT				= (ELSE_VIEW_RANK_COUNT - 1) * 2 + 1;
	
	/// <summary>
	/// Written as the first '_'-separated metadata field; rows whose metadata lacks this prefix
	/// show the fallback country and class.
	/// </summary>
	public static readonly string LOAD_SCORE_METADATA_VERSION			= "v1";
	/// <summary>
	/// Stored in the low byte of the packed numeric context; rows with a different low byte show
	/// the fallback country and class.
	/// </summary>
	public static readonly int LOAD_SCORE_CONTEXT_VERSION				= 0x01;

	// FIELD
	private static LeaderboardHelper _instance	= null;

	private bool _autoUpdate					= false;
	/// <summary>
	/// Starts at the 30-second interval; Update raises checkTime to AUTO_UPDATE_TIME once all
	/// boards connect.
	/// </summary>
	private TimeCount _autoUpdateTimeCount		= new TimeCount(AUTO_UPDATE_TIME_WHEN_ALL_CONNECT, false);
	/// <summary>
	/// Becomes true on a timer tick where no board is unconnected, and nothing in this class sets
	/// it back to false.
	/// </summary>
	private bool _allConnect					= false;

	private Dictionary<string, Leaderboard> _leaderboards	= new Dictionary<string, Leaderboard>();
	
	// GET, SET
	public static LeaderboardHelper instance {
		get {
			if(_instance == null) {
                // Lazily creates the singleton on first access.
                _instance = SingletonMonoBehaviour<LeaderboardHelper>.NewInstance(true);
			}

			return _instance;
		}
	}
	
	public bool autoUpdate {
		get { return this._autoUpdate; }
		set {
			this._autoUpdate = value;
			
			if(this._autoUpdate) {
				this._autoUpdateTimeCount.Reset(false);
			}
		}
	}

	/// <summary>
	/// Stops polling, resets the timer, drops every leaderboard and cancels any pending score
	/// request. Leaderboard objects already handed out are no longer polled.
	/// </summary>
	public void Initialize() {
		this._autoUpdate	= false;
		this._autoUpdateTimeCount.Reset(false);

		this._leaderboards.Clear();

		GameServiceHelper.CancelLoadScoresRequest();
	}

	/// <summary>
	/// An existing entry with the same ID is replaced, so the old object stops being polled; the
	/// new one starts loading in its constructor.
	/// </summary>
	public Leaderboard NewLeaderboard(string leaderboardID) {
		if(this._leaderboards.ContainsKey(leaderboardID)) {
			this._leaderboards.Remove(leaderboardID);
		}

		Leaderboard leaderboard	= new Leaderboard(leaderboardID);
		this._leaderboards.Add(leaderboardID, leaderboard);

		return leaderboard;
	}

	protected void Update() {
		if(this._autoUpdate == false) {
			return;
		}

		// Polls only when the timer reports that the interval has elapsed and the player is signed
		// in.
		if(this._autoUpdateTimeCount.Update(CTime.instance.deltaTime) && GameServiceHelper.isAuthenticated) {
			if(this._allConnect == false) {
				// Assume all boards are connected; any unconnected board below flips this back to
				// false.
				this._allConnect	= true;

				foreach(var item in this._leaderboards) {
                    if (item.Value.isConnect == false) {
						this._allConnect	= false;
							
						// LoadScores
						if(item.Value.isLoadScores == false) {
							item.Value.LoadScores();
						}
					}
				}

				// While some board is still unconnected, the 30-second interval stays. With no
				// leaderboards at all this check passes at once and polling moves to the
				// two-minute interval.
				if(this._allConnect == false) {
					return;
				}

				this._autoUpdateTimeCount.checkTime	= AUTO_UPDATE_TIME;
			}else {
				// Once all boards are connected, every board that is not already loading is
				// reloaded.
				foreach(var item in this._leaderboards) {
					// LoadScores
					if(item.Value.isLoadScores == false) {
						item.Value.LoadScores();
					}
				}
			}
		}
	}

	/// <summary>
	/// Holds one leaderboard's latest scores, the local player's current and previous entries, and
	/// the ten display rows built from them. state holds STATE_LOAD_SCORES while any load is
	/// pending and gains STATE_CONNECT after the first successful load.
	/// </summary>
	public class Leaderboard {
		public static readonly int STATE_LOAD_SCORES		= 0x01;
		public static readonly int STATE_CONNECT			= 0x02;

		// FIELD
		public string ID;
		public ulong playerCount;
		/// <summary>
		/// Scores from the last successful load, or null before the first one. BuildShow looks
		/// entries up by rank, and iteration follows the sorted key order.
		/// </summary>
		public SortedDictionary<int, LeaderboardData> datas;

		public Flag state				= new Flag();

		public LeaderboardData keepUserData	= new LeaderboardData();
		/// <summary>
		/// The player's entry from the load before the latest one; the isUser...Up properties
		/// compare it with userData.
		/// </summary>
		public LeaderboardData beforeUserData	= new LeaderboardData();
		public LeaderboardData userData	= new LeaderboardData();

		public bool isEmptyShow			= true;
		public ShowData[] showDatas		= ShowData.GetArray(TOTAL_VIEW_RANK_COUNT);
		/// <summary>
		/// Row index of the local player in showDatas, or -1 when the player is not among the shown
		/// rows.
		/// </summary>
		public int showSelectUserIndex	= -1;

		/// <summary>
		/// Set by a successful load and cleared when isChange is read.
		/// </summary>
		private bool _update			= false;
		private int _beforeState		= 0;

		/// <summary>
		/// Automatic retries left after failed loads; it only counts down and is never refilled in
		/// this class.
		/// </summary>
		private int _retryConnectCountWhenFail	= RETRY_CONNECT_COUNT_WHEN_FAIL;

		/// <summary>
		/// Number of LoadScores requests still waiting for their callback.
		/// </summary>
		private int _loadScoresCallCount		= 0;

		/// <summary>
		/// Scratch reference used while filling rows, shared by every Leaderboard instance.
		/// </summary>
		private static ShowData _showData	= null;

		private static StringBuilder _sb	= new StringBuilder();

		public Leaderboard(string ID) {
			this.ID		= ID;

			this.LoadScores();
		}

		public bool isLoadScores {
			get { return this.state.Check(STATE_LOAD_SCORES); }
		}

		public bool isConnect {
			get { return this.state.Check(STATE_CONNECT); }
		}

		/// <summary>
		/// Reports once whether a load finished or the state flags changed since the last read.
		/// Reading clears both, so a second call straight after returns false unless something
		/// changed in between.
		/// </summary>
		public bool isChange {
			get {
				bool result		= this._update;
				bool stateChange	= this._beforeState != state.value;

				this._update		= false;
				this._beforeState	= this.state.value;

				return result || stateChange;
			}
		}

		/// <summary>
		/// A rank of 0 or less means the player is unranked. Going from unranked to ranked counts
		/// as a rise; otherwise a smaller rank number is better, so a move from 12 to 8 returns
		/// true.
		/// </summary>
		public bool isUserRankUp {
			get {
				if(this.userData.rank <= 0) {
					return false;
				}

				if(this.beforeUserData.rank <= 0) {
					return true;
				}

				return this.userData.rank < this.beforeUserData.rank;
			}
		}

		/// <summary>
		/// Uses the same unranked rules as isUserRankUp, but compares value: it is true when the
		/// new value is lower than the previous one.
		/// </summary>
		public bool isUserValuekUp {
			get {
				if(this.userData.rank <= 0) {
					return false;
				}

				if(this.beforeUserData.rank <= 0) {
					return true;
				}

				return this.userData.value < this.beforeUserData.value;
			}
		}

		/// <summary>
		/// True when either the rank number or the value went down, using the same unranked rules.
		/// </summary>
		public bool isUserRankValueUp {
			get {
				if(this.userData.rank <= 0) {
					return false;
				}

				if(this.beforeUserData.rank <= 0) {
					return true;
				}

				return (this.userData.rank < this.beforeUserData.rank) ||
					this.userData.value < this.beforeUserData.value;
			}
		}

		public void ReportScore(string country, string motorbikeClass, float score, Action<bool> onResult = null) {
			string metadata		= null;
			ulong context		= 0;

			switch(GameServiceHelper.gameServiceType) {
			case GameServiceHelper.GameServiceType.TestGameCenter:
			case GameServiceHelper.GameServiceType.GooglePlayGames:
				// For example, country "KR" and class "A" give "v1_KR_A".
				metadata		= StringBuilderTool.Empty(_sb).Append(LOAD_SCORE_METADATA_VERSION).Append('_').Append(country).Append('_').Append(motorbikeClass).ToString();
				break;
			case GameServiceHelper.GameServiceType.ApplGameCenter:
				context			= (ulong)LOAD_SCORE_CONTEXT_VERSION;
				// Packs three bytes: byte 0 is the version, byte 1 the country index and byte 2
				// the class number, so index 3 and class 2 give 0x020301. A country missing from
				// the list gives IndexOf -1, which the mask turns into 0xFF00, that is, index 255.
				context			|= (ulong)(GameData.instance.countrys.IndexOf(country) << 8 & 0xFF00);
				context			|= (ulong)(GameData.ClassToInt(motorbikeClass) << 16 & 0xFF0000);
				break;
			}

			// After a successful report the scores are reloaded so userData reflects the new
			// score. onResult receives the reload's outcome, or false if the report failed. For a
			// service type not listed here, onResult is not called after a successful report.
			GameServiceHelper.ReportScore(score, this.ID, metadata, context, (reportScoreSuccess) => {
				if(reportScoreSuccess == false) {
					if(onResult != null) {
						onResult(false);
					}

					return;
                }
				
				switch(GameServiceHelper.gameServiceType) {
				case GameServiceHelper.GameServiceType.TestGameCenter:
				case GameServiceHelper.GameServiceType.GooglePlayGames:
					this.LoadScores((loadScoresSuccess) => {
						if(onResult != null) {
							onResult(loadScoresSuccess);
						}
					});
					return;
				case GameServiceHelper.GameServiceType.ApplGameCenter:
					// For this service the reload is queued through RunOnGameThread with a 0.5
					// second delay argument.
					RunOnGameThread.instance.Run(() => {
						this.LoadScores((loadScoresSuccess) => {
							if(onResult != null) {
								onResult(loadScoresSuccess);
							}
						});
						
					}, 0.5f);
					return;
				}
			});
		}
		
		/// <summary>
		/// Each call sends its own request. STATE_LOAD_SCORES is set by the first outstanding call
		/// and removed only when the count of outstanding calls drops back to zero.
		/// </summary>
		public void LoadScores(Action<bool> onResult = null) {
			if(this._loadScoresCallCount++ == 0) {
				this.state.Set(STATE_LOAD_SCORES);
			}
			
			GameServiceHelper.LoadScoresRequest(this.ID, LeaderboardHelper.TOP_SCORES_ROW_COUNT, LeaderboardHelper.PLAYER_CENTERED_ROW_COUNT, (success, playerCount, leaderboardDatas) => {
				
				// The count is clamped at zero so an extra callback cannot push it negative.
				if(--this._loadScoresCallCount <= 0) {
					this._loadScoresCallCount	= 0;

					this.state.Remove(STATE_LOAD_SCORES);
				}

				if(success == false) {
					if(onResult != null) {
						onResult(false);
					}

					// A failure triggers one more automatic load only while retries remain, the
					// player is signed in and the board has never connected. A board that has
					// connected once does not retry here.
					if(this._retryConnectCountWhenFail > 0 &&
						GameServiceHelper.isAuthenticated && this.isConnect == false) {
						this._retryConnectCountWhenFail--;

						this.LoadScores();
					}

					return;
				}

				this.playerCount	= playerCount;
				this.datas			= leaderboardDatas;

				// Finds the local player's row by matching GameData.ID; it stays null if the
				// player is not among the returned rows.
				LeaderboardData userData	= null;
				foreach(var item in this.datas) {
					if(GameData.ID == item.Value.ID) {
						userData	= item.Value;
						break;
					}
				}

				// The current entry is shifted into the previous slot before the new one is taken,
				// so the comparison properties see the last two loads.
				this.beforeUserData.Copy(this.userData);
				this.userData.Copy(userData);

				// Rows are rebuilt before _update and STATE_CONNECT are set, so a reader that sees
				// isChange true finds fresh rows.
				this.BuildShow();

				this._update	= true;
				this.state.Set(STATE_CONNECT);

				if(onResult != null) {
					onResult(true);
				}
			});
		}

		/// <summary>
		/// Fills all ten showDatas rows. A player ranked 1 to 9, or unranked, gets the plain top
		/// ten. Otherwise rows 0 to 4 are the top five, row 5 is a "···" separator and rows 6 to 9
		/// run upward from filterRank. For rank 20 with rank 21 present, filterRank is 18 and the
		/// rows show 18 to 21; if 20 is the last rank, filterRank is 17 and the rows show 17 to 20.
		/// </summary>
		private void BuildShow() {
			int index		= 0;
			int contentsCount	= 0;

			if(this.userData.rank < TOTAL_VIEW_RANK_COUNT) {
				this.showSelectUserIndex	= -1;
				this.BuildShow_Add(ref index, ref contentsCount, TOTAL_VIEW_RANK_COUNT);
			}else{
				// TOP 1 ~ 5
				this.showSelectUserIndex	= -1;
				this.BuildShow_Add(ref index, ref contentsCount, TOP_VIEW_RANK_COUNT);
			
				_showData				= this.showDatas[index++];
				_showData.userName		= null;
				_showData.totalLapTime	= "···";
				
				int filterRank;
				if(this.datas.ContainsKey(this.userData.rank + 1)) {
					filterRank	= this.userData.rank - (ELSE_VIEW_RANK_COUNT - 2);
				}else {
					filterRank	= this.userData.rank - (ELSE_VIEW_RANK_COUNT - 1);
				}
				
				this.BuildShow_Add(ref index, ref contentsCount, TOTAL_VIEW_RANK_COUNT, filterRank);
			}

			// Empty
			for(; index < TOTAL_VIEW_RANK_COUNT; index++) {
				_showData	= this.showDatas[index];
				_showData.userName	= null;
				_showData.totalLapTime	= GameServiceHelper.text_leaderboardEmptyTime;
			}

			// True when no score row was written, for example for an empty leaderboard.
			this.isEmptyShow	= (contentsCount == 0);
		}

		/// <summary>
		/// Walks datas in key order, skipping ranks below filterRank, and writes rows until index
		/// reaches indexCount. Both counters advance through the refs, so the caller continues from
		/// where this call stopped.
		/// </summary>
		private void BuildShow_Add(ref int index, ref int contentsCount, int indexCount, int filterRank = 0) {
			List<string> countrys	= GameData.instance.countrys;
			int countrysCount		= GameData.instance.countrys.Count;

			foreach(var item in this.datas) {
				if(item.Value.rank < filterRank) {
					continue;
				}
				
				_showData			= this.showDatas[index];
				_showData.userName	= StringBuilderTool.Empty(_sb).Append(item.Value.rank).Append(". ").Append(item.Value.userName).ToString();
				_showData.totalLapTime	= GameServiceHelper.ToLeaderboardTimeString(item.Value.value);

				switch(GameServiceHelper.gameServiceType) {
				case GameServiceHelper.GameServiceType.TestGameCenter:
				case GameServiceHelper.GameServiceType.GooglePlayGames:
					// Metadata is split on '_'. Fewer than three parts, or a different version
					// prefix, falls back to "World" and "?"; an empty part falls back on its own.
					string[] splitMetadata	= string.IsNullOrEmpty(item.Value.metadata) ? null : item.Value.metadata.Split('_');
					if(splitMetadata == null || splitMetadata.Length < 3 || splitMetadata[0] != LOAD_SCORE_METADATA_VERSION) {
						_showData.country	= "World";
						_showData.class_	= "?";
					}else {
						_showData.country	= splitMetadata[1].Length > 0 ? splitMetadata[1] : "World";
						_showData.class_	= splitMetadata[2].Length > 0 ? splitMetadata[2] : "?";
					}
					break;
				case GameServiceHelper.GameServiceType.ApplGameCenter:
					ulong context		= item.Value.context;
					// Unpacks the bytes written by ReportScore. The country index must fall inside
					// the current country list, so the 255 produced for an unknown country shows
					// "World".
					if((int)(context & 0xFF) != LOAD_SCORE_CONTEXT_VERSION) {
						_showData.country	= "World";
						_showData.class_	= "?";
					}else {
						int countryIndex	= (int)((context >> 8) & 0xFF);
						_showData.country	= (countryIndex >= 0 && countryIndex < countrysCount) ? countrys[countryIndex] : "World";
						_showData.class_	= GameData.IntToClass((int)((context >> 16) & 0xFF));
					}
					break;
				}
				
				if(GameData.ID == item.Value.ID) {
					this.showSelectUserIndex	= index;
				}

				contentsCount++;

				if(++index >= indexCount) {
					break;
				}
			}
		}

		[Serializable]
		public class ShowData {
			public string country;
			public string class_;
			public string userName;
			public string totalLapTime;

			/// <summary>
			/// Pre-allocates size rows so BuildShow only overwrites fields and never allocates
			/// rows.
			/// </summary>
			public static ShowData[] GetArray(int size) {
				ShowData[] array	= new ShowData[size];
				for(int i = 0; i < size; i++) {
					array[i]		= new ShowData();
				}
				return array;
			}
		}
	}
}
