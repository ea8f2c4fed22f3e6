/*
 * Static front for GooglePlayGames.GooglePlayGamesHelper.instance: every account, achievement,
 * leaderboard and cloud call here forwards to that singleton, so game code never touches the
 * helper directly. It also holds the dialog texts, image names and tint that the UI shows for
 * login, leaderboard and cloud outcomes. Asynchronous calls hand the caller's callback to the
 * helper unchanged, so results arrive exactly as the helper reports them. Leaderboard times are
 * formatted through ResultBoard.LapTime so they read the same as the in-game result board.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameServiceHelper {
	public enum GameServiceType {
		TestGameCenter,
		GooglePlayGames,
		ApplGameCenter
	}

	/// <summary>
	/// Fixed to GooglePlayGames, so code that branches on this value only ever takes that path; the
	/// other enum members are never returned here.
	/// </summary>
	public static GameServiceType gameServiceType {
		get { return GameServiceType.GooglePlayGames; }
	}
	public static bool isAuthenticated {
		get { return GooglePlayGames.GooglePlayGamesHelper.instance.isAuthenticated; }
	}
	public static string ID {
		get { return GooglePlayGames.GooglePlayGamesHelper.instance.ID; }
	}
	public static string userName {
		get { return GooglePlayGames.GooglePlayGamesHelper.instance.userName; }
	}
	public static Texture2D userImage {
		get { return GooglePlayGames.GooglePlayGamesHelper.instance.userImage; }
	}
	public static bool isLoadScoresRequestProcess {
		get { return GooglePlayGames.GooglePlayGamesHelper.instance.isLoadScoresRequestProcess; }
	}

	public static string text_login1 {
		get { return "If you do not log in to Google Play Games,\nyou can not share the world record.\nDo you want to continue?"; }
	}
	public static string text_login2 {
		get { return "You can use the Google Play Games must login."; }
	}
	public static string text_leaderboard1 {
		get { return "It failed to connect to Google Leaderboard.\nPlease try again later."; }
	}
	public static string text_leaderboard2 {
		get { return "It is connected to Google Leaderboard.\nPlease wait."; }
	}
	public static string text_leaderboard3 {
		get { return "Record the score on Google Leaderboard.\nPlease wait."; }
	}
	public static string text_leaderboard4 {
		get { return "You can not record the scores on Google Leaderboard.\nTry again?\n(Check the status of your network)"; }
	}
	public static string text_leaderboard5 {
		get { return "An unknown error has not record the score on Google Leaderboard."; }
	}
	public static string text_saveCloud1 {
		get { return "Google Cloud Save"; }
	}
	public static string text_saveCloud2 {
		get { return "It was stored in the Google Cloud."; }
	}
	public static string text_saveCloud3 {
		get { return "Save to Google Cloud failed."; }
	}
	public static string text_loadCloud1 {
		get { return "Google Cloud Load"; }
	}
	public static string text_loadCloud2 {
		get { return "There is no data to be loaded from the Google Cloud."; }
	}
	public static string text_loadCloud3 {
		get { return "Load from Google Cloud has failed."; }
	}
	/// <summary>
	/// Blank time text with underscores in place of digits, for use where there is no score to
	/// format.
	/// </summary>
	public static string text_leaderboardEmptyTime {
		get { return "__:__.___"; }
	}
	/// <summary>
	/// Returned as names, not textures, so callers must resolve them to assets themselves.
	/// </summary>
	public static string image_service {
		get { return "GooglePlayGames - games controller (512)"; }
	}
	/// <summary>
	/// Black with alpha 179, with channels given to ColorTool.IntColor as integers.
	/// </summary>
	public static Color image_color_service {
		get { return ColorTool.IntColor(0, 0, 0, 179); }
	}
	public static string image_leaderboard {
		get { return "GooglePlayGames - games leaderboards (512)"; }
	}

	/// <summary>
	/// Forwards to the helper's own Initialize; none of the other calls here invoke it, so callers
	/// are responsible for the order.
	/// </summary>
	public static void Initialize() {
		GooglePlayGames.GooglePlayGamesHelper.instance.Initialize();
	}
	/// <summary>
	/// onResult is passed straight to the helper, so when it fires, and whether it fires at all, is
	/// decided there.
	/// </summary>
	public static void Login(Action<bool> onResult) {
		GooglePlayGames.GooglePlayGamesHelper.instance.Login(onResult);
	}
	public static void Logout() {
		GooglePlayGames.GooglePlayGamesHelper.instance.Logout();
	}
	/// <summary>
	/// The ID and flag go through as they are; this layer adds no checks on either.
	/// </summary>
	public static void SetAchievement(string achievementID, bool achievement, Action<bool> onResult) {
		GooglePlayGames.GooglePlayGamesHelper.instance.SetAchievement(achievementID, achievement, onResult);
	}
	public static void ShowAchievementsUI() {
		GooglePlayGames.GooglePlayGamesHelper.instance.ShowAchievementsUI();
	}
	/// <summary>
	/// The float score is passed unconverted; the helper decides how it maps to the board's values.
	/// </summary>
	public static void ReportScore(float score, string board, Action<bool> onResult) {
		GooglePlayGames.GooglePlayGamesHelper.instance.ReportScore(score, board, onResult);
	}
	public static void ReportScore(float score, string board, string metadata, UInt64 context, Action<bool> onResult) {
		GooglePlayGames.GooglePlayGamesHelper.instance.ReportScore(score, board, metadata, onResult);
	}
	public static void CancelLoadScoresRequest() {
		GooglePlayGames.GooglePlayGamesHelper.instance.CancelLoadScoresRequest();
	}
	/// <summary>
	/// Results come back as a success flag, a UInt64 value and a SortedDictionary keyed by int, so
	/// iterating the rows visits keys in ascending order.
	/// </summary>
	public static void LoadScoresRequest(string leaderboardID, int topScoresRowCount, int playerCenteredRowCount, Action<bool, UInt64, SortedDictionary<int, LeaderboardData>> onResult) {
		GooglePlayGames.GooglePlayGamesHelper.instance.LoadScoresRequest(leaderboardID, topScoresRowCount, playerCenteredRowCount, onResult);
	}
	/// <summary>
	/// Same arguments and result shape as LoadScoresRequest, but routed to the helper's LoadScores.
	/// </summary>
	public static void LoadScores(string leaderboardID, int topScoresRowCount, int playerCenteredRowCount, Action<bool, UInt64, SortedDictionary<int, LeaderboardData>> onResult) {
		GooglePlayGames.GooglePlayGamesHelper.instance.LoadScores(leaderboardID, topScoresRowCount, playerCenteredRowCount, onResult);
	}
	public static void ShowLeaderboardUI() {
		GooglePlayGames.GooglePlayGamesHelper.instance.ShowLeaderboardUI();
	}
	/// <summary>
	/// The byte array goes to the helper as it is; turning game state into bytes is the caller's
	/// job.
	/// </summary>
	public static void SaveCloud(string filename, byte[] datas, Action<bool> onResult) {
		GooglePlayGames.GooglePlayGamesHelper.instance.SaveCloud(filename, datas, onResult);
	}
	/// <summary>
	/// The callback gets a success flag and the bytes read; text_loadCloud2 and text_loadCloud3
	/// hold the messages for the no-data and failed cases.
	/// </summary>
	public static void LoadCloud(string filename, Action<bool, byte[]> onResult) {
		GooglePlayGames.GooglePlayGamesHelper.instance.LoadCloud(filename, onResult);
	}
	/// <summary>
	/// Delegates to ResultBoard.LapTime.ToString so leaderboard times match the format used in
	/// results.
	/// </summary>
	public static string ToLeaderboardTimeString(float time) {
		return ResultBoard.LapTime.ToString(time);
	}
}
