using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads: a banner during play, an interstitial every second finished level, and whether a
/// rewarded video is ready. Nothing is shown or offered once Global.noAds is set.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    public static int adCount;
    public static int adShowCount;

    public string gameId = "YOUR_GAME_ID";
    public GameObject closeButton;
    public bool mVideoBtnClicked;

    const string bannerPlacement = "banner";
    const string interstitialPlacement = "video";
    const string rewardedPlacement = "rewardedVideo";

    void Awake()
    {
        instance = this;
        Advertisement.Initialize(gameId);
    }

    public bool isVideoAdAvailable()
    {
        return isUnityVideoAdAvailable();
    }

    public bool isUnityVideoAdAvailable()
    {
        return !Global.noAds && Advertisement.IsReady(rewardedPlacement);
    }

    public void enableBannerAds()
    {
        if (Global.noAds)
            return;
        Advertisement.Banner.Show(bannerPlacement);
        closeButton.SetActive(true);
    }

    public void disableBannerAds()
    {
        Advertisement.Banner.Hide();
        closeButton.SetActive(false);
    }

    public void DestroyBanner()
    {
        Advertisement.Banner.Hide(true);
        closeButton.SetActive(false);
    }

    /// <summary>
    /// adCount counts finished levels since the last interstitial; adShowCount counts the
    /// interstitials shown, which GameOver reads before offering to remove ads.
    /// </summary>
    public void ShowInterstitial()
    {
        if (Global.noAds || adCount < 2 || !Advertisement.IsReady(interstitialPlacement))
            return;
        Advertisement.Show(interstitialPlacement, new ShowOptions());
        adCount = 0;
        adShowCount++;
    }
}
