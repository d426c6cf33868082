/*
 * Chooses and drives the ad networks for the scene. On Start it seeds Firebase Remote Config
 * defaults and copies the values into fields, then starts an asynchronous fetch; if that fetch
 * succeeds, a JSON "ads" value overwrites those fields. Two seconds after Start it requests a
 * banner and an interstitial from the network named by adsCat. The show methods try Facebook, then
 * Admob, then Unity Ads, and request a new load when none is ready. Close and reward callbacks
 * from the per-network components come back here and are passed on to the ScenePlayController on
 * the "ScenePlay" object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.RemoteConfig;
using LitJson;
using UnityEngine;
using UnityEngine.Advertisements;


public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Ad unit IDs for each network. They are first read from Remote Config and are replaced from
    /// the "ads" JSON when a fetch succeeds.
    /// </summary>
    private string admob_bannerID;
    private string admob_interID;
    private string admob_rewardID;
    /// <summary>
    /// Minimum gap in milliseconds between interstitials, checked in ShowInter against the stored
    /// "time_show_ads" preference. The default 300000 is five minutes.
    /// </summary>
    private long time_show_ads;
    private string fb_bannerID;
    private string fb_interID;
    private string fb_rewardID;

    public bool showBannerAtBottom;

    private AdmobLoadAds admobAds;
    private FacebookLoadAds fbAds;
    private UnityLoadAds unityAds;
    private GameObject scenePlay;

    /// <summary>
    /// Feature switches kept as strings and tested with Equals, so only the exact lowercase text
    /// "true" turns a feature on.
    /// </summary>
    private string enable_banner = "false";
    private string enable_inter = "false";
    private string enable_reward = "false";
    /// <summary>
    /// Network for banner and interstitial requests: "fb" or "admob"; any other value makes those
    /// requests do nothing. Rewarded requests run only when this is "admob".
    /// </summary>
    private string adsCat = "fb";
    String json = String.Empty;

    private void Awake()
    {
        // Runs in Awake so that the component references are set before Start uses admobAds. All
        // three components must be on this same GameObject.
        InitField();
    }

    private void InitField()
    {
        admobAds = GetComponent<AdmobLoadAds>();
        fbAds = GetComponent<FacebookLoadAds>();
        unityAds = GetComponent<UnityLoadAds>();
    }


    private void Start()
    {

        // Cleared so that the first RewairdRequest is not blocked by a leftover loading flag.
        admobAds.admobRewardLoading = false;
        // firebaseConfig gives usable values straight away; FetchData may replace them later, when
        // its task completes.
        firebaseConfig();


        FetchData();


        // The delay gives the fetch time to finish before the IDs are used. If it has not
        // finished, the values from firebaseConfig are used.
        StartCoroutine(LoadAllAds(2.0f));


    }

    /// <summary>
    /// For "fb", a Facebook banner that fails more than three times falls back to an Admob banner
    /// inside FacebookLoadAds.
    /// </summary>
    public void BannerRequest()
    {
        if (enable_banner.Equals("true"))
        {
            if (adsCat.Equals("fb"))
            {
                FbBannerRequest();
                print("AdsLog: fb BannerRequest");

            }
            else if (adsCat.Equals("admob"))
            {
                AdmobRequestBanner();
                print("AdsLog: admob BannerRequest");
            }


        }
    }

    /// <summary>
    /// Runs at startup and again after an interstitial closes, or when none was ready, so that one
    /// is kept preloaded.
    /// </summary>
    public void InterRequest()
    {
        if (enable_inter.Equals("true"))
        {
            if (adsCat.Equals("fb"))
            {
                FbLoadInterstitial();
            }
            else if (adsCat.Equals("admob"))
            {
                AdmobRequestInterstitial();
            }

        }
    }

    public void RewairdRequest()
    {
        print("AdsLog: Load Reward, enable reward =" + enable_reward);
        // Skipped while a load is in flight or one is already loaded, so repeated calls from
        // ShowReward do not stack requests.
        if (enable_reward.Equals("true") && !admobAds.admobRewardLoading && !admobAds.admobRewardLoaded && adsCat.Equals("admob"))
        {
            // Set before the request call, so a load that fails synchronously clears it again.
            admobAds.admobRewardLoading = true;
            AdmobRequestRewardedVideo();
        }

    }

    /// <summary>
    /// Frequency cap example: with time_show_ads 300000 and the last show at 1,000,000 ms, a call
    /// at 1,200,000 ms gives a gap of 200,000. That is not above the cap, so no ad is shown and the
    /// game continues through HandleCloseInterAds. The show methods in the network components store
    /// the last-show time.
    /// </summary>
    public void ShowInter()
    {
        if (GlobalCountDown.currentTimeMillis() - PlayerPrefsX.GetLong("time_show_ads") > time_show_ads)
        {
            if (fbAds.fbInterstitialAd != null && fbAds.fbInterLoaded)
            {
                fbAds.FbShowInterstitial();
            }
            else if (admobAds.ad_interstitial != null && admobAds.admodInterLoaded)
            {
                admobAds.AdmobShowInterAds();
            }
            else if (Advertisement.IsReady("video"))
            {
                unityAds.ShowInter();
            }
            else
            {
                // With no ad ready, a new load is requested and the scene continues as if an ad
                // had closed, so the caller never waits on an ad.
                print("AdsLog: No ads loaded");
                InterRequest();
                HandleCloseInterAds();
            }

        }
        else
        {
            HandleCloseInterAds();
        }
    }

    /// <summary>
    /// Unlike ShowInter, there is no time cap here. When nothing is ready, only a new request is
    /// made, and neither RewardRecieved nor DismissReward reaches the scene.
    /// </summary>
    public void ShowReward()
    {
        if (fbAds.fbrewardIsLoaded)
        {
            fbAds.FbShowRewardedVideo();
            print("AdsLog: Show Reward fb");
        }
        else if (admobAds.admobRewardLoaded)
        {
            admobAds.admodShowReward();
            print("AdsLog: Show Reward ads");
        }
        else if (Advertisement.IsReady("rewardedVideo"))
        {
            unityAds.ShowRewardedAd();
        }
        else
        {
            print("AdsLog: No rewardLoaded");
            RewairdRequest();
        }
    }

// Admob banner create
public void AdmobRequestBanner()
    {
        admobAds.AdmobRequestBanner(admob_bannerID, showBannerAtBottom);
    }

    public void FbBannerRequest()
    {
        fbAds.FbBannerRequest(fb_bannerID, showBannerAtBottom);
    }

    public void FbLoadInterstitial()
    {
        fbAds.FbLoadInterstitial(fb_interID);
    }


    public void AdmobRequestInterstitial()
    {
        admobAds.AdmobRequestInterstitial(admob_interID);
    }

    private void AdmobRequestRewardedVideo()
    {
        admobAds.AdmobRequestRewardedVideo(admob_rewardID);
    }


    /// <summary>
    /// Defaults cover only the switches, the cap and adsCat; the unit IDs get no default here. The
    /// values are read right after SetDefaults, before any fetch in this session has been
    /// activated.
    /// </summary>
    private void firebaseConfig()
    {
        Dictionary<string, object> defaults =
            new Dictionary<string, object>();


        defaults.Add("time_show_ads", 300000);
        defaults.Add("enable_banner", "false");
        defaults.Add("enable_inter", "false");
        defaults.Add("enable_reward", "false");
        defaults.Add("adsCat", "fb");

        FirebaseRemoteConfig.SetDefaults(defaults);


        admob_bannerID = FirebaseRemoteConfig.GetValue("admob_bannerID").StringValue;
        admob_interID = FirebaseRemoteConfig.GetValue("admob_interID").StringValue;
        admob_rewardID = FirebaseRemoteConfig.GetValue("admob_rewardID").StringValue;
        fb_bannerID = FirebaseRemoteConfig.GetValue("fb_bannerID").StringValue;
        fb_interID = FirebaseRemoteConfig.GetValue("fb_interID").StringValue;
        fb_rewardID = FirebaseRemoteConfig.GetValue("fb_rewardID").StringValue;
        enable_banner = FirebaseRemoteConfig.GetValue("enable_banner").StringValue;
        enable_inter = FirebaseRemoteConfig.GetValue("enable_inter").StringValue;
        enable_reward = FirebaseRemoteConfig.GetValue("enable_reward").StringValue;
        time_show_ads = FirebaseRemoteConfig.GetValue("time_show_ads").LongValue;
        adsCat = FirebaseRemoteConfig.GetValue("adsCat").StringValue;
    }

    /// <summary>
    /// Starts the fetch and returns at once; FetchComplete runs as a continuation when the task
    /// ends, so Start is never blocked on the network.
    /// </summary>
    public void FetchData()
    {
        ConfigSettings configSettings = new ConfigSettings();
        configSettings.IsDeveloperMode = false;

        Debug.Log("Fetching data...");
        System.Threading.Tasks.Task fetchTask = null;

        if (configSettings.IsDeveloperMode)
        {
            fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
        }
        else
        {
            // Cache expiry of one hour: 60 * 60 seconds.
            fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.FromTicks(60L * 60 * TimeSpan.TicksPerSecond));
        }

        fetchTask.ContinueWith(FetchComplete);
    }

    void FetchComplete(System.Threading.Tasks.Task fetchTask)
    {
        // The task outcome is only logged. What happens next depends on
        // FirebaseRemoteConfig.Info.LastFetchStatus.
        if (fetchTask.IsCanceled)
        {
            Debug.Log("Fetch canceled.");
        }
        else if (fetchTask.IsFaulted)
        {
            Debug.Log("Fetch encountered an error.");
        }
        else if (fetchTask.IsCompleted)
        {
            Debug.Log("Fetch completed successfully!");
        }

        ConfigInfo info = FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:
                // Fetched values must be activated before GetValue returns them, so this comes
                // before the "ads" lookup.
                FirebaseRemoteConfig.ActivateFetched();
                Debug.Log(String.Format("Remote data loaded and ready (last fetch time {0}).",
                    info.FetchTime));

                json = FirebaseRemoteConfig.GetValue("ads").StringValue;
                LoadDataFromFireBase(json);
                break;
            // On Failure or Pending the fields keep the values read in firebaseConfig.
            case LastFetchStatus.Failure:
                switch (info.LastFetchFailureReason)
                {
                    case FetchFailureReason.Error:
                        Debug.Log("Fetch failed for unknown reason");
                        break;
                    case FetchFailureReason.Throttled:
                        Debug.Log("Fetch throttled until " + info.ThrottledEndTime);
                        break;
                }

                break;
            case LastFetchStatus.Pending:
                Debug.Log("Latest Fetch call still pending.");
                break;
        }

    }

    private void LoadDataFromFireBase(string json)
    {
        // Only the android block is read, whatever the build platform.
        var adsData = JsonMapper.ToObject<AdsObject>(json);
        admob_bannerID = adsData.android.admob_bannerID;
        admob_interID = adsData.android.admob_interID;
        admob_rewardID = adsData.android.admob_rewardID;
        fb_bannerID = adsData.android.fb_bannerID;
        fb_interID = adsData.android.fb_interID;
        fb_rewardID = adsData.android.fb_rewardID;
        enable_banner = adsData.android.enable_banner;
        enable_inter = adsData.android.enable_inter;
        enable_reward = adsData.android.enable_reward;
        // time_show_ads arrives as a string, so "300000" becomes 300000. A value that is not a
        // number makes long.Parse throw, and the fields after it keep their previous values.
        time_show_ads = long.Parse(adsData.android.time_show_ads);
        adsCat = adsData.android.adsCat;

        print("AdsLog: fbbannerId " + fb_bannerID + ",adMobBannerId " + admob_bannerID);
        print("AdsLog: fbInterID " + fb_interID + ",adMobInterID " + admob_interID);
        print("AdsLog: fbRewadID " + fb_rewardID + ",adMobRewardID " + admob_rewardID);
    }

    /// <summary>
    /// Waits t seconds of scaled game time, then starts the banner and interstitial loads.
    /// </summary>
    IEnumerator LoadAllAds(float t)
    {
        yield return new WaitForSeconds(t);
        LoadALlADs();
    }

    /// <summary>
    /// Rewarded video is not preloaded here; RewairdRequest asks for it on demand.
    /// </summary>
    public void LoadALlADs()
    {
        //LoadBanner
        BannerRequest();
        //LoadInterAd
        InterRequest();

    }

    public void buttonInterClick()
    {
        ShowInter();
    }

    public void buttonRewardCLick()
    {
        ShowReward();
    }


    /// <summary>
    /// Expects a GameObject named "ScenePlay" with a ScenePlayController in the loaded scene. The
    /// lookup is cached after the first call.
    /// </summary>
    public void HandleCloseInterAds()
    {
        if (scenePlay == null)
        {
            scenePlay = GameObject.Find("ScenePlay");
        }
        scenePlay.GetComponent<ScenePlayController>().LoadScene();
    }

    public void RewardRecieved()
    {
        if (scenePlay == null)
        {
            scenePlay = GameObject.Find("ScenePlay");
        }
        // rewardWatched is set before resuming. DismissReward checks this flag, so a later dismiss
        // does not cancel a reward already granted.
        scenePlay.GetComponent<ScenePlayController>().rewardWatched = true;
        scenePlay.GetComponent<ScenePlayController>().ResumeGameAfterWatchAds();
    }

    public void DismissReward()
    {
        if (scenePlay == null)
        {
            scenePlay = GameObject.Find("ScenePlay");
        }

        // The second-chance offer is hidden and skipped only when no reward was recorded for it.
        if (!scenePlay.GetComponent<ScenePlayController>().rewardWatched)
        {
            print("cance reward ");
            scenePlay.GetComponent<ScenePlayController>().seconChanceObj.SetActive(false);
            scenePlay.GetComponent<ScenePlayController>().SkipSecondChange();
        }
    }

    /// <summary>
    /// Shape that LitJson maps the "ads" JSON onto. Property names must match the JSON keys
    /// exactly, and every value is a string, time_show_ads included.
    /// </summary>
    public class AdsObject
    {
        public AdsField android { get; set; }
        public AdsField ios { get; set; }

        public class AdsField
        {
            public String admob_bannerID { get; set; }
            public String admob_interID { get; set; }
            public String admob_rewardID { get; set; }
            public String fb_bannerID { get; set; }
            public String fb_interID { get; set; }
            public String fb_rewardID { get; set; }
            public String time_show_ads { get; set; }
            public String enable_banner { get; set; }
            public String enable_inter { get; set; }
            public String enable_reward { get; set; }
            public String adsCat { get; set; }
        }
    }
}
