/*
 * Acts as the single menu controller, reached through the static instance, that switches between
 * the main menu, game and game-over panels. It keeps exactly one state panel active at a time.
 * Start puts the game into the main-menu state and clears local notifications. The controller also
 * shows the stage-unlocked popup after a short delay, and it offers the special-unlock purchase
 * through StoreManager once the store reports itself initialized.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;

/// <summary>
/// ChangeState maps each value to one panel: MainMenu to mainMenu, Game to gamePanel and GameOver
/// to gameOver.
/// </summary>
public enum GameState
{
    MainMenu = 0,
    Game = 1,
    GameOver = 2
}
public class MenuManager : MonoBehaviour
{
    public static MenuManager instance = null;

    public GameState gameState;

    public GameObject Header;
    public GameObject mainMenu;
    public GameObject gamePanel;
    public GameObject gameOver;
    public GameObject stageMenu;
    GameObject currentPanel, prevSelected;

    public Sprite coinSprite, spacialUnlockSprite;

    public Sprite[] stageIcons;

    private void Awake()
    {
        // Assigned in Awake so other components can use instance from their Start onward; a second
        // MenuManager would replace this reference.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        ChangeState(GameState.MainMenu);
        UnifiedNotifications.UnifiedNotificationsService.ClearLocalNotifications(false, true);
    }

    public void StageUnLock()
    {
        // The coroutine runs on this component, and Unity stops it if this object is deactivated
        // during the half-second wait, so the popup would then never show.
        StartCoroutine(StageUnlockPopup());
    }

    public IEnumerator StageUnlockPopup()
    {
        yield return new WaitForSeconds(0.5f);
        FallingAnimation.instace.EmojiRain();
        // Global.stageNumber is zero-based, so the title adds one: stageNumber 2 reads "Stage 3"
        // with stageIcons[2] and stageNames[2]. The empty callback means OK only closes the popup.
        PopupWithImage.instance.setPopUpOk("Yay!!!", " Stage " + (Global.stageNumber + 1), instance.stageIcons[Global.stageNumber], Global.stageNames[Global.stageNumber], "  is unlocked!", () =>
        {

        }, 80, "Cool", false);
    }
    public void SpcialUnlockClick()
    {
        // Tells the player about the failure; SpcialUnlock itself returns silently in the same
        // case.
        if (!StoreManager.instance.initialized)
        {
            GenaricPopup.instance.setPopUp("Network Failure", "Unable to connect to the network. Please check your network settings and login credentials and try again.");
            return;
        }

        SpcialUnlock();

    }
    public void SpcialUnlock()
    {
        if (!StoreManager.instance.initialized)
        {
            return;
        }
        Product product = StoreManager.instance.GetProduct("special_unlock_stage2to5");
        // The price comes from store metadata, so it is already formatted in the player's local
        // currency.
        string priceString = product.metadata.localizedPriceString;
        PopupWithImage.instance.setPopUpOk(new Color32(0, 192, 255, 255),"Special Unlock Offer!", "Buy this offer to ", spacialUnlockSprite, "Unlock all stages", "for a mega discounted price " + priceString, () =>
        {
            StoreManager.instance.InitiatePurchase("special_unlock_stage2to5");
            Debug.Log("Yes");
        }, 80, "Buy", true);

    }

    public void ChangeState(GameState newState)
    {
        Debug.Log("Change state"+newState);
        // Hiding the old panel first keeps one state panel visible; on the very first call
        // currentPanel is still null.
        if (currentPanel != null)
        {
            currentPanel.SetActive(false);
        }
        gameState = newState;
        switch (gameState)
        {
            case GameState.MainMenu:
                Header.SetActive(false);
                currentPanel = mainMenu;
                currentPanel.SetActive(true);
                SoundManager.instance.PlayMenuMusic();
                break;
            case GameState.Game:
                // Order here: the loading screen and music come first, then the panel and header,
                // and GameMnager.StartGame is called last, once the game panel is active.
                LoadingScreen.Instance().StartLoading();
                SoundManager.instance.PlayGameMusic();
                currentPanel = gamePanel;
                currentPanel.SetActive(true);
                Header.SetActive(true);
                GameMnager.instance.StartGame();
                break;
            case GameState.GameOver:
                Header.SetActive(true);
                currentPanel = gameOver;
                currentPanel.SetActive(true);
                break;
        }
    }

    public bool IsPlaying()
    {
        return gameState == GameState.Game;
    }

    void ClosePanel(GameObject panel)
    {
        panel.SetActive(false);
        EventSystem.current.SetSelectedGameObject(prevSelected);
    }
}
