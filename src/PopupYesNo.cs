/*
 * Shows a text-only confirmation popup through a static instance, in an OK form and a yes/no form.
 * Each setter shows the panel, sets the title and description, and sizes the description to 595
 * wide by textHeight. It then clears and rewires the buttons, so only the latest actions run.
 * Every button ends in ClosePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupYesNo : MonoBehaviour
{
    public GameObject popup;
    public Text popupText;
    public Text popupTitleText;
    public Text yesText;
    public Button yesButton;
    public Button noButton;
    public Button closeButton;

    public static PopupYesNo instance = null;

    private void Awake()
    {
        instance = this;
    }
    public void setPopUpOk(string titleText, string description , UnityEngine.Events.UnityAction yesAction, int textHeight = 300, string yesLabel = "Ok", bool closeEnable = true)
    {
        popup.SetActive(true);
        popupTitleText.text = titleText;
        popupText.text = description;
        // The OK form defaults to a 300-unit text height, taller than the yes/no form's 150, so it
        // fits a longer description.
        popupText.GetComponent<RectTransform>().sizeDelta = new Vector2(595, textHeight);
        yesText.text = yesLabel;
        yesButton.onClick.RemoveAllListeners();
        // Listeners are cleared before the caller's action and then ClosePanel are added, so the
        // action runs first and stale callbacks never fire.
        yesButton.onClick.AddListener(yesAction);
        yesButton.onClick.AddListener(ClosePanel);
        if (closeEnable)
        {
            closeButton.gameObject.SetActive(true);
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(ClosePanel);
        }
        else
            closeButton.gameObject.SetActive(false);
        // Hides the no button, which an earlier yes/no popup may have left visible.
        noButton.gameObject.SetActive(false);
        SoundManager.instance.PlayClip(SoundManager.instance.popupClip);
    }

    public void setPopUp(string titleText, string description, UnityEngine.Events.UnityAction yesAction, UnityEngine.Events.UnityAction noAction, int textHeight = 150, string yesLabel = "Yes", bool closeEnable = false)
    {
        popup.SetActive(true);
        popupTitleText.text = titleText;
        popupText.text = description;
        popupText.GetComponent<RectTransform>().sizeDelta = new Vector2(595, textHeight);
        yesText.text = yesLabel;
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(yesAction);
        yesButton.onClick.AddListener(ClosePanel);
        // The no button is shown and rewired the same way as yes, so noAction also runs before the
        // panel closes.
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
    /// <summary>
    /// Hides only the panel; it leaves the button listeners in place until the next setter replaces
    /// them.
    /// </summary>
    void ClosePanel()
    {
        popup.SetActive(false);
        SoundManager.instance.PlayButtonSound();
    }
}
