/*
 * Holds one shared object for AdMob banner, interstitial and rewarded video ads, created lazily on
 * first access to Instance. RequestAdmobInit or RequestRewardBasedVideo must run before pushAds,
 * madiationIsLoaded or InterstitialShow, which use the ad fields without null checks. Closing an
 * interstitial only sets a flag. InterstitialDestroy then discards the closed ad and loads a new
 * one. Rewarded video events reach the GameManager registered through setVideoSdkCallbackListener
 * as mediationVideoFinishedCallBack(0) on reward and (1) on close.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class GameSceneSingleton {

	static GameSceneSingleton mInstance;
	public int gameStatus = 0;
	private InterstitialAd interstitial;
	private AdRequest request;
	private BannerView bannerView;
	private bool is_close_interstitial;
	private RewardBasedVideoAd rewardBasedVideo;
	public GameManager gameSceneControlls;
	

	/// <summary>
	/// コンストラクタ
	/// </summary>
	private GameSceneSingleton () {
	}

	/// <summary>
	/// GameSceneSingletonクラスのインスタンスへのアクセス
	/// </summary>
	public static GameSceneSingleton Instance {
		get {
			if (mInstance == null)
			{
				mInstance = new GameSceneSingleton();
			}
			return mInstance;
		}
	}

	// ゲームステータスを設定する
	public void setGameStatus(int st)
	{
		gameStatus = st;
	}
	// ADMOBのバナー広告をリクエストする
	public void RequestBanner()
	{
		string bannerId = Constant.SDK_ADMOB_BANNER_UNIT_ID;

		bannerView = new BannerView (bannerId,AdSize.Banner, AdPosition.BottomRight);

		AdRequest request = new AdRequest.Builder()
			.AddTestDevice( AdRequest.TestDeviceSimulator )
			.AddTestDevice( "TEST_DEVICE_ID_1" )
			.Build();

		bannerView.LoadAd(request);

		// The banner loads hidden and appears only after BannerShow.
		bannerView.Hide();

	}

	public void BannerHide()
	{
		if (bannerView != null)
		{
			bannerView.Hide();
		}
	}

	public void BannerShow()
	{
		if (bannerView != null)
		{
			bannerView.Show();
		}
	}
	// ADMOBのインタースティショナル広告をリクエストする
	public void RequestAdmobInit()
	{
		string interstitialId = Constant.SDK_ADMOB_INSTI_UNIT_ID;

		// On the first call the flag is false and interstitial is null, so nothing is destroyed.
		// Later, a closed ad is destroyed before being replaced.
		if (is_close_interstitial)
		{
			interstitial.Destroy();	
		}

		AdRequest request = new AdRequest.Builder()
			.AddTestDevice( AdRequest.TestDeviceSimulator )
			.AddTestDevice( "TEST_DEVICE_ID_1" )
			.AddTestDevice( "TEST_DEVICE_ID_2" )			
			.Build();
		
		interstitial = new InterstitialAd(interstitialId);
		interstitial.LoadAd(request);
		interstitial.OnAdClosed += HandleAdClosed;

		is_close_interstitial = false;

		// This also sets up AppLovin and loads rewarded video with the same request object. Unlike
		// RequestRewardBasedVideo, its handlers are only added, never removed first.
		AppLovin.SetSdkKey(Constant.SDK_APPLOVIN_API_KEY);
		AppLovin.InitializeSdk();

		string adUnitId = Constant.SDK_ADMOB_VIDEO_REWARD_AD_UNIT_ID;
				
		//   Get singleton reward based video ad reference.
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		rewardBasedVideo.LoadAd(request, adUnitId);
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoRewardedClosed;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoRewardedFailed;
	}

	// ADMOBのインタースティショナル広告をリクエストする
	public void RequestInterstitial()
	{
		string interstitialId = Constant.SDK_ADMOB_INSTI_UNIT_ID;


		// Any held ad is destroyed, closed or not, before a new one is created and loaded.
		if (interstitial != null)
		{
			interstitial.Destroy();	
		}
		interstitial = new InterstitialAd(interstitialId);

		AdRequest request = new AdRequest.Builder()
			.AddTestDevice( AdRequest.TestDeviceSimulator )
			.AddTestDevice( "TEST_DEVICE_ID_1" )
			.AddTestDevice( "TEST_DEVICE_ID_2" )			
			.Build();
		interstitial.LoadAd(request);
		interstitial.OnAdClosed += HandleAdClosed;
		is_close_interstitial = false;
	}
	private void HandleAdClosed(object sender, EventArgs e){
		is_close_interstitial = true;
	}
	public void InterstitialDestroy()
	{
		// RequestInterstitial then destroys any ad still held, so every call ends with a fresh ad
		// loading.
		if (is_close_interstitial)
		{
			interstitial.Destroy();	
			interstitial = null;
		}
		RequestInterstitial ();
	}
	public void InterstitialShow()
	{
		// Shows only once loading has finished; otherwise the call does nothing.
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}	
	}
	// ADMOBの報酬動画広告をリクエストする
	public void RequestRewardBasedVideo()
	{
		AppLovin.SetSdkKey(Constant.SDK_APPLOVIN_API_KEY);
		AppLovin.InitializeSdk();

		string adUnitId = Constant.SDK_ADMOB_VIDEO_REWARD_AD_UNIT_ID;
		
		// Get singleton reward based video ad reference.
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		AdRequest request = new AdRequest.Builder()
			.AddTestDevice( AdRequest.TestDeviceSimulator )
			.AddTestDevice( "TEST_DEVICE_ID_1" )
			.AddTestDevice( "TEST_DEVICE_ID_2" )						
			.Build();
					
		rewardBasedVideo.LoadAd(request, adUnitId);

		// 共有のインスタンスなので登録し直す (二重登録で報酬が重複しないように)
		rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoRewardedClosed;
		rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoRewardedFailed;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoRewardedClosed;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoRewardedFailed;
	}

	public void setVideoSdkCallbackListener(GameManager controller)
	{
		gameSceneControlls = controller;		
	}

	public void pushAds()
	{
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		} 
	}

	public bool madiationIsLoaded()
	{
		return rewardBasedVideo.IsLoaded();
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		// Unity's bool conversion treats a destroyed GameManager as false, so callbacks stop once
		// that manager is gone.
		if (gameSceneControlls)
		{
			gameSceneControlls.mediationVideoFinishedCallBack(0);
		}
	}
	private void HandleRewardBasedVideoRewardedClosed(object sender, EventArgs args)
	{

		if (gameSceneControlls)
		{
			gameSceneControlls.mediationVideoFinishedCallBack(1);
		}
	}

	/// <summary>
	/// Load failures are not acted on here.
	/// </summary>
	private void HandleRewardBasedVideoRewardedFailed(object sender, AdFailedToLoadEventArgs args)
	{	}
}
