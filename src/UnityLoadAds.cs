/*
 * Shows Unity Ads placements and reports back to the shared AdsManager. An interstitial reports
 * its close whatever the result. A rewarded video grants the reward only when the result is
 * Finished and is dismissed otherwise.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityLoadAds : MonoBehaviour
{
    public AdsManager adsManager;

    public void ShowInter()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleInterResult;
        Advertisement.Show("video", options);
        // The show time is stored as soon as the ad is asked for, before any result arrives.
        PlayerPrefsX.SetLong("time_show_ads", GlobalCountDown.currentTimeMillis());
    }

    private void HandleInterResult(ShowResult result)
    {
        print("AdsLog: Unity Interstitial " + result);
        adsManager.HandleCloseInterAds();
    }

    public void ShowRewardedAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleRewardResult;
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleRewardResult(ShowResult result)
    {
        print("AdsLog: Unity Reward " + result);
        if (result == ShowResult.Finished)
        {
            adsManager.RewardRecieved();
        }
        else
        {
            adsManager.DismissReward();
        }
    }
}
