// Stand-in for the in-house Android plug-in (ads, videos and store links). No ad service is reached:
// no interstitial is ever ready, no video advert is available unless a caller sets one, and store
// links go out through Application.OpenURL.
using UnityEngine;

public class AVAdMobManager
{
	static AVAdMobManager instance;
	public static AVAdMobManager Instance { get { return instance ?? (instance = new AVAdMobManager()); } }

	public void CreateAdMobInterstitials() { Debug.Log("AdMob: interstitials requested (no ad service here)"); }
	public void ShowBanner() { Debug.Log("AdMob: banner requested (no ad service here)"); }
	public bool IsAdMobInterstitialReady() { return false; }
	public void ShowAbMobIntersitial() { Debug.Log("AdMob: no interstitial to show"); }
}

public static class AVAndroidInterface
{
	public static class AdColony
	{
		static bool available;
		/// <summary>Sets whether a video advert is there to show; only a test calls it.</summary>
		public static void SetAdAvailable(bool value) { available = value; }
		public static bool adAvailable() { return available; }
		public static void showVideoNoDialog() { Debug.Log("AdColony: video advert shown"); }
	}

	public static class HouseAds
	{
		public static void ShowAppLinkInMarketPlaceWithReferral(string url, string referrer, string slotId)
		{
			Application.OpenURL("market://details?id=" + url + "&referrer=utm_source%3D" + referrer + "%26utm_content%3D" + slotId);
		}

		public static void ShowMoreGamesInMarketPlace() { Application.OpenURL("market://search?q=pub:EVRATRO.COM"); }
	}

	public static void RateGame(string title, string package) { Debug.Log("RateGame " + title + " " + package); }
}
