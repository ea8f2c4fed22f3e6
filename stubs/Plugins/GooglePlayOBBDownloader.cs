// Stand-in for the Google Play expansion-file (OBB) downloader plugin: this is not Android, so there is nothing to fetch.
public static class GooglePlayOBBDownloader
{
	public static bool isAndroid { get { UnityEngine.Debug.Log("GooglePlayOBBDownloader: not Android, no expansion file"); return false; } }
	public static string GetExpansionFilePath() { return null; }
	public static string GetMainOBBPath(string expansionFilePath) { return null; }
	public static void FetchOBB() { }
}
