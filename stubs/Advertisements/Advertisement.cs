// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready; banners show and hide.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public enum BannerPosition { TOP_LEFT, TOP_CENTER, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, CENTER }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Host.Log("Ads: initialize " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady() => false;
        public static bool IsReady(string placementId) => false;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Host.Log("Ads: show " + (placementId ?? "video") + " -> not ready");
            showOptions?.resultCallback?.Invoke(ShowResult.Failed);
        }

        public static class Banner
        {
            public static bool isLoaded { get; private set; }
            public static bool isVisible { get; private set; }
            public static BannerPosition position { get; private set; } = BannerPosition.BOTTOM_CENTER;


            public static void Load(string placementId = null)
            {
                isLoaded = true;
                Host.Log("Ads: banner " + placementId + " loaded");
            }

            public static void Show(string placementId = null)
            {
                isVisible = true;
                Host.Log("Ads: banner " + placementId + " shown at " + position);
            }

            public static void Hide(bool destroy = false)
            {
                isVisible = false;
                if (destroy) isLoaded = false;
                Host.Log("Ads: banner hidden" + (destroy ? " and destroyed" : ""));
            }
        }
    }
}
