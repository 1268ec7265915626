// Stand-ins for the ad services (Unity Ads, Chartboost, ADG, AdMob): nothing is shown; each call prints
// one line "[service] what" so that a run shows it, and the callbacks come back as the services' would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	// Supported, and ready once initialized; a shown video is always watched to the end.
	public static class Advertisement
	{
		static bool initialized;
		public static bool isSupported => true;
		public static bool allowPrecache;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			Debug.Log("[unity ads] initialized " + gameId);
		}

		public static bool IsReady(string zoneId) => initialized;

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("[unity ads] video shown in " + zoneId);
			// The callback runs before Show returns, and options.pause is ignored, whereas Unity
			// Ads reports the result only after the video closes.
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

namespace ChartboostSDK
{
	public enum CBImpressionError { Internal, NoAdFound }

	public class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public static CBLocation locationFromName(string name) => new CBLocation(name);
		public override string ToString() => name;
	}

	// A location is cached until its ad is shown.
	public static class Chartboost
	{
		static readonly HashSet<string> rewarded = new HashSet<string>(), interstitials = new HashSet<string>();

		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

		public static void cacheRewardedVideo(CBLocation location)
		{
			rewarded.Add(location.ToString());
			didCacheRewardedVideo?.Invoke(location);
		}

		public static void cacheInterstitial(CBLocation location)
		{
			interstitials.Add(location.ToString());
			didCacheInterstitial?.Invoke(location);
		}

		public static bool hasRewardedVideo(CBLocation location) => rewarded.Contains(location.ToString());
		public static bool hasInterstitial(CBLocation location) => interstitials.Contains(location.ToString());

		public static void showRewardedVideo(CBLocation location)
		{
			Debug.Log("[chartboost] rewarded video shown at " + location);
			rewarded.Remove(location.ToString());
			// Completion, always with a reward of 1, fires before showRewardedVideo returns,
			// whereas Chartboost reports it after the video is watched.
			didCompleteRewardedVideo?.Invoke(location, 1);
		}

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("[chartboost] interstitial shown at " + location);
			interstitials.Remove(location.ToString());
		}
	}
}

public static class ADGUnitySDK_BN
{
	public static string AndroidLocationID, IOSLocationID, AdType, Horizontal, Vertical;
	public static double Scale;
	public static int Width, Height;
	public static bool IsIOSEasyPosition;

	public static void initADG() => Debug.Log("[adg] banner shown (" + AdType + ", " + Vertical + ")");
	public static void hideADG() => Debug.Log("[adg] banner hidden");
	public static void finishADG() => Debug.Log("[adg] banner finished");
}

public static class ADGUnitySDK_IS
{
	public static string AndroidInterLocationID, IOSInterLocationID;
	public static int BackgroundType, CloseButtonType, Span;
	public static bool IsPercentage, IsPreventAccidentClick;

	public static void initInterADG() => Debug.Log("[adg] interstitial set up");
	public static void loadInterADG() => Debug.Log("[adg] interstitial loaded");
	public static void showInterADG() => Debug.Log("[adg] interstitial shown");
	public static void finishADG() => Debug.Log("[adg] interstitial finished");
}

public class InterstitialAd
{
	bool loaded;
	public bool IsLoaded() => loaded;
	internal void Load() => loaded = true;
	/// <summary>
	/// Only a line is logged; no ad is shown and loaded stays true afterwards.
	/// </summary>
	public void Show() => Debug.Log("[admob] interstitial shown");
}

// The scene's object named "AdMobManager".
public class AdMobManager : MonoBehaviour
{
	public static InterstitialAd interstitial = new InterstitialAd();

	public void RequestBanner() => Debug.Log("[admob] banner requested");
	public void DestroyBannar() => Debug.Log("[admob] banner removed");

	public void RequestInterstitial()
	{
		interstitial.Load();
		Debug.Log("[admob] interstitial requested");
	}
}
