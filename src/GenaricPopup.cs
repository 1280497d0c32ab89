/*
 * Singleton message box: setPopUp shows the popup with a title and description and plays the popup
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenaricPopup : MonoBehaviour {

    public GameObject popup;
    public Text popupText;
    public Text popupTitleText;
    public static GenaricPopup instance;

    void Awake()
    {
         instance = this;
    }

    public void setPopUp(string titleText,string description)
    {
        popup.SetActive(true);
        popupTitleText.text = titleText;
        popupText.text = description;
        SoundManager.instance.PlayClip(SoundManager.instance.popupClip);
    }
}
