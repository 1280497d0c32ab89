/*
 * Represents one row of the stage list, keyed by stageId as a zero-based index into Global's
 * per-stage arrays. UpdateDisplay highlights the row when it is the current stage and shows
 * exactly one of the play, locked or replay buttons, based on the unlock flag and the level
 * reached. Play hands off to StageMenu.ChangeStage, and replay resets the stage after a yes/no
 * confirmation. Unlock either shows the festive free-unlock popup inside a fixed date window or
 * offers the stage's store product for purchase. Start also runs the festive check for every stage
 * except the first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class StageItem : MonoBehaviour
{
    public int stageId;

    public GameObject bg;

    public GameObject playButton;

    public GameObject lockedButton;

    public GameObject replayButton;

    public Text nameText;

    public Text levelText;

    public Image iConBg;

    public void PlayClicked()
    {
        // StageMenu does the selection and state change, and it animates first if this is not
        // already the current stage.
        StageMenu.instance.ChangeStage(stageId);
    }

    public void RePlayClicked()
    {
        // The displayed number is stageId + 1, so stageId 0 shows as Stage 1. The reset runs only
        // in the yes callback: level back to 1, stage count increased, stars cleared, data saved,
        // then the row is redrawn and the stage started.
        PopupYesNo.instance.setPopUp("Alert", " Please confirm if you would like to re-play Stage " + (stageId + 1) + " from the beginning? Previous progress in this stage will be erased, however your coins and other stage progress wont be affected. ", () =>
        {
            Global.levelNumber[stageId] = 1;

            Global.IncreaseStageCount(stageId);

            Global.stageStars[stageId] = 0;

            Global.SaveData();

            UpdateDisplay();

            PlayClicked();

            Debug.Log("Yes");
        },
        () =>
        {
            Debug.Log("No");
        }, 300, "Yes", false);
    }

    public void unLockClicked()
    {
        DateTime now = System.DateTime.Now;

        // Inside the festival window, the festival stage shows the free-unlock popup instead of
        // the purchase offer. PopupSet still checks the saved key and the lock state itself.
        if(FestivePopup.instance.festivalStageId == (stageId+1) && now.Year == 2017)
        {
            if (now.Month == 10 && now.Day >= 26 || now.Month == 11 && now.Day < 4)
            {
                PopupSet();
                return;
            }
        }


        // Without an initialised store there is no product to price, so a network error is shown
        // instead.
        if (StoreManager.instance.initialized == false)
        {
            GenaricPopup.instance.setPopUp("Network Failure", "Unable to connect to the network. Please check your network settings and login credentials and try again.");
            return;
        }



        // Looks up this stage's product by its id and puts the localized price string into the
        // confirmation text. The purchase starts only if the user picks Buy.
        var stageProduct = StoreManager.instance.GetProduct(Global.stageProductIds[stageId]);

        PopupWithImage.instance.setPopUpOk("Stage Unlock", "Would you like to unlock Stage " + (stageId + 1), MenuManager.instance.stageIcons[stageId], Global.stageNames[stageId], " for  " + stageProduct.metadata.localizedPriceString + "? ", () =>
        {
            StoreManager.instance.InitiatePurchase(Global.stageProductIds[stageId]);

            Debug.Log("Yes");
        }, 80, "Buy", true);
    }

    public void UpdateDisplay()
    {


        // The current stage gets a visible background and fully opaque text. Other rows are
        // dimmed, for example name alpha 200 of 255 and icon background alpha 155.
        if (Global.stageNumber == stageId)
        {
            bg.SetActive(true);
            nameText.color = Color.white;
            levelText.color = new Color32(0, 0, 0, 255);
            iConBg.color = Color.white;


        }
        else
        {
            bg.SetActive(false);
            nameText.color = new Color32(255, 255, 255, 200);
            levelText.color = new Color32(0, 0, 0, 200);
            iConBg.color = new Color32(255, 255, 255, 155);


        }

        // Shows progress as a level out of 100. Replay starts hidden and is turned on below only
        // for a completed stage.
        levelText.text = "Level: " + Global.levelNumber[stageId] + "/100";
        replayButton.SetActive(false);

        if (Global.stageUnloacked[stageId] == true)
        {
            // A level number above MAXLEVELS_FOR_STAGE means every level is done, so the row
            // offers replay in place of play.
            if (Global.levelNumber[stageId] > Global.MAXLEVELS_FOR_STAGE)
            {
                replayButton.SetActive(true);
                lockedButton.SetActive(false);
                playButton.SetActive(false);
                levelText.text = "Stage Complete!";
            }
            else
            {
                playButton.SetActive(true);
                lockedButton.SetActive(false);
            }
        }
        else
        {
            lockedButton.SetActive(true);
            playButton.SetActive(false);
        }

        nameText.text = "Stage " + (stageId + 1) + "\n" + Global.stageNames[stageId];

        Debug.Log("Displaystage" + stageId);
    }

    void OnEnable()
    {
        // Redrawn on every enable, so the row reflects progress, unlocks and the current stage
        // whenever the menu reappears.
        UpdateDisplay();
    }

    void Start()
    {
        // Stage 0 never runs the festive check.
        if (stageId > 0)
        {
            PopupSet();
        }
    }

    /// <summary>
    /// Shows the free-unlock popup only while the saved key is absent, for the festival stage,
    /// inside the date window and while the stage is still locked. Its confirm callback only
    /// refreshes the row.
    /// </summary>
    private void PopupSet()
    {
        DateTime now = System.DateTime.Now;

        if (PlayerPrefs.HasKey("Halloween2017") == false)
        {
            if (FestivePopup.instance.festivalStageId == (stageId + 1) && now.Year == 2017)
            {
                if (now.Month == 10 && now.Day >= 26 || now.Month == 11 && now.Day < 4)
                {
                    if (Global.stageUnloacked[stageId] == false)
                    {
                        FestivePopup.instance.setPopUpOk(new Color32(255, 178, 97, 255), "Happy Halloween!", " Celebrate Halloween week,\n with a free unlock of Stage 12! ", MenuManager.instance.stageIcons[stageId], "Spooky!", string.Empty, () =>
                        {
                            UpdateDisplay();
                        }, 150, "Free Unlock!", true);
                    }
                }
            }
        }
    }



}
