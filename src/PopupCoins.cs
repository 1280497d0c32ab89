/*
 * Shows a coin reward popup whose fly-in animation starts as soon as it opens, not when it closes.
 * setPopUpOk starts the header count at Global.coins minus the reward, so the count climbs from
 * the old balance as the coins land. Closing stops further spawning and writes the final coin
 * text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupCoins : MonoBehaviour
{
    public GameObject popup;
    public Text popupText;
    public Image icon;
    public Text iconText;
    public Text popupTitleText;
    public Text yesText;
    public Button yesButton;
    public Button closeButton;

    public static PopupCoins instance = null;

    int coinsStart, coinsIncreament;

    private void Awake()
    {
        instance = this;
    }

    IEnumerator CoinAnimation(int coins)
    {
        yield return new WaitForSeconds(1f);
        SoundManager.instance.PlayClip(SoundManager.instance.coinRewardClip);

        for (int i = 0; i < coins; i += coinsIncreament)
        {
            // Stops spawning as soon as the popup is hidden.
            if (!popup.activeSelf)
                break;
            GameObject coin = Instantiate(icon.gameObject, icon.transform.position, Quaternion.identity);
            coin.transform.SetParent(popup.transform, true);

            LeanTween.move(coin, Header.instace.coinPosition.position, 1).setDestroyOnComplete(true).setOnComplete(() =>
            {
                if (gameObject.activeSelf && popup.activeSelf)
                {
                    coinsStart += coinsIncreament;
                    Header.instace.UpdateCoinAnim(coinsStart);
                }
            });
            yield return new WaitForSeconds(0.1f);
        }
        Header.instace.updateCoinText();

    }
    
    public void setPopUpOk(string titleText, string topText, int coins,int coinNum, UnityEngine.Events.UnityAction yesAction, int textHeight = 100, string yesLabel = "Cool")
    {
        popup.SetActive(true);
        popupTitleText.text = titleText;
        popupText.text = topText;
        iconText.text = string.Empty + coins;
        // Example: with Global.coins at 150, a reward of 50 and coinNum 5, the count starts at 100
        // with a step of 10; five coins each add 10, ending at 150.
        coinsStart = Global.coins - coins;
        coinsIncreament = Mathf.Max(1, coins / coinNum);
        popupText.GetComponent<RectTransform>().sizeDelta = new Vector2(595, textHeight);
        yesText.text = yesLabel;
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(ClosePanel);
        // ClosePanel runs before yesAction, so the popup is already hidden when the caller's
        // action runs.
        yesButton.onClick.AddListener(yesAction);
        StartCoroutine(CoinAnimation(coins));
        SoundManager.instance.PlayClip(SoundManager.instance.popupClip);
    }

    void ClosePanel()
    {
        // Stopping the coroutines halts spawning, but coins already in flight still arrive; their
        // callbacks skip the header update because the popup is inactive.
        StopAllCoroutines();
        popup.SetActive(false);
        SoundManager.instance.PlayButtonSound();
        Header.instace.updateCoinText();
    }
}
