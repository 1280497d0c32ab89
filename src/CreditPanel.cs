/*
 * Credits screen that fills its text once in Awake, with the running app version inserted, and on
 * close swaps back to the settings panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditPanel : MonoBehaviour {

    public GameObject setingsPanel;
    public Text creditText;
    public RectTransform contentTrans;

    void Awake()
    {
        string devs = "Lead Developers\nAlex Carter\nJordan Lee\n\nDeveloper\nSam Taylor";
        // Application.version is read at runtime, so the shown version follows the build settings.
        creditText.text =
            "<b>Northwind Games</b>\n\nFounder & CEO\nChris Morgan\n\nGame Design & Product Director\nPat Quinn\n\n" + devs 
            + "\n\nArt\nRiley Brooks\nCasey Reed\n\nEmoji art supplied by EmojiOne\n\nAudio\naudionautix.com\nfreesound.org\nbensound.com\n\nWords to Emojis (c) 2017\nAll rights reserved.\n\nVersion "
            + Application.version + "\n\nWe hope you are having fun playing Words to Emojis.\nFor any feedback / queries / suggestions please\nwrite to us: support@northwind.example";
        // Sets the scroll content's starting offset 760 units down; Awake runs once per object, so
        // this happens only on the first wake.
        contentTrans.anchoredPosition = new Vector2(0, -760);
    }

    void OnEnable()
    {
    }

    public void OnClose()
    {
        SoundManager.instance.PlayButtonSound();
        this.gameObject.SetActive(false);
        // Reopens the settings panel after hiding this one, so the two panels trade places.
        setingsPanel.SetActive(true);
    }
}
