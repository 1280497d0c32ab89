/*
 * Coin header and store entry point, reached through the static instace. Coin text is updated
 * three ways: from Global.coins with a pulse, from a given number with a pulse for counting
 * animations, or as plain text with no animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Header : MonoBehaviour {

    public static Header instace;
    public GameObject storeObject;
    public GameObject storeFaceBookObject;
    public RectTransform coinHeaderTrans;
    public RectTransform coinPosition;
    public Text coinText;
    public bool noneed;
    void Awake()
    {
        // Registers the instance, then leaves the header inactive with its coin text already
        // filled.
        instace = this;
       gameObject.SetActive(true);
        gameObject.SetActive(false);
        UpdateCoins();
    }

    public void OnAddCoins()
    {
        // The store opens only when purchasing is initialized and the store isn't already open;
        // otherwise a network-failure message and sound play.
        if (StoreManager.instance.initialized)
        {
            if (!storeObject.activeSelf)
            {
                SoundManager.instance.PlayClip(SoundManager.instance.popupClip);
                storeObject.SetActive(true);
                FallingAnimation.instace.CoinRain();
            }
        }
        else
        {
            GenaricPopup.instance.setPopUp("Network Failure", "Unable to connect to the network. Please check your network settings and login credentials and try again.");
            SoundManager.instance.PlayClip(SoundManager.instance.transactionFailClip);
        }
    }

    public void UpdateCoins()
    {
        
            coinText.text = "" + Global.coins;
       

        // Pulse that grows to 1.2 over 0.3 s, then shrinks back over 0.3 s after a 0.3 s delay,
        // 0.6 s in total.
        LeanTween.scale(coinHeaderTrans, new Vector3(1.2f, 1.2f, 1.2f), 0.3f);
        LeanTween.scale(coinHeaderTrans, Vector3.one, 0.3f).setDelay(0.3f);
    }

    public void UpdateCoinAnim(int coins)
    {
            coinText.text = "" + coins;

        LeanTween.scale(coinHeaderTrans, new Vector3(1.2f, 1.2f, 1.2f), 0.3f);
        LeanTween.scale(coinHeaderTrans, Vector3.one, 0.3f).setDelay(0.3f);
    }

    public void updateCoinText()
    {
        coinText.text = "" + Global.coins;
    }

    public void OnStoreClose()
    {
        storeObject.SetActive(false);
        // Closing the store also calls ResumeGame on the game manager.
        GameMnager.instance.ResumeGame();
        SoundManager.instance.PlayButtonSound();
    }
}
