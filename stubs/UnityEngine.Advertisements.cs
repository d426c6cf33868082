// Stand-in for Unity Ads: every placement is ready, and a shown ad plays to its end, handing
// ShowResult.Finished to the options' resultCallback on the next frame. No ad is fetched or drawn.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads: " + placementId + " shown");
            Player.Later(() => showOptions.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
