// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready; banners show and hide.

namespace UnityEngine.Advertisements
{
    public class ShowOptions { }

    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode = false)
        {
            Host.Log("Ads: initialize " + gameId + (testMode ? " (test mode)" : ""));
        }

        /// <summary>
        /// Always false, unlike Unity Ads once a placement has loaded, so AdsManager never shows an
        /// interstitial here.
        /// </summary>
        public static bool IsReady(string placementId) => false;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Host.Log("Ads: show " + (placementId ?? "video") + " -> not ready");
        }

        public static class Banner
        {
            public static bool isVisible { get; private set; }

            public static void Show(string placementId = null)
            {
                isVisible = true;
                Host.Log("Ads: banner " + placementId + " shown at the bottom");
            }

            public static void Hide(bool destroy = false)
            {
                isVisible = false;
                Host.Log("Ads: banner hidden" + (destroy ? " and destroyed" : ""));
            }
        }
    }
}
