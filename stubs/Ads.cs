// Stand-in for the ad services (Google Mobile Ads and AppLovin): no network and nothing paid.
// LoadAd makes an ad loaded; Show prints that it is shown and, for the rewarded video, raises
// OnAdRewarded and then OnAdClosed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize { public static readonly AdSize Banner = new AdSize(); }
	public enum AdPosition { Top, Bottom, BottomRight }
	public class Reward : EventArgs { public string Type = "reward"; public double Amount = 1; }
	public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";
		public readonly List<string> TestDevices = new List<string>();
		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string deviceId) { request.TestDevices.Add(deviceId); return this; }
			public AdRequest Build() { return request; }
		}
	}

	public class BannerView
	{
		readonly string unitId;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { unitId = adUnitId; }
		public void LoadAd(AdRequest request) { Debug.Log("[Ads] banner loaded " + unitId); }
		public void Show() { Debug.Log("[Ads] banner shown"); }
		public void Hide() { Debug.Log("[Ads] banner hidden"); }
		public void Destroy() { Debug.Log("[Ads] banner destroyed"); }
	}

	public class InterstitialAd
	{
		readonly string unitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;
		public InterstitialAd(string adUnitId) { unitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		/// <summary>
		/// Only logs, and OnAdClosed is never raised. The real interstitial raises it when the user
		/// closes the ad.
		/// </summary>
		public void Show() { Debug.Log("[Ads] interstitial shown " + unitId); }
		public void Destroy() { loaded = false; }
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
		bool loaded;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		/// <summary>
		/// Raises OnAdRewarded and then OnAdClosed at once and leaves the ad loaded. The real SDK
		/// plays the video first and needs a new LoadAd after each showing.
		/// </summary>
		public void Show()
		{
			Debug.Log("[Ads] rewarded video shown");
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
		/// <summary>Stand-in: a new process's SDK, with no ad and no listener.</summary>
		public static void StandInReset() { Instance = new RewardBasedVideoAd(); }
	}
}

public static class AppLovin
{
	public static void SetSdkKey(string key) { }
	public static void InitializeSdk() { Debug.Log("[Ads] AppLovin initialized"); }
}
