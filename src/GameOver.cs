/*
 * Level-complete screen that, each time it is enabled, shows the stars, time and coins earned and
 * credits the coins to Global and the remote account. It then picks at most one follow-up popup or
 * an interstitial ad, saves stars and progress, schedules a reminder for the next level and logs
 * analytics. The static counters persist between shows, so the upsell and rate prompts each appear
 * at most once while the app runs. OnNext decides between the next level, the next stage and the
 * all-levels-completed path. Repeat taps are blocked through AdsManager.mVideoBtnClicked, which
 * OnEnable and OnBecameVisible reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnifiedNotifications;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

public class GameOver : MonoBehaviour
{
    public Sprite starEmpty;
    public Sprite starFull;
    public Image star1;
    public Image star2;
    public Image star3;

    public Text coinsText;
    public Text timeTaken;
    public Text appreciateText;
    public GameObject coinImage;
    public Animator crackerAnim;

    public GameObject nativeShareButton, fbInviteButton, mainmenuButton;
    public GameObject videoAdRetry;

    /// <summary>
    /// Appreciation words picked at random for three-star and two-star results.
    /// </summary>
    string[] star3apretiate = { "AWESOME", "WOW", "GREAT", "SUPERB"};
    string[] star2apretiate = { "NICE", "COOL", "GOOD" };

    /// <summary>
    /// Static, so these survive between shows of the screen; gameCompleteCount only counts
    /// completions while the store is initialized.
    /// </summary>
    static int gameCompleteCount = 0;
    static bool inAppPopup = false;
    static bool ratePopup = false;
    /// <summary>
    /// Number of ads shown before the remove-ads offer; it starts at 2 and becomes 4 after the
    /// first offer.
    /// </summary>
    static int inAppAds = 2;

    /// <summary>
    /// Coin total before this level's reward; the coin animation counts it up so the header ticks
    /// from the old total to the new one.
    /// </summary>
    int coinsStart = 0;
    bool isPopupActive;  //so popups are not clipping
    public static int currentStage;
    float adCheckTime = 0;
    void Awake()
    {
        nativeShareButton.SetActive(false);
        fbInviteButton.SetActive(false);
        mainmenuButton.SetActive(false);
        print("Awake");
        
    }
    /// <summary>
    /// Waits one second, then spawns one flying coin per coin earned, 0.1 s apart; each coin takes
    /// 1 s to reach the header and is destroyed on arrival.
    /// </summary>
    IEnumerator CoinAnimation(int coins)
    {
        yield return new WaitForSeconds(1f);
        SoundManager.instance.PlayClip(SoundManager.instance.coinRewardClip);
        for (int i = 0; i < coins; i++)
        {
            GameObject coin = Instantiate(coinImage, coinImage.transform.position, Quaternion.identity);
            coin.transform.SetParent(transform, true);

            LeanTween.move(coin, Header.instace.coinPosition.position, 1f).setDestroyOnComplete(true).setOnComplete(() =>
            {
                // Counting stops if the screen was closed while coins were in flight, and the
                // header keeps its last shown value.
                if (gameObject.activeSelf)
                {
                    coinsStart++;
                    Header.instace.UpdateCoinAnim(coinsStart);
                }
            });
           
            yield return new WaitForSeconds(0.1f);
        }
        // The free-coins check runs only when no popup was opened, so the two do not overlap.
        if (!isPopupActive)
        {
            Global.CheckFreeCoins();
        }
    }

    void OnBecameVisible()
    {
        AdsManager.instance.mVideoBtnClicked = false;
    }


    private void OnEnable()
    {
        print("Enable");
        GameMnager.instance.allButtonsintaractable = true;
        AdsManager.instance.mVideoBtnClicked = false;
        coinsText.text = "" + Global.coinsEarned;
        
        float seconds = GameMnager.instance.time;
        // Shows minutes and seconds: for example, 125.7 s gives Floor(2.09) = 2 and 125 % 60 = 5,
        // shown as "02:05".
        timeTaken.text = "Time Taken: " + string.Format("{0:#00}:{1:00}", Mathf.Floor(seconds / 60), Mathf.Floor(seconds) % 60);
        currentStage = Global.stageNumber;
        isPopupActive = false;
        if (Global.currentLevelStars == 3)
        {
            star2.sprite = starFull;
            star3.sprite = starFull;
            appreciateText.text = star3apretiate[Random.Range(0, star3apretiate.Length)];
            appreciateText.transform.localScale = new Vector3(7, 7, 7);
            LeanTween.scale(appreciateText.gameObject, Vector3.one, 0.5f);
        }
        else if (Global.currentLevelStars == 2)
        {
            star2.sprite = starFull;
            star3.sprite = starEmpty;
            appreciateText.text = star2apretiate[Random.Range(0, star2apretiate.Length)];
            appreciateText.transform.localScale = new Vector3(7, 7, 7);
            LeanTween.scale(appreciateText.gameObject, Vector3.one, 0.5f);
        }
        else
        {
            // Any count other than 2 or 3 lands here, with no scale animation.
            star2.sprite = starEmpty;
            star3.sprite = starEmpty;
            appreciateText.text = "OK...";
        }

        // Captures the old total before adding the reward, because the animation counts from it.
        coinsStart = Global.coins;
        Global.coins += Global.coinsEarned;
        StartCoroutine(CoinAnimation(Global.coinsEarned));
        PlayfabManager.GetInstance().AddCoins(Global.coinsEarned);

        // Completion counting, ad counting and all prompts happen only when the store is
        // initialized; otherwise no popup or interstitial is shown.
        if (StoreManager.instance.initialized)
        {
            gameCompleteCount++;
            AdsManager.adCount++;
            // Conditions are checked in priority order, so each completion gets at most one popup
            // or ad. The coin check uses the total after this level's reward was added.
            if (!inAppPopup && gameCompleteCount >= 3 && Global.coins < 10)
            {
                
                PopupYesNo.instance.setPopUp("Need More Coins?", "You seem to be running low on coins. Would you like to purchase some coin pack?", () =>
                {
                    Header.instace.OnAddCoins(); Debug.Log("Yes");
                }, () => { Debug.Log("No"); }, yesLabel: "Yes", textHeight: 200);
                inAppPopup = true;
                isPopupActive = true;
            }
            else if (!ratePopup && gameCompleteCount > 14)
            {
                // Shown once, on an initialized completion after the fourteenth, unless the
                // low-coins prompt takes that turn.
                ratePopup = true;
                PopupYesNo.instance.setPopUpOk("Rate us", "We hope you are having fun playing Words to Emojis. Please boost us, by providing your Review and Rating on the game.", () =>
                {
                    Application.OpenURL("market://details?id=" + Application.identifier);
                }, textHeight: 240, yesLabel: "Rate");
                isPopupActive = true;
            }
            else if (AdsManager.adShowCount >= inAppAds && AdsManager.adCount >= 2 && !Global.noAds)
            {
                // After the first offer the threshold rises to 4 and the shown-ad counter
                // restarts, which spaces later offers further apart.
                inAppAds = 4;
                AdsManager.adShowCount = 0;
                Product product = StoreManager.instance.GetProduct("no_ads");
                // Declining still shows an interstitial, and the Yes label is the store's
                // localized price for the product.
                PopupYesNo.instance.setPopUp("Remove Ads?", "Would you like to remove the banner and popup ads?",()=>
                {
                    StoreManager.instance.InitiatePurchase("no_ads"); Debug.Log("Yes");
                }
                ,()=> { AdsManager.instance.ShowInterstitial(); }, yesLabel: product.metadata.localizedPriceString);
                isPopupActive = true;
            }
            else
            {
                AdsManager.instance.ShowInterstitial();
            }
        }
        // Overall level index built from the stage's start number and its level counter; SaveStars
        // receives this value minus one.
        int level = Global.getStageStartNumber() + Global.levelNumber[Global.stageNumber] - 1;
        int stars = Global.currentLevelStars;
        // On a retry that beats the old result, only the extra stars are passed: 1 before and 3
        // now saves 2. Otherwise the full current count is passed.
        if (Global.retryLevel && Global.prevLevelStars < Global.currentLevelStars)
        {
            stars = Global.currentLevelStars - Global.prevLevelStars;
        }
        Global.SaveStars(level - 1, stars);
        Global.SaveData();
        // Sets the retry-for-video button now; Update rechecks it every two seconds.
        if (AdsManager.instance.isUnityVideoAdAvailable())
        {
            videoAdRetry.SetActive(true);
        }
        else
        {
            videoAdRetry.SetActive(false);
        }
      
        //Schedule a reminder
        if (Global.levelNumber[Global.stageNumber] <= Global.MAXLEVELS_FOR_STAGE)
        {
            // Loads the level file one past the level just played (the same sum without the minus
            // one) so the reminder can quote its question.
            TextAsset asset = Resources.Load("Levels/Level" + (Global.getStageStartNumber() + Global.levelNumber[Global.stageNumber])) as TextAsset;
            LevelData data = JsonUtility.FromJson<LevelData>(asset.text);

            ILocalNotification n = UnifiedNotificationsService.CreateLocalNotification();
            n.title = "WORDS TO EMOJIS";
            n.message = data.question + " Can you guess the emojis for this";
            n.useSound = true;
            // Uses the fixed id "1" and a delay of 3 to 9 whole days, since Random.Range with ints
            // excludes the upper bound.
            UnifiedNotificationsService.ScheduleLocalNotification("1", System.DateTime.Now + System.TimeSpan.FromDays(Random.Range(3, 10)), n);
        }

        // Unity Analytics gets an event only while the level is within the total level count; the
        // Firebase and GameAnalytics events below are sent every time.
        if (level <= (Global.MAX_STAGES * Global.MAXLEVELS_FOR_STAGE))
        {
            Analytics.CustomEvent("Completed Level " + level);
        }
        AnalyticsManager.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLevelUp, Firebase.Analytics.FirebaseAnalytics.ParameterLevel, level);
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "level" + level);
        ShareAndGetCoinsPopup.instance.TimerUpdate();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MenuManager.instance.ChangeState(GameState.MainMenu);
        }

        // Polls ad availability every two seconds instead of every frame.
        adCheckTime += Time.deltaTime;
        if (adCheckTime > 2)
        {
            adCheckTime = 0;
            if (AdsManager.instance.isVideoAdAvailable())
            {
                videoAdRetry.SetActive(true);
            }
            else
            {
                videoAdRetry.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Shows the cracker effect for two seconds, then hides it again.
    /// </summary>
    IEnumerator CrackerAnimation()
    {
        crackerAnim.gameObject.SetActive(true);
        crackerAnim.Play("crackers");
        yield return new WaitForSeconds(2f);
        crackerAnim.gameObject.SetActive(false);
    }
    public void OnNext()
    {
        // Guards against double taps; the flag stays set until the screen is enabled or becomes
        // visible again.
        if (AdsManager.instance.mVideoBtnClicked)
        {
            return;
        }
        AdsManager.instance.mVideoBtnClicked = true;
        Global.retryLevel = false;
        // The last stage is finished past its level limit, so the all-complete popup is flagged
        // for the main menu.
        if (Global.stageNumber == Global.MAX_STAGES-1 && Global.levelNumber[Global.MAX_STAGES-1] > Global.MAXLEVELS_FOR_STAGE)
        {
            GameMnager.instance.mAllLevelCompletedPopup = true;
            MenuManager.instance.ChangeState(GameState.MainMenu);
            AnalyticsManager.LogEvent("AllLevelsCompleted", "coins", Global.coins);
        }
        else  if (Global.levelNumber[Global.stageNumber] > Global.MAXLEVELS_FOR_STAGE )
        {
            // Moves to the next stage, clamped to the last stage index.
            Global.stageNumber++;
            if(Global.stageNumber >= Global.MAX_STAGES - 1)
            {
                Global.stageNumber = Global.MAX_STAGES - 1;
            }

            // Popup text and icon use stageNumber - 1, the stage just completed: leaving index 0
            // shows "Stage 1" with icon 0.
            if (!Global.stageUnloacked[Global.stageNumber])
            {
                FallingAnimation.instace.EmojiRain();
                PopupWithImage.instance.setPopUpOk("Congratulations!!", " Stage" + " " + (Global.stageNumber), MenuManager.instance.stageIcons[Global.stageNumber - 1], Global.stageNames[Global.stageNumber - 1]
                    , "  is Completed!", () => {MenuManager.instance.StageUnLock();}, textHeight: 80, yesLabel: "Cool", closeEnable: false);
                // The stage is marked unlocked here, while StageUnLock itself runs only when the
                // player confirms the popup.
                Global.stageUnloacked[Global.stageNumber] = true;
                MenuManager.instance.ChangeState(GameState.MainMenu);
                MenuManager.instance.stageMenu.SetActive(true);
                SoundManager.instance.PlayClip(SoundManager.instance.stageUnlockedClip);
                AnalyticsManager.LogEvent("Stage_unlocked", "stage", Global.stageNumber);
            }
            else
            {
                FallingAnimation.instace.EmojiRain();
                PopupWithImage.instance.setPopUpOk("Congratulations!!", " Stage" + " " + (Global.stageNumber), MenuManager.instance.stageIcons[Global.stageNumber - 1], Global.stageNames[Global.stageNumber - 1]
                    , "  is Completed!", () => { },textHeight:80,yesLabel:"Cool",closeEnable:false);

                MenuManager.instance.ChangeState(GameState.MainMenu);
                MenuManager.instance.stageMenu.SetActive(true);
            }
           
            // Saves stage progress locally, then pushes it to the PlayFab account.
            Global.SaveStage();
            PlayfabManager.GetInstance().SetStageData();

            
        }
        else
        {
            // Levels are still left in this stage, so the game state is entered again for the next
            // one.
            MenuManager.instance.ChangeState(GameState.Game);
        }
         SoundManager.instance.PlayButtonSound();
    }

    public void OnMainMenu()
    {
        SoundManager.instance.PlayButtonSound();
        MenuManager.instance.ChangeState(GameState.MainMenu);
    }
}
