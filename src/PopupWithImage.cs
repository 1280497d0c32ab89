/*
 * Shows an image popup with a caption under the image, in an OK form and a yes/no form, through a
 * static instance. Each setter shows the panel, fills all the texts and sizes the main text to 595
 * by textHeight. It then clears and rewires the yes, no and close buttons, so only the current
 * call's actions fire. Every button ends in ClosePanel, which hides the panel and plays the button
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupWithImage : MonoBehaviour
{
    public GameObject popup;
    public Image popupBgImage;
    public Text popupText;
    public Image icon;
    public Text iconText;
    public Text bottomText;
    public Text popupTitleText;
    public Text yesText;
    public Button yesButton;
    public Button noButton;
    public Button closeButton;

    public static PopupWithImage instance = null;

    private void Awake()
    {
        instance = this;
    }
    public void setPopUpOk(string titleText, string topText, Sprite sprite, string spriteText, string bottomStr, UnityEngine.Events.UnityAction yesAction, int textHeight = 100, string yesLabel = "Ok", bool closeEnable = true)
    {
        // A white background leaves the background image untinted.
        setPopUpOk(Color.white,titleText, topText, sprite, spriteText, bottomStr, yesAction, textHeight, yesLabel, closeEnable);
    }
    public void setPopUpOk(Color bgColor,string titleText, string topText, Sprite sprite, string spriteText, string bottomStr, UnityEngine.Events.UnityAction yesAction, int textHeight = 100, string yesLabel = "Ok", bool closeEnable = true)
    {
        popup.SetActive(true);
        popupTitleText.text = titleText;
        popupText.text = topText;
        icon.sprite = sprite;
        iconText.text = spriteText;
        bottomText.text = bottomStr;
        popupText.GetComponent<RectTransform>().sizeDelta = new Vector2(595, textHeight);
        yesText.text = yesLabel;
        // Clearing first keeps callbacks from an earlier popup from firing along with the new one.
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(yesAction);
        // The caller's action runs before ClosePanel, so if that action reopens this same popup,
        // ClosePanel hides it right after.
        yesButton.onClick.AddListener(ClosePanel);
        popupBgImage.color = bgColor;
        if (closeEnable)
        {
            closeButton.gameObject.SetActive(true);
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(ClosePanel);
        }
        else
            closeButton.gameObject.SetActive(false);
        // The OK form hides the no button, which an earlier yes/no popup may have left visible.
        noButton.gameObject.SetActive(false);
        SoundManager.instance.PlayClip(SoundManager.instance.popupClip);
    }

    /// <summary>
    /// The yes/no form defaults to a 150-unit text height and hides the close button unless
    /// closeEnable is true.
    /// </summary>
    public void setPopUp(string titleText, string topText, Sprite sprite, string spriteText, string bottomStr, UnityEngine.Events.UnityAction yesAction, UnityEngine.Events.UnityAction noAction, int textHeight = 150, string yesLabel = "Yes", bool closeEnable = false)
    {
        popup.SetActive(true);
        popupTitleText.text = titleText;
        popupText.text = topText;
        icon.sprite = sprite;
        iconText.text = spriteText;
        bottomText.text = bottomStr;
        popupText.GetComponent<RectTransform>().sizeDelta = new Vector2(595, textHeight);
        yesText.text = yesLabel;
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(yesAction);
        yesButton.onClick.AddListener(ClosePanel);
        noButton.gameObject.SetActive(true);
        noButton.onClick.RemoveAllListeners();
        noButton.onClick.AddListener(noAction);
        noButton.onClick.AddListener(ClosePanel);
        if (closeEnable)
        {
            closeButton.gameObject.SetActive(true);
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(ClosePanel);
        }
        else
            closeButton.gameObject.SetActive(false);
        SoundManager.instance.PlayClip(SoundManager.instance.popupClip);
    }
    void ClosePanel()
    {
        popup.SetActive(false);
        SoundManager.instance.PlayButtonSound();

    }
}
