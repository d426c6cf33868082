// Stand-in for the Google Mobile Ads (AdMob) plugin: a load fills when its ad unit id is not
// empty, else fails with "No fill", and the event comes on the next frame. An interstitial opens
// when shown and closes on the next frame; a rewarded video plays to its end. Test devices are
// only recorded. No ad is fetched or drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";
        public List<string> TestDevices { get; private set; }

        public class Builder
        {
            readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest { TestDevices = testDevices };
            }
        }

        /// <summary>
        /// On the next frame, loaded when the ad unit id is set, else failed with "No fill".
        /// </summary>
        internal static void Fill(string adUnitId, Action loaded, Action<string> failed)
        {
            Player.Later(() =>
            {
                if (string.IsNullOrEmpty(adUnitId))
                {
                    failed("No fill");
                }
                else
                {
                    loaded();
                }
            });
        }
    }

    /// <summary>
    /// What the three ad kinds share: the load and its two events.
    /// </summary>
    public class MobileAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load(string adUnitId, string shown = null)
        {
            AdRequest.Fill(adUnitId, () =>
            {
                if (shown != null)
                {
                    Debug.Log(shown);
                }
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, error => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error }));
        }
    }

    public class BannerView : MobileAd
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        /// <summary>
        /// A banner shows itself once loaded.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Load(adUnitId, "AdMob: banner " + adUnitId + " shown at " + position);
        }
    }

    public class InterstitialAd : MobileAd
    {
        readonly string adUnitId;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Load(adUnitId);
        }

        public void Show()
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Player.Later(() =>
            {
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
        }
    }

    public class RewardBasedVideoAd : MobileAd
    {
        internal static RewardBasedVideoAd instance;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load(adUnitId);
        }

        /// <summary>
        /// Plays to its end: opened and started now, rewarded and closed on the next frame.
        /// </summary>
        public void Show()
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            Player.Later(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
