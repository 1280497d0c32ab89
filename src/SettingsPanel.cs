/*
 * Drives the settings screen. On enable it copies the saved sound flag into the toggle and its
 * label, and shows the restore button only on iPhone builds. Button handlers play a click sound
 * and then switch sound, open the store rating page or a feedback mail draft, or swap to the
 * credits panel. Restoring purchases goes through StoreManager's Apple extension. A successful
 * callback waits in RestoreWait before reading Global.noAds, and each exit path re-enables the
 * restore button that OnRestoreClicked disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour 
{
    public Toggle soundToggle;

    public GameObject creditPanel;

    public Text soundTextObject;

    public HorizontalLayoutGroup settingLayout;

    public GameObject restoreButton;

    public GameObject rateButton;

    public GameObject feedbackButton;

    public GameObject restorePopup;

    public Text restoreText;

    public Text restoreTitleText;

    void Awake()
    {
        // Awake runs once before the first enable, so these buttons start visible however they
        // were saved in the scene.
        rateButton.SetActive(true);
        feedbackButton.SetActive(true);

    }

    void OnEnable()
    {
        soundToggle.isOn = Global.sounds;

        if (Global.sounds)
        {
            soundTextObject.text = "Sound On";
        }
        else
        {
            soundTextObject.text = "Sound Off";
        }
        
        // Restoring is offered only on iPhone, and other platforms hide the button each time the
        // panel opens.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            restoreButton.SetActive(true);
        }
        else
        {
            restoreButton.SetActive(false);
        }
    }

    public void OnClose()
    {
        SoundManager.instance.PlayButtonSound();
        gameObject.SetActive(false);
    }

    public void OnSoundToggle()
    {
        Debug.Log("sound toggle called");

        // Reads the toggle's new state and saves it at once, so the choice survives a restart.
        Global.sounds = soundToggle.isOn;

        Global.SaveSettings();

        // Turning sound on restarts the menu music and plays the click. Turning it off stops the
        // music and plays no click.
        if (Global.sounds)
        {
            SoundManager.instance.PlayMenuMusic();
            SoundManager.instance.PlayButtonSound();

            soundTextObject.text = "Sound On";
        }
        else
        {
            SoundManager.instance.StopMusic();
            soundTextObject.text = "Sound Off";
        }
    }

    public void OnRateApp()
    {
        SoundManager.instance.PlayButtonSound();

        // The store link is built from the running app's own identifier, so the rating page
        // matches whichever build is installed.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void OnFeedBack()
    {
        SoundManager.instance.PlayButtonSound();

        // Both parts are URL-escaped before being joined into a mailto URI, so spaces in the
        // product name are escaped in the subject.
        string email = WWW.EscapeURL("support@studio.example");

        string subject = WWW.EscapeURL("Feedback on " + Application.productName);

        string url = "mailto:" + email + "?subject=" + subject;

        Application.OpenURL(url);
    }

    public void OnCredit()
    {
        // Credits use the popup clip instead of the button sound. This panel is hidden before the
        // credit panel is shown, so only one of the two is active.
        SoundManager.instance.PlayClip(SoundManager.instance.popupClip, false);

        gameObject.SetActive(false);
        creditPanel.SetActive(true);
    }

    public void OnRestoreClicked()
    {
        SoundManager.instance.PlayButtonSound();

        // With ads already removed there is nothing to restore. The popup says so and the button
        // is left enabled.
        if (Global.noAds == true)
        {
            restorePopup.SetActive(true);
            restoreTitleText.text = "Restore";
            restoreText.text = " Your In-App purchase “Remove Ads” is already active. Nothing to Restore.";
            return;
        }

        // Disabled so a second restore cannot be requested while one is pending. Every branch
        // below turns it back on.
        restoreButton.GetComponent<Button>().interactable = false;

        // A null extensions object means the store never finished initialising, which is reported
        // as a network failure.
        if (StoreManager.instance.extensions != null)
        {
            StoreManager.instance.extensions.GetExtension<UnityEngine.Purchasing.IAppleExtensions>().RestoreTransactions((bool result) =>
            {
                // If no error is sent, result will contain a value of true if a purchase was restored,
                // otherwise, result will be false.

                if (result)
                {
                    // Global.noAds is set outside this class (Store.OnPurchaseCompleteNoAds sets
                    // it), so the success message is decided after a delay and not from result
                    // alone.
                    StartCoroutine(RestoreWait());
                }
                else
                {
                    restorePopup.SetActive(true);
                    restoreTitleText.text = "Restore Failed";
                    restoreText.text = "Looks like you have not purchased the Remove ADs pack. No restore available.";
                    restoreButton.GetComponent<Button>().interactable = true;
                }
            });
        }
        else
        {
            restorePopup.SetActive(true);
            restoreTitleText.text = " Network Failure";
            restoreText.text = "Unable to connect to the network. Please check your network settings and login credentials and try again.";

            restoreButton.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Waits two seconds, then picks the success or failure text from Global.noAds, not from the
    /// callback result. It re-enables the restore button in either case.
    /// </summary>
    IEnumerator RestoreWait()
    {
        yield return new WaitForSeconds(2);

        if (Global.noAds == true)
        {
            restorePopup.SetActive(true);
            restoreTitleText.text = "Restore Success";
            restoreText.text = "Your In-App purchase \"Remove Ads\" has been successfully restored. All popup and banner ads will be cleared.";
        }
        else
        {
            restorePopup.SetActive(true);
            restoreTitleText.text = "Restore Failed";
            restoreText.text = "Looks like you have not purchased the Remove ADs pack. No restore available.";
        }

        restoreButton.GetComponent<Button>().interactable = true;
    }
}
