/*
 * Holds static identifier strings for ads, analytics and app settings, shared across the program
 * and null until something assigns them.
 */
using UnityEngine;

namespace SelteMex{
	public class AdIDs{

		public static string AdmobBannerID;
		public static string AdmobInterID;
		public static string LeadboltAppTrackerID;
		public static string HeyZapPublisherKey;
		public static string FlurryID;
		public static string PackageName;
		public static string GoogleAnalyticsID;
		public static string AppName;
		public static string AppBundleID;
		public static string UnityAdID;

	}
}
