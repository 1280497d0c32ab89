/*
 * Shows a large-image popup through a static instance, in three forms: a coin reward, an OK and a
 * yes/no. Each setter fills the texts, sizes the main text to 595 by textHeight and clears the
 * button listeners before wiring new ones. Any button that reaches ClosePanel starts
 * CoinAnimation, once per showing. That coroutine flies coin copies into the header while ticking
 * the count up, then resumes the game, restores the header and hides the popup. The OK and yes/no
 * forms set the coin count to zero, so closing them only waits and hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupBigImage : MonoBehaviour
{
    public GameObject popup;
    public Image popupBgImage;
    public Text popupText;
    public Image icon;
    public Text bottomText;
    public Text popupTitleText;
    public Text yesText;
    public Button yesButton;
    public Button noButton;
    public Button closeButton;
    public GameObject coinObject;

    public static PopupBigImage  instance = null;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// coinsStart is the count shown in the header while it animates; coinsIncreament is how much
    /// each flying coin adds.
    /// </summary>
    int coinsStart, coinsIncreament;
    /// <summary>
    /// Remembers whether the header was visible before the reward popup forced it on, so
    /// CoinAnimation can restore it.
    /// </summary>
    bool prenabled;
    int coinsToAnim;
    /// <summary>
    /// Guards ClosePanel so that clicks or stacked listeners start the closing coroutine only once.
    /// </summary>
    bool animationStarted;
    IEnumerator CoinAnimation(int coins)
    {
        Header.instace.gameObject.SetActive(true);
        SoundManager.instance.PlayClip(SoundManager.instance.coinRewardClip);

        // One coin is spawned per step: 100 coins with a step of 10 gives 10 coins, 0.1 seconds
        // apart. With 0 coins the loop is skipped and only the 1.5 second wait remains.
        for (int i = 0; i < coins; i += coinsIncreament)
        {

            GameObject coin = Instantiate(coinObject, icon.transform.position, Quaternion.identity);
            coin.SetActive(true);
            // worldPositionStays true keeps the coin at the icon's on-screen spot after it is
            // reparented under the popup.
            coin.transform.SetParent(popup.transform, true);


            LeanTween.move(coin, Header.instace.coinPosition.position, 1).setDestroyOnComplete(true).setOnComplete(() =>
            {
                // Tween callbacks can fire after this object is disabled; the check stops header
                // updates in that case.
                if (gameObject.activeSelf)
                {
                    coinsStart += coinsIncreament;
                    Header.instace.UpdateCoinAnim(coinsStart);
                }
            });
            yield return new WaitForSeconds(0.1f);
        }

        // The 1.5 second wait outlasts the 1 second tween, so the last coins land before
        // UpdateCoins sets the header to the real total.
        yield return new WaitForSeconds(1.5f);
        Header.instace.UpdateCoins();
        GameMnager.instance.ResumeGame();
        Header.instace.gameObject.SetActive(prenabled);
        // During gameplay the header is always left on, whatever prenabled holds.
        if (MenuManager.instance.gameState == GameState.Game)
        {
            Header.instace.gameObject.SetActive(true);
        }
        popup.SetActive(false);
    }
    public void setPopUpOk(string titleText, string topText, string bottomStr, int coins, int coinNum, UnityEngine.Events.UnityAction yesAction, int textHeight = 100, string yesLabel = "Cool")
    {
        popup.SetActive(true);
        popupTitleText.text = titleText;
        popupText.text = topText;
        bottomText.text = bottomStr;
        coinsStart = Global.coins;
        // Mathf.Max keeps the step at least 1: 5 coins over 10 coin images gives 5 / 10 = 0 in
        // integer division, raised to 1, so 5 coins fly. coinNum must not be 0, because integer
        // division by zero throws.
        coinsIncreament = Mathf.Max(1, coins / coinNum);
        coinsToAnim = coins;

        popupText.GetComponent<RectTransform>().sizeDelta = new Vector2(595, textHeight);
        yesText.text = yesLabel;
        yesButton.onClick.RemoveAllListeners();
        // Here ClosePanel is added before yesAction, so the coin animation starts before the
        // caller's action; the other setters run the action first.
        yesButton.onClick.AddListener(ClosePanel);
        yesButton.onClick.AddListener(yesAction);
        // The game stays paused while the reward popup is up; CoinAnimation resumes it at the end.
        GameMnager.instance.PauseGame();
        if (MenuManager.instance.gameState == GameState.Game)
        {
            prenabled = Header.instace.gameObject.activeSelf;
        }
        else
        {
            prenabled = false;
        }
        Header.instace.gameObject.SetActive(true);
        animationStarted = false;
        SoundManager.instance.PlayClip(SoundManager.instance.popupClip);

    }
    public void setPopUpOk(string titleText, string topText, Sprite sprite, string bottomStr, UnityEngine.Events.UnityAction yesAction, int textHeight = 100, string yesLabel = "Ok", bool closeEnable = true)
    {
        // A white background leaves the background image untinted.
        setPopUpOk(Color.white, titleText, topText, sprite, bottomStr, yesAction, textHeight, yesLabel, closeEnable);
    }
    public void setPopUpOk(Color bgColor, string titleText, string topText, Sprite sprite, string bottomStr, UnityEngine.Events.UnityAction yesAction, int textHeight = 100, string yesLabel = "Ok", bool closeEnable = true)
    {
        popup.SetActive(true);
        popupTitleText.text = titleText;
        popupText.text = topText;
        icon.sprite = sprite;
        bottomText.text = bottomStr;
        popupText.GetComponent<RectTransform>().sizeDelta = new Vector2(595, textHeight);
        yesText.text = yesLabel;
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(yesAction);
        yesButton.onClick.AddListener(ClosePanel);
        popupBgImage.color = bgColor;
        // With nothing to animate, closing only waits 1.5 seconds, resumes the game and hides the
        // popup.
        coinsToAnim = 0;
        animationStarted = false;
        if (closeEnable)
        {
            closeButton.gameObject.SetActive(true);
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(ClosePanel);
        }
        else
            closeButton.gameObject.SetActive(false);
        noButton.gameObject.SetActive(false);
        SoundManager.instance.PlayClip(SoundManager.instance.popupClip);
    }

    public void setPopUp(string titleText, string topText, Sprite sprite, string bottomStr, UnityEngine.Events.UnityAction yesAction, UnityEngine.Events.UnityAction noAction, int textHeight = 150, string yesLabel = "Yes", bool closeEnable = false)
    {
        popup.SetActive(true);
        popupTitleText.text = titleText;
        popupText.text = topText;
        icon.sprite = sprite;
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
        coinsToAnim = 0;
        animationStarted = false;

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
        // Re-reads Global.coins at close time, overriding the value setPopUpOk stored when the
        // popup opened.
        coinsStart = Global.coins;
       
        if (animationStarted)
        {
            return;
        }
        animationStarted = true;
        StartCoroutine(CoinAnimation(coinsToAnim));
        SoundManager.instance.PlayButtonSound();
    }
}
