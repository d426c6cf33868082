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

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            AdRequest.Fill(adUnitId, () =>
            {
                Debug.Log("AdMob: banner " + adUnitId + " shown at " + position);
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, error =>
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error });
            });
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            AdRequest.Fill(adUnitId, () =>
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, error =>
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error });
            });
        }

        public void Show()
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Player.Later(() =>
            {
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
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
            AdRequest.Fill(adUnitId, () =>
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, error =>
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error });
            });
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
