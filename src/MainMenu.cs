/*
 * Runs the main menu screen. On wake it shows the login, share and no-ads controls and starts an
 * endless pulse on the play button. Each time it is enabled, it hides the no-ads button when ads
 * are off and shows the all-stages-complete panel once if GameMnager flagged it; on its first
 * enable only, it also sets up analytics. Pressing play unlocks at most one new stage and then
 * opens the stage menu. Every frame it watches for a double Escape press to quit, and every two
 * seconds, while the stage menu is closed, it asks Global to check for free coins.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject settingsPanel;
    public GameObject allLevelCompletedPanel;
    public Text allLevelText1, allLevelText2;
    public Image allLevelImage;
    public GameObject playButtonRect;
    public GameObject FBLoginObject;
    public GameObject FBLInviteObject;
    public GameObject shareObject;
    public GameObject AdButton;
    public Button noAdsButton;
    public Text levelID;
    bool gameLaunch;

    public Button freeCoinsButtons;
    public Text freeCoinTimeText;
    float freeCoinsCheckTime;
    float lastEscapeTime;

    private void Awake()
    {

        noAdsButton.gameObject.SetActive(true);
        FBLoginObject.SetActive(true);
        FBLInviteObject.SetActive(false);
        shareObject.SetActive(true);
        // Each axis takes 1.2 seconds per half cycle; the Y tween starts 1.2 seconds later, so the
        // two axes swell out of step.
        LeanTween.scaleX(playButtonRect, 1.15f, 1.2f).setLoopPingPong();
        LeanTween.scaleY(playButtonRect, 1.15f, 1.2f).setLoopPingPong().setDelay(1.2f);
    }

    private void OnEnable()
    {
       
        if (Global.noAds)
        {
            noAdsButton.gameObject.SetActive(false);
        }
        // The flag is cleared straight away, so the congratulation panel appears only on the first
        // enable after the flag was set.
        if (GameMnager.instance && GameMnager.instance.mAllLevelCompletedPopup)
        {
            GameMnager.instance.mAllLevelCompletedPopup = false;
            allLevelText1.text = "You have successfully completed \nStage " + Global.MAX_STAGES;
            // The stage arrays are zero-based, so index MAX_STAGES - 1 is the last stage.
            allLevelText2.text = Global.stageNames[Global.MAX_STAGES - 1] + "\nStay tuned.. more stages coming soon!\n\nMeanwhile, you can re-play your favourite stage. \n\nAlso, please rate the game and help us with your feedback on how we can make this game better for you. \nMail to: support@puzzlestudio.example";
            allLevelImage.sprite = MenuManager.instance.stageIcons[Global.MAX_STAGES - 1];
            allLevelCompletedPanel.SetActive(true);
            MenuManager.instance.stageMenu.SetActive(true);
        }
        // gameLaunch is an instance field, so the analytics setup runs once for this component's
        // lifetime, not on every return to the menu.
        if (!gameLaunch)
        {
            gameLaunch = true;
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
            FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);
            FirebaseAnalytics.LogEvent("Platform", "PlayStore", 1);
        }
        // Resetting the accumulator puts the first free-coin check at least two seconds after the
        // menu reappears.
        freeCoinsCheckTime = 0;
    }

    public void OnPlayClicked()
    {

        // Starts at 1 because stage 0 is never unlocked here. Stage i unlocks when the previous
        // stage's level counter has passed MAXLEVELS_FOR_STAGE or that stage has been completed.
        // The break stops at the first unlock; for example, with stage 0 completed and stage 1
        // locked, stage 1 opens, stageNumber becomes 1 and nothing further is checked.
        for (int i = 1; i < Global.stageUnloacked.Length; i++)
        {
            
            if (!Global.stageUnloacked[i])
            {
                
                if (Global.levelNumber[i - 1] > Global.MAXLEVELS_FOR_STAGE  || Global.stageCompleteCount[i-1] > 0)  
                {
                    Global.stageUnloacked[i] = true;
                    Global.stageNumber = i;
                    Global.SaveStage();
                    MenuManager.instance.StageUnLock();
                    break;
                    
                }
            }
        }
        SoundManager.instance.PlayClip(SoundManager.instance.popupClip);

        FallingAnimation.instace.EmojiRain();
        MenuManager.instance.stageMenu.SetActive(true);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Two Escape presses within 0.6 seconds quit; a single press only records its time.
            if (Time.time - lastEscapeTime < 0.6f)
            {
                Application.Quit();
            }
            lastEscapeTime = Time.time;
        }
        // Polling each frame hides the button even when Global.noAds changes while this menu is
        // already showing.
        if (Global.noAds && noAdsButton.gameObject.activeSelf)
        {
            noAdsButton.gameObject.SetActive(false);
        }
        freeCoinsCheckTime += Time.deltaTime;
        // While the stage menu is open the accumulator keeps growing, so the check fires on the
        // first frame after that menu closes; at 60 fps it otherwise fires about every 121 frames.
        if (freeCoinsCheckTime > 2 && !MenuManager.instance.stageMenu.activeSelf)
        {
            freeCoinsCheckTime = 0;
            Global.CheckFreeCoins();
        }
        
    }

    public void OnSettingsClicked()
    {
        SoundManager.instance.PlayClip(SoundManager.instance.popupClip);
        settingsPanel.SetActive(true);
    }

    public void OnSettingsClose()
    {
        SoundManager.instance.PlayButtonSound();
        settingsPanel.SetActive(false);
    }

    
}
