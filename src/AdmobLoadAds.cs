using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobLoadAds : MonoBehaviour
{
	public AdsManager adsManager;
	private BannerView ad_bannerView; //An admob banner

	[HideInInspector]
	public InterstitialAd ad_interstitial; //An ad_interstitial

	[HideInInspector]
	public RewardBasedVideoAd ad_rewardBasedVideo; //An ad_rewardBasedVideo

	public bool admodInterLoaded;
	public bool admobRewardLoaded;
	public bool admobRewardLoading;

	private bool isRewardWatched;

	// Admob Test Device IDs
	private string[] testDevices = new string[] {"0dbb474fca614149aab6050b8552860e",
		"e164fab1645013e897dcfeb3a4fe8ac8",
		"7003A76E1E482E954437843374AA9D03",
		"00640FCFD2AAE344A676B91BB3F1ED80",
		"E0A2C6572F7CB177F3309B4C792A4B6E",
		"136AFB8B02B65136337AFD640996C5B9",
		"23B75A08A4BDE42B620F4F354CF5B738"};

	public void AdmobRequestBanner (string admob_bannerID, bool showBannerAtBottom)
	{
		print ("AdsLog: Start admob request banner");
		#if UNITY_EDITOR || UNITY_ANDROID
		string ad_unitId = admob_bannerID;
		#elif UNITY_IOS
		string ad_unitId = "ca-app-pub-3940256099942544/2934735716";
		#else
		string ad_unitId = "unexpected_platform";
		#endif

		// 上または下部に表示されます。
		if (showBannerAtBottom) {
			ad_bannerView = new BannerView (ad_unitId, AdSize.Banner, AdPosition.Bottom);
		} else {
			ad_bannerView = new BannerView (ad_unitId, AdSize.Banner, AdPosition.Top);
		}

		AdRequest.Builder builder = new AdRequest.Builder ().AddTestDevice (AdRequest.TestDeviceSimulator);
		foreach (string deviceId in testDevices) {
			builder.AddTestDevice (deviceId);
		}
		AdRequest request = builder.Build ();

		// mobile banner 広告をロードします。
		ad_bannerView.LoadAd (request);


		// ad_bannerView のイベントハンドラを追加します。
		ad_bannerView.OnAdLoaded += HandleOnAdLoaded;
		ad_bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
	}


	public void HandleOnAdLoaded (object sender, EventArgs args)
	{
		print ("AdsLog: Admob banner loaded");
	}

	public void HandleOnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		print ("AdsLog: Admob banner Failed to load: " + args.Message);
	}

	public void AdmobRequestInterstitial (string admob_interID)
	{
		#if UNITY_EDITOR || UNITY_ANDROID
		string ad_unitId = admob_interID;
		#elif UNITY_IPHONE
		string ad_unitId = "ca-app-pub-3940256099942544/4411468910";
		#else
		string ad_unitId = "unexpected_platform";
		#endif

		if (ad_interstitial != null) {
			ad_interstitial.Destroy ();
		}
		ad_interstitial = new InterstitialAd (ad_unitId);


		ad_interstitial.OnAdLoaded += HandleInterstitialLoaded;
		ad_interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		ad_interstitial.OnAdClosed += HandleInterstitialClosed;
		ad_interstitial.OnAdOpening += HandleInterstitialOpening;


		AdRequest.Builder builder = new AdRequest.Builder ().AddTestDevice (AdRequest.TestDeviceSimulator);
		foreach (string deviceId in testDevices) {
			builder.AddTestDevice (deviceId);
		}
		AdRequest request = builder.Build ();
		admodInterLoaded = false;
		print ("AdsLog: Admob Interstitial start load");
		ad_interstitial.LoadAd (request);
	}

	public void HandleInterstitialLoaded (object sender, EventArgs args)
	{
		print ("AdsLog: Admob Interstitial loaded");
		admodInterLoaded = true;
	}

	public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		print ("AdsLog: Admob Interstitial Failed to load: " + args.Message);
		admodInterLoaded = false;
	}


	private void HandleInterstitialClosed (object sender, EventArgs args)
	{
		print ("AdsLog: Admob Interstitial Closed");
		admodInterLoaded = false;
		adsManager.InterRequest ();
		adsManager.HandleCloseInterAds ();
	}

	private void HandleInterstitialOpening (object sender, EventArgs args)
	{
		print ("AdsLog: Admob Interstitial Opening");
	}



	public void AdmobRequestRewardedVideo(string admob_rewardID)
	{

		if (ad_rewardBasedVideo == null) {
			ad_rewardBasedVideo = RewardBasedVideoAd.Instance;
			// Register for ad events.
			ad_rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
			ad_rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
			ad_rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
			ad_rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
			ad_rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			ad_rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			ad_rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		}
		#if UNITY_EDITOR || UNITY_ANDROID
		string ad_unitId = admob_rewardID;
		#elif UNITY_IPHONE
		string ad_unitId = "ca-app-pub-3940256099942544/1712485313";
		#else
		string ad_unitId = "unexpected_platform";
		#endif

		AdRequest.Builder builder = new AdRequest.Builder ();
		foreach (string deviceId in testDevices) 
		{
			builder.AddTestDevice (deviceId);
		}
		AdRequest request = builder.Build ();
		ad_rewardBasedVideo.LoadAd (request, ad_unitId);
	}


	public void HandleRewardBasedVideoLoaded (object sender, EventArgs args)
	{
		admobRewardLoaded = true;
		print ("AdsLog: Admob HandleRewardBasedVideoLoaded event received");
		admobRewardLoading = false;
	}

	public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		admobRewardLoaded = false;
		admobRewardLoading = false;
		print (
			"AdsLog: Admob HandleRewardBasedVideoFailedToLoad event received with message: "
			+ args.Message);
	}

	public void HandleRewardBasedVideoOpened (object sender, EventArgs args)
	{
		print ("AdsLog: Admob HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted (object sender, EventArgs args)
	{
		print ("AdsLog: Admob HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed (object sender, EventArgs args)
	{
		print ("AdsLog: Admob HandleRewardBasedVideoClosed event received");
		if (isRewardWatched) {
			RewardRecieved ();
		} else {
			DismissReward ();
		}

	}

	public void HandleRewardBasedVideoRewarded (object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		print (
			"HandleRewardBasedVideoRewarded event received for "
			+ amount.ToString () + " " + type);

		isRewardWatched = true;


	}

	public void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args)
	{
		print ("HandleRewardBasedVideoLeftApplication event received");
	}


	public void AdmobShowInterAds ()
	{
		ad_interstitial.Show ();
		admodInterLoaded = false;
		PlayerPrefsX.SetLong ("time_show_ads", GlobalCountDown.currentTimeMillis ());
	}

	public void admodShowReward ()
	{
		ad_rewardBasedVideo.Show ();
		admobRewardLoaded = false;
	}

	public void RewardRecieved ()
	{
		isRewardWatched = false;
		adsManager.RewardRecieved ();
	}

	public void DismissReward ()
	{		
		adsManager.DismissReward ();	
	}



}
