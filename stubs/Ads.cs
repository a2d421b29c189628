// Stand-ins for the ad SDKs (Unity Ads, AdMob, Heyzap, Chartboost, the Audience Network
// interstitial) and the ad ids: no network. An interstitial is ready after its initialise, load or
// fetch call until it is shown; each ad shown is written to AdLog.shown.
using System.Collections.Generic;
using UnityEngine;

public static class AdLog {
	public static List<string> shown = new List<string> ();
}

public static class Adpack {
	public const string Unity_ID = "unity-ads-id";
	public const string AD_MOB_ID = "admob-id";
	public const string AD_MOB_INTERSTITIAL_ID = "admob-interstitial-id";
}

public class InterstitialAdTest : MonoBehaviour {
	bool loaded;

	public void LoadInterstitial () { loaded = true; }

	public void ShowInterstitial () {
		if (loaded) AdLog.shown.Add ("Audience Network");
		loaded = false;
	}
}

namespace UnityEngine.Advertisements {

	public static class Advertisement {
		static bool ready;

		/// <summary>
		/// Makes an ad ready at once and ignores the id, unlike Unity Ads, which fetches ads over
		/// the network before IsReady turns true.
		/// </summary>
		public static void Initialize (string id) { ready = true; }
		public static bool IsReady () { return ready; }

		public static void Show () {
			if (ready) AdLog.shown.Add ("Unity Ads");
			ready = false;
		}
	}
}

namespace admob {

	public enum AdSize { SmartBanner }
	public enum AdPosition { TOP_CENTER }

	public class Admob {
		static Admob instance = new Admob ();
		bool ready;

		public static Admob Instance () { return instance; }
		public void initAdmob (string id, string interstitialId) { }
		public void loadInterstitial () { ready = true; }
		public bool isInterstitialReady () { return ready; }

		public void showInterstitial () {
			if (ready) AdLog.shown.Add ("AdMob");
			ready = false;
		}

		public void showBannerRelative (AdSize size, AdPosition position, int margin, string name) { AdLog.shown.Add ("AdMob banner"); }
		public void removeBanner (string name) { AdLog.shown.Add ("AdMob banner removed"); }
	}
}

namespace Heyzap {

	public static class HeyzapAds {
		public const int FLAG_NO_OPTIONS = 0;
		public static void Start (string publisherId, int flags) { }
	}

	public static class HZInterstitialAd {
		static bool available;

		public static void fetch (string tag) { available = true; }
		public static bool IsAvailable () { return available; }

		public static void Show () {
			if (available) AdLog.shown.Add ("Heyzap");
			available = false;
		}
	}
}

namespace ChartboostSDK {

	public enum CBLocation { HomeScreen }

	public static class Chartboost {
		public static void showInterstitial (CBLocation location) { AdLog.shown.Add ("Chartboost"); }
	}
}
