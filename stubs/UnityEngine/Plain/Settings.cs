// Stand-in for UnityEngine's QualitySettings, RenderSettings and SystemInfo (the engine is absent here): settings are stored and change nothing; the device answers fixed plain values.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int qualityLevel;
		public static int vSyncCount = 1;
		public static void SetQualityLevel(int index) { qualityLevel = index; }
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "0f1e2d3c-4b5a-6978-8796-a5b4c3d2e1f0"; } }
	}
}
