/*
 * Pauses the game while this store menu is open. About every two seconds it enables the ad button
 * with a white image if a video ad is available, and otherwise disables and dims it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreMenu : MonoBehaviour
{
    public Button AdButton;

    public Image AdImage;

    private Color disableColor = new Color32(200, 200, 200, 128);

    private float adCheckTime = 2.0f;

    /// <summary>
    /// Methods ///
    /// </summary>
    void OnEnable()
    {
        GameMnager.instance.PauseGame();
        // Starting at the threshold means the first Update with any elapsed time runs the check at
        // once instead of after two seconds.
        adCheckTime = 2.0f;
    }

    void Update()
    {
        adCheckTime += Time.deltaTime;

        
        if(adCheckTime > 2.0f)
        {
            adCheckTime = 0;
            if (AdsManager.instance.isVideoAdAvailable())
            {
                AdButton.interactable = true;
                AdImage.color = Color.white;
            }
            else
            {
                AdButton.interactable = false;
                AdImage.color = disableColor;
            }
        }

        
    }

    public void OnClose()
    {
        GameMnager.instance.ResumeGame();

        SoundManager.instance.PlayButtonSound();

        gameObject.SetActive(false);
    }

}
