/*
 * Holds the game's shared constants for growth size, the spans over which needs decay, scale
 * limits, sharing and analytics.
 */
using UnityEngine;

namespace GrowPackage {
	public class GrowDefine : MonoBehaviour {

		public static string SHARE_MESSAGE = "大象养成中。";
		public static string SHARE_URL = "https://share.example/app";
		public static string IOS_APP_ID = "YOUR_IOS_APP_ID";
		public static string ANDROID_APP_ID = "YOUR_ANDROID_APP_ID";

		public static string DEFAULT_NAME = "你的象儿子";
		public static float ONEDAY_TIME = 86400f;

		public static float SIZE_MAX = 6000f;
		public static float SIZE_MIN = 1500f;
		/// <summary>
		/// Static initializers run in textual order, so ONEDAY_TIME must stay above this line: 365
		/// × 86400 gives 31,536,000. If ONEDAY_TIME were declared below, it would read 0 here.
		/// </summary>
		public static float SIZE_SPAN = 365f * ONEDAY_TIME;
		public static string SIZE_UNIT = "kg";

		public static float FULLNESS_SPAN = 5f * ONEDAY_TIME;
		public static float CLEANESS_SPAN = 5f * ONEDAY_TIME;
		
		public static float SCALE_MAX = 1.5f;
		public static float SCALE_MIN = 0.5f;

		public static string ANALYTICS_PROFILE_ID = "YOUR_ANALYTICS_PROFILE_ID";
		public static string ANALYTICS_APP_NAME = "大象养成";
		public static string ANALYTICS_APP_VERSION = "1";

		/// <summary>
		/// Built once, when the type is initialized, from ANDROID_APP_ID, which must be declared
		/// above this line.
		/// </summary>
		public static string STORE_URL = "https://play.google.com/store/apps/details?id=" + ANDROID_APP_ID;

	}

}
