// Stand-in for the IGAWorks Android plugin (no device here): records every call in DebugCalls and holds the deep-link delegate, which the player's "deeplink JSON" invokes as a tapped LiveOps link does.
using System;
using System.Collections.Generic;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		/// <summary>Test hook: every call made, in order, as "Group.method(args)", e.g. "Adbrix.buy(oil)".</summary>
		public static readonly List<string> DebugCalls = new List<string>();

		/// <summary>Set by the game; the player invokes it with a deep-link JSON string.</summary>
		public static Action<string> OnReceiveDeeplinkData;

		static void Record(string call, params object[] args)
		{
			DebugCalls.Add(call + "(" + string.Join(", ", args) + ")");
		}

		public static void InitPlugin() { Record("InitPlugin"); }

		public static class Common
		{
			public static void startApplication() { Record("Common.startApplication"); }
			public static void setUserId(string userId) { Record("Common.setUserId", userId); }
			public static void startSession() { Record("Common.startSession"); }
			public static void endSession() { Record("Common.endSession"); }
		}

		public static class LiveOps
		{
			public static void setNotificationIconStyle(string smallIcon, string largeIcon, string smallIconBackgroundARGB) { Record("LiveOps.setNotificationIconStyle", smallIcon, largeIcon, smallIconBackgroundARGB); }
			public static void initialize(string gcmSenderId) { Record("LiveOps.initialize", gcmSenderId); }
			public static void enableService(bool enable) { Record("LiveOps.enableService", enable); }
			public static void requestPopupResource() { Record("LiveOps.requestPopupResource"); }
			public static void showPopUp(string spaceKey) { Record("LiveOps.showPopUp", spaceKey); }
			public static void destroyPopup() { Record("LiveOps.destroyPopup"); }
			public static void resume() { Record("LiveOps.resume"); }
		}

		public static class Adbrix
		{
			public static void firstTimeExperience(string name) { Record("Adbrix.firstTimeExperience", name); }
			public static void retention(string name) { Record("Adbrix.retention", name); }
			public static void buy(string name) { Record("Adbrix.buy", name); }
		}

		public static class Promotion
		{
			public static void showAD(string name) { Record("Promotion.showAD", name); }
		}
	}
}
