// Stand-in for UnityEngine's Gizmos and GL (the engine is absent here): the colour is kept, nothing is drawn and no plugin is called.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color = new Color(1f, 1f, 1f, 1f);
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class GL
	{
		public static void IssuePluginEvent(int eventID) { }
	}
}
