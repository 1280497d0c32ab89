/*
 * Backs the in-game store screen, pausing the game while it is open and resuming it on close. Each
 * purchase start checks that the IAP store controller exists, then hides the close control and
 * disables buttons. transactionCompleted restores them, either from a result handler or six
 * seconds later from RenableAfterWait. Coin completion handlers credit coins locally, save, report
 * the same amount to PlayfabManager and refresh the header. Update keeps the rewarded-video button
 * in step with ad availability while no transaction is running.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;


public class Store : MonoBehaviour
{
    public Button AdButton;

    public GameObject purchangeFailed;

    public Text failedText;

    public GameObject closeObject;

    public GameObject popup;

    public Text popupText;

    public Text popupTitleText;

    public Button buttonPack1;

    public Button buttonPack2;

    public Button buttonPack3;

    public Button noAds;

    /// <summary>
    /// Methods ///
    /// </summary>

    void OnEnable()
    {
        GameMnager.instance.PauseGame();

        if (AdsManager.instance.isVideoAdAvailable())
        {
            AdButton.interactable = true;
        }
        else
        {
            AdButton.interactable = false;
        }
        
        // Re-enables the close control and purchase buttons on every open, so none stay disabled
        // from an earlier transaction.
        transactionCompleted();
    }

    public void OnClose()
    {
        GameMnager.instance.ResumeGame();

        SoundManager.instance.PlayButtonSound();

        gameObject.SetActive(false);
    }

    void transactionStart()
    {
        closeObject.SetActive(false);
        AdButton.interactable = false;
        
        // The controls come back after six seconds even if no purchase result has arrived.
        StartCoroutine(RenableAfterWait());
    }

    IEnumerator RenableAfterWait()
    {
        yield return new WaitForSeconds(6);

        transactionCompleted();
    }

    void NetworkError()
    {
        popup.SetActive(true);
        popupTitleText.text = " Network Failure";
        popupText.text = "Unable to connect to the network. Please check your network settings and login credentials and try again.";
    }

    public void PurchaseStartRemoveAds()
    {
        SoundManager.instance.PlayButtonSound();

        // A null store controller means IAP is not initialised. No transaction state is entered
        // and a network error is shown instead.
        if (IAPButton.IAPButtonStoreManager.Instance.StoreController == null)
        {
            NetworkError();
            return;
        }

        transactionStart();

        noAds.interactable = false;

        AnalyticsManager.LogEvent("IAP", "IAP_RemoveAds", 0);
    }

    public void PurchaseStart1()
    {
        SoundManager.instance.PlayButtonSound();

        if (IAPButton.IAPButtonStoreManager.Instance.StoreController == null)
        {
            NetworkError();
            return;
        }
        transactionStart();

        buttonPack1.interactable = false;

        AnalyticsManager.LogEvent("IAP", "IAP_CoinsPack_1", 0);
    }

    public void PurchaseStart2()
    {
        SoundManager.instance.PlayButtonSound();

        if (IAPButton.IAPButtonStoreManager.Instance.StoreController == null)
        {
            NetworkError();
            return;
        }
        buttonPack2.interactable = false;

        transactionStart();
        AnalyticsManager.LogEvent("IAP", "IAP_CoinsPack_2", 0);
    }

    public void PurchaseStart3()
    {
        SoundManager.instance.PlayButtonSound();

        if (IAPButton.IAPButtonStoreManager.Instance.StoreController == null)
        {
            NetworkError();
            return;
        }
        buttonPack3.interactable = false;


        transactionStart();
        AnalyticsManager.LogEvent("IAP", "IAP_CoinsPack_3", 0);
    }

    public void OnPurchaseCompletePack1(Product product)
    {
        // Pack sizes are 500, 1050 and 2200 coins for packs 1 to 3. The same amount is saved
        // locally and sent to the remote account.
        Global.coins += 500;

        Global.SaveData();

        PlayfabManager.GetInstance().AddCoins(500);

        Header.instace.UpdateCoins();

        transactionCompleted();
    }

    public void OnPurchaseCompletePack2(Product product)
    {
        Global.coins += 1050;

        Global.SaveData();

        PlayfabManager.GetInstance().AddCoins(1050);

        Header.instace.UpdateCoins();

        transactionCompleted();
    }

    public void OnPurchaseCompletePack3(Product product)
    {
        Global.coins += 2200;

        Global.SaveData();

        PlayfabManager.GetInstance().AddCoins(2200);

        Header.instace.UpdateCoins();

        transactionCompleted();
    }

    public void OnPurchaseCompleteNoAds(Product product)
    {
        // Saves the flag and removes the banner. It does not call transactionCompleted, so the
        // controls return through the six-second timer or the next open.
        Global.noAds = true;

        Global.SaveAds();

        AdsManager.instance.DestroyBanner();
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        transactionCompleted();
        // Cancelled and unknown failures close silently. Any other reason shows its enum name in
        // the failure popup.
        if (reason == PurchaseFailureReason.UserCancelled || reason == PurchaseFailureReason.Unknown)
        {
            return;
        }
        Debug.Log("purchase fail" + reason);

        failedText.text = reason.ToString();
        purchangeFailed.SetActive(true);
    }

    void transactionCompleted()
    {
        closeObject.SetActive(true);
        buttonPack1.interactable = true;
        buttonPack2.interactable = true;
        buttonPack3.interactable = true;
        noAds.interactable = true;
    }

    void Update()
    {
        // While a transaction runs the close object is hidden, so the ad button stays disabled
        // until the transaction ends.
        if (!closeObject.activeSelf) return;

        if (AdsManager.instance.isVideoAdAvailable())
        {
            AdButton.interactable = true;
        }
        else
        {
            AdButton.interactable = false;
        }

    }
}
