// Stand-in for the Audience Network (Facebook) ads plugin: a load fills when its placement id is
// not empty, else fails with "No fill", and the callback comes on the next frame. An interstitial
// closes on the frame after it is shown. Test devices are only recorded. No ad is fetched or drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50
    }

    public enum AdPosition
    {
        TOP,
        BOTTOM
    }

    public static class AdSettings
    {
        static readonly List<string> testDevices = new List<string>();

        public static void AddTestDevice(string deviceID)
        {
            testDevices.Add(deviceID);
        }
    }

    /// <summary>
    /// What the three ad kinds share: the placement, its load and its disposal.
    /// </summary>
    public class Ad
    {
        readonly string placementId;

        protected Ad(string placementId)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject)
        {
        }

        protected void Load(Action loaded, Action<string> failed)
        {
            GoogleMobileAds.Api.AdRequest.Fill(placementId, loaded, failed);
        }

        public void Dispose()
        {
        }
    }

    public class AdView : Ad
    {
        public Action AdViewDidLoad;
        public Action<string> AdViewDidFailWithError;

        public AdView(string placementId, AdSize size) : base(placementId)
        {
        }

        public void LoadAd()
        {
            Load(() => AdViewDidLoad?.Invoke(), error => AdViewDidFailWithError?.Invoke(error));
        }

        public void Show(AdPosition position)
        {
            Debug.Log("Audience Network: banner shown at " + position);
        }
    }

    public class InterstitialAd : Ad
    {
        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdWillLogImpression;
        public Action InterstitialAdDidClose;

        public InterstitialAd(string placementId) : base(placementId)
        {
        }

        public void LoadAd()
        {
            Load(() => InterstitialAdDidLoad?.Invoke(), error => InterstitialAdDidFailWithError?.Invoke(error));
        }

        public void Show()
        {
            Debug.Log("Audience Network: interstitial shown");
            InterstitialAdWillLogImpression?.Invoke();
            Player.Later(() => InterstitialAdDidClose?.Invoke());
        }
    }

    public class RewardedVideoAd : Ad
    {
        public Action RewardedVideoAdDidLoad;
        public Action<string> RewardedVideoAdDidFailWithError;
        public Action RewardedVideoAdWillLogImpression;
        public Action RewardedVideoAdDidClick;

        public RewardedVideoAd(string placementId) : base(placementId)
        {
        }

        public void LoadAd()
        {
            Load(() => RewardedVideoAdDidLoad?.Invoke(), error => RewardedVideoAdDidFailWithError?.Invoke(error));
        }

        public void Show()
        {
            Debug.Log("Audience Network: rewarded video shown");
            RewardedVideoAdWillLogImpression?.Invoke();
        }
    }
}
