/*
 * Wraps Audience Network banner, interstitial and rewarded video for AdsManager. Each load method
 * creates a new ad object, registers it with this GameObject, assigns callbacks and then calls
 * LoadAd. The callbacks set loaded flags that AdsManager reads before it shows an ad. Failures
 * fall back to Admob: the interstitial falls back at once, the banner only after more than three
 * errors. Closing an interstitial hands control back through AdsManager.HandleCloseInterAds.
 */
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

public class FacebookLoadAds : MonoBehaviour
{
    public AdsManager adsManager;
    private AdView Fbbanner;

    public InterstitialAd fbInterstitialAd;
    public bool fbInterLoaded;
    private RewardedVideoAd fbrewardedVideoAd;
    public bool fbrewardIsLoaded;

    /// <summary>
    /// Static, so the banner error count is shared by every instance and carries across banner
    /// requests. No shown code resets it, so once it passes three, every later banner error
    /// triggers the Admob fallback.
    /// </summary>
    private static int ntry;

    private string[] testDevicesFB = new string[]
    {
        "2cb2d0b53ff2a68aae4beffdc10467e3", 
        "ea46de0a-1ca8-4a3d-a06d-6ef0649de898"
    };

    public void FbBannerRequest(string fb_bannerID, bool showBannerAtBottom)
    {
        // The top or bottom choice is applied only when the banner is shown, after it loads.
        Fbbanner = new AdView(fb_bannerID, AdSize.BANNER_HEIGHT_50);

        foreach (string deviceId in testDevicesFB)
        {
            AdSettings.AddTestDevice(deviceId);
        }

        Fbbanner.Register(gameObject);
        Fbbanner.AdViewDidLoad = () =>
        {
            print("AdsLog: FB banner loaded");
            if (showBannerAtBottom)
            {
                Fbbanner.Show(AdPosition.BOTTOM);
            }
            else
            {
                Fbbanner.Show(AdPosition.TOP);
            }
        };

        Fbbanner.AdViewDidFailWithError = (error) =>
        {
            // Example: errors one to three only log. The fourth makes ntry 4, which disposes this
            // banner and requests an Admob banner instead.
            ntry += 1;
            print("AdsLog: FB banner load error " + ntry);
            if (ntry > 3)
            {
                Fbbanner.Dispose();
                adsManager.AdmobRequestBanner();
            }
        };

        Fbbanner.LoadAd();
    }

    public void FbLoadInterstitial(string fb_interID)
    {
        // The previous interstitial is disposed before its field is replaced.
        if (fbInterstitialAd != null)
        {
            fbInterstitialAd.Dispose();
        }
        fbInterstitialAd = new InterstitialAd(fb_interID);
        fbInterstitialAd.Register(gameObject);

        fbInterstitialAd.InterstitialAdDidLoad = () =>
        {
            print("AdsLog: FB Interstitial ad loaded.");
            fbInterLoaded = true;
        };

        fbInterstitialAd.InterstitialAdDidFailWithError = (error) =>
        {
            print("AdsLog: FB Interstitial failed to load with error: " + error);
            // Falls back to Admob at once. fbInterLoaded stays false, so ShowInter moves on to
            // check the Admob interstitial.
            adsManager.AdmobRequestInterstitial();
        };

        fbInterstitialAd.InterstitialAdWillLogImpression = () =>
        {
            print("AdsLog: FB Interstitial logged impression.");
        };

        fbInterstitialAd.InterstitialAdDidClose = () =>
        {
            print("AdsLog: FB Interstitial Close.");
            adsManager.HandleCloseInterAds();
        };

        // Cleared before LoadAd so that ShowInter cannot show the new ad before it has loaded.
        fbInterLoaded = false;
        fbInterstitialAd.LoadAd();
    }

    public void FBLoadRewardedVideo(string fb_rewardID)
    {
        fbrewardedVideoAd = new RewardedVideoAd(fb_rewardID);
        fbrewardedVideoAd.Register(gameObject);

        fbrewardedVideoAd.RewardedVideoAdDidLoad = () =>
        {
            Debug.Log("RewardedVideo ad loaded.");
            fbrewardIsLoaded = true;
        };

        fbrewardedVideoAd.RewardedVideoAdDidFailWithError = (error) =>
        {
            Debug.Log("RewardedVideo ad failed to load with error: " + error);
        };

        fbrewardedVideoAd.RewardedVideoAdWillLogImpression = () =>
        {
            Debug.Log("RewardedVideo ad logged impression.");
        };

        fbrewardedVideoAd.RewardedVideoAdDidClick = () =>
        {
            Debug.Log("RewardedVideo ad clicked.");
        };

        fbrewardedVideoAd.LoadAd();
    }

    public void FbShowInterstitial()
    {
        fbInterstitialAd.Show();
        fbInterLoaded = false;
        // Records the show time that ShowInter compares against its frequency cap.
        PlayerPrefsX.SetLong("time_show_ads", GlobalCountDown.currentTimeMillis());
    }

    public void FbShowRewardedVideo()
    {
        fbrewardedVideoAd.Show();
        // Cleared on show so that ShowReward does not pick the same video again.
        fbrewardIsLoaded = false;
    }
}
