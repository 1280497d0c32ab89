/*
 * Provides MenuTest, the shared base for menu tests, and the store tests built on it. MenuTest's
 * constructor moves Global.lastDate 12 hours ahead and closes the spin panel before any derived
 * constructor or test runs, and its helpers read button interactability and the server coin
 * balance. The store tests switch the fake UnityPurchasing billing callback and the platform,
 * click through settings, the header store, the codeless store panel, stage offers and replay, and
 * check coins, flags and PlayerPrefs locally and on PlayFab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Menus without the gift popup and the spin panel in the way.
public abstract class MenuTest : SceneTest
{
    protected MenuTest() { Global.lastDate = DateTime.Now.AddHours(12); Do("click SpinClose"); }

    protected static bool Usable(string n) => Find(n).GetComponent<Button>().interactable;

    /// <summary>
    /// Returns 0 when the CO currency is absent, and also when the callback has not run by the time
    /// GetUserInventory returns, since c keeps its initial value.
    /// </summary>
    protected static int ServerCoins()
    {
        int c = 0;
        PlayFabClientAPI.GetUserInventory(new(), r => c = r.VirtualCurrency.GetValueOrDefault("CO"), null);
        return c;
    }
}

// Settings, Unity IAP store menu and codeless store panel, stage unlock and special offers, replay.
public class StoreTests : MenuTest
{
    [Fact]
    public void SettingsSoundIsSavedMusicFollowsRateFeedbackCredits()
    {
        Do("click SettingsButton", "click SoundToggle");
        Assert.False(Global.sounds);
        Assert.Equal(0, PlayerPrefs.GetInt("sounds"));
        Assert.Equal("Sound Off", Text("SoundText"));
        Assert.False(SoundManager.instance.musicSource.isPlaying);
        Assert.False(On("RestoreButton"));
        // Turning sound back on restarts music; rate and feedback are logged as URLs the phone
        // opens, and credits replaces the settings panel, which returns once credits close.
        var log = Do("click SoundToggle", "click RateButton", "click FeedbackButton", "click CreditsButton");
        Assert.Equal(1, PlayerPrefs.GetInt("sounds"));
        Assert.True(SoundManager.instance.musicSource.isPlaying);
        Assert.Contains("Phone opens market://details?id=com.emoji.game", log);
        Assert.Contains("Phone opens mailto:support%40studio.example?subject=Feedback+on+Emoji+Puzzle", log);
        Assert.Contains("Northwind Games", Text("CreditText"));
        Assert.False(On("SettingsPanel"));
        Do("click CreditClose");
        Assert.Equal("Sound On", Text("SoundText"));
        Do("click SettingsClose");
        Assert.False(On("SettingsPanel") || On("CreditPanel"));
    }

    [Fact]
    public void RestoreOnIPhoneFailsSucceedsOrIsAlreadyActive()
    {
        // Restore is exercised with the platform set to iPhone; the default billing callback makes
        // the first restore fail and leaves the button usable.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Do("click SettingsButton", "click RestoreButton");
        Assert.Equal("Restore Failed", Text("RestoreTitle"));
        Assert.True(Usable("RestoreButton"));
        // Only no_ads is approved, so the restore finds it; the button is disabled while the
        // restore runs and enabled again once the success popup appears about two seconds later.
        UnityPurchasing.Billing = p => p.definition.id == "no_ads";
        Do("click RestoreClose", "click RestoreButton");
        Assert.False(Usable("RestoreButton"));
        Do("wait 2.1");
        Assert.Equal("Restore Success", Text("RestoreTitle"));
        Assert.True(Global.noAds && Usable("RestoreButton"));
        Do("click RestoreClose", "click RestoreButton");
        Assert.Equal("Restore", Text("RestoreTitle"));
    }

    [Fact]
    public void HeaderStoreShowsPricesAndAddsCoinsOnlyWhenPaid()
    {
        Do("click PlayButton", "click Stage1Play", "wait 3", "click AddCoinsButton");
        Assert.Equal(new[] { "$0.99", "$1.99", "$3.99", "$9.99" }, Enumerable.Range(1, 4).Select(i => Text("CoinPack" + i + "Price")));
        Assert.False(Usable("StoreVideoButton"));
        Assert.True(GameMnager.instance.isPaused);
        // Declined billing logs the product, its price and the outcome, shows Transaction Failed
        // and leaves the 20 starting coins.
        Assert.Contains("coins_pack1 $0.99 -> declined", Do("click CoinPack1Button"));
        Assert.Equal("Transaction Failed!", Text("YesNoTitle"));
        Assert.Equal(20, Global.coins);
        UnityPurchasing.Billing = p => true;
        // After approving billing: 20 + 500 = 520 on the device and in PlayerPrefs, while the
        // server shows only the 500 purchased.
        Do("click YesNoYes", "click CoinPack1Button");
        Assert.Equal(520, Global.coins);
        Assert.Equal(520, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(500, ServerCoins());
        Assert.Equal("Purchase Complete!", Text("CoinsTitle"));
        Do("click CoinsYes", "click StoreClose");
        Assert.False(On("StoreMenu") || GameMnager.instance.isPaused);
        Assert.Equal("520", Text("CoinText"));
    }

    [Fact]
    public void FailedPurchaseHidesSpinnerAndKeepsPauseStateAfterOk()
    {
        // From the main menu with declined billing, the game stays paused behind the failure popup
        // until its Yes button is pressed.
        Do("click NoAdsButton");
        Assert.Equal("Transaction Failed!", Text("YesNoTitle"));
        Assert.True(GameMnager.instance.isPaused);
        Assert.False(On("PurchaseLoading") || Global.noAds);
        Do("click YesNoYes");
        Assert.False(GameMnager.instance.isPaused);
    }

    [Fact]
    public void EachPaidProductGivesItsReward()
    {
        UnityPurchasing.Billing = p => true;
        void Buy(string id) { StoreManager.instance.InitiatePurchase(id); Do("wait 0.1"); }
        // coins tracks the expected total: each pack adds n, e.g. 20 + 500 = 520 after
        // coins_pack1, and CoinsIconText shows only the amount of the pack just bought.
        int coins = Global.coins;
        foreach (var (id, n) in new[] { ("coins_pack1", 500), ("coins_pack2", 1050), ("coins_pack3", 2200), ("coins_pack4", 10000) })
        {
            Buy(id);
            Assert.Equal(coins += n, Global.coins);
            Assert.Equal(n + "", Text("CoinsIconText"));
        }
        // Coin packs also set noAds, so the flag and its Ads key are cleared to prove that no_ads
        // sets them by itself.
        Assert.True(Global.noAds);
        Global.noAds = false;
        PlayerPrefs.DeleteKey("Ads");
        Buy("no_ads");
        Assert.Equal(1, PlayerPrefs.GetInt("Ads"));
        Assert.Equal(" You have successfully purchased Remove Ads", Text("YesNoText"));
        // Stage s is stored at index s - 1 and under key "stage" + (s - 1): unlock_stage2 sets
        // index 1 and "stage1".
        for (int s = 2; s <= 12; s++)
        {
            Buy("unlock_stage" + s);
            Assert.True(Global.stageUnloacked[s - 1]);
            Assert.Equal(1, PlayerPrefs.GetInt("stage" + (s - 1)));
            Assert.Equal(" Stage " + s, Text("WithImageText"));
        }
        // With only stage 6 locked again, the special unlock here sets every stage, saves
        // AllStageUnlocked and reports All stages, unlike the inventory test where it reports
        // Stage 2 to Stage 5.
        Global.stageUnloacked[5] = false;
        Buy("special_unlock_stage2to5");
        Assert.True(Global.stageUnloacked.All(u => u));
        Assert.Equal(1, PlayerPrefs.GetInt("AllStageUnlocked"));
        Assert.Equal("All stages", Text("WithImageText"));
        // The server holds only purchased coins, i.e. the local total less the 20 present before
        // buying.
        Assert.Equal(coins - 20, ServerCoins());
    }

    [Fact]
    public void CodelessStorePanelReportsFailureAndBuysPacksAndNoAds()
    {
        Do("click StoreButton");
        Assert.Equal("$0.99", Text("Pack1ButtonPrice"));
        Assert.Equal("$1.99", Text("NoAdsPackButtonPrice"));
        Assert.False(Usable("StoreAdButton"));
        Assert.True(GameMnager.instance.isPaused);
        Do("click Pack1Button");
        Assert.Equal("PaymentDeclined", Text("FailedText"));
        Assert.True(Usable("Pack1Button") && On("StorePanelClose"));
        Do("click InAppFailClose");
        UnityPurchasing.Billing = p => true;
        // Pack 2 adds 1050: 20 + 1050 = 1070 locally and in the header, 1050 on the server.
        Do("click Pack2Button");
        Assert.Equal(1070, Global.coins);
        Assert.Equal(1050, ServerCoins());
        Assert.Equal("1070", Header.instace.coinText.text);
        Do("click NoAdsPackButton");
        Assert.True(Global.noAds);
        Assert.Equal(1, PlayerPrefs.GetInt("Ads"));
        // After a 6.1 second wait, a user cancellation is reported directly, with a null product,
        // and must not open the failure panel.
        Do("wait 6.1");
        Find("Store").GetComponent<Store>().OnPurchaseFailed(null, PurchaseFailureReason.UserCancelled);
        Assert.False(On("InAppFailPanel"));
        Do("click StorePanelClose");
        Assert.False(On("Store") || GameMnager.instance.isPaused);
    }

    [Fact]
    public void StoreDownEveryPurchaseShowsNetworkFailure()
    {
        // Available is set between Reset and Build so the rebuilt scene starts without a working
        // store; the rebuilt scene needs its own SpinClose click, and the iPhone platform makes
        // the Restore button reachable.
        Host.Reset();
        UnityPurchasing.Available = false;
        MainScene.Build();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Do("wait 0.5", "click SpinClose", "click StoreButton", "click Pack1Button");
        Assert.Equal(" Network Failure", Text("StorePopupTitle"));
        Do("click StorePanelClose", "click SettingsButton", "click RestoreButton");
        Assert.Equal(" Network Failure", Text("RestoreTitle"));
        var t = GenaricPopup.instance.popupTitleText;
        foreach (var c in new[] { "NoAdsButton", "PlayButton", "Stage2Locked", "SpecialUnlockButton", "Stage1Play", "AddCoinsButton" })
        {
            // Blanking the title first means an empty result shows the click raised no failure
            // popup; only PlayButton and Stage1Play, which open menus rather than buy, are
            // expected to stay blank.
            t.text = "";
            Do("click " + c, "wait 2");
            Assert.Equal(c == "PlayButton" || c == "Stage1Play" ? "" : "Network Failure", t.text);
        }
        Assert.False(On("StoreMenu"));
    }

    [Fact]
    public void LockedStageOffersUnlockAndUnlocksWhenPaid()
    {
        // Stage 2 sits at index 1; the offer shows its price, and declined billing leaves it
        // locked.
        Do("click PlayButton", "click Stage2Locked");
        Assert.Equal("Would you like to unlock Stage 2", Text("WithImageText"));
        Assert.Equal(" for  $0.99? ", Text("WithImageBottomText"));
        Do("click WithImageYes");
        Assert.Equal("Transaction Failed!", Text("YesNoTitle"));
        Assert.False(Global.stageUnloacked[1]);
        UnityPurchasing.Billing = p => true;
        Do("click YesNoYes", "click Stage2Locked", "click WithImageYes");
        Assert.True(Global.stageUnloacked[1]);
        Assert.True(On("Stage2Play") && !On("Stage2Locked"));
        Assert.Equal("Wooohhooo!", Text("WithImageTitle"));
    }

    [Fact]
    public void SpecialOfferShowsOnceADayWhileThreeStagesLockedAndUnlocksAll()
    {
        // A launch count of 2 lets the offer open with the stage menu; today's day of the month is
        // saved so the offer is not shown again the same day.
        Global.gameLaunchCount = 2;
        Do("click PlayButton");
        Assert.Equal("for a mega discounted price $2.99", Text("WithImageBottomText"));
        Assert.Equal(DateTime.Today.Day, PlayerPrefs.GetInt("Day"));
        Do("click WithImageClose", "click StageMenuBack", "click PlayButton");
        Assert.False(On("WithImagePanel"));
        UnityPurchasing.Billing = p => true;
        Do("click SpecialUnlockButton", "click WithImageYes");
        Assert.True(Global.stageUnloacked.All(u => u));
        Assert.False(On("SpecialUnlockButton"));
        // Clearing the saved day would allow another showing, but with no stage locked the offer
        // stays hidden.
        PlayerPrefs.SetInt("Day", 0);
        Do("click WithImageYes", "click StageMenuBack", "click PlayButton");
        Assert.False(On("WithImagePanel"));
    }

    [Fact]
    public void CompletedStageReplaysFromLevelOneAfterConfirming()
    {
        // Level 101 in stage 1 marks the stage complete; declining the replay alert keeps it,
        // while confirming restarts at level 1 and enters the game in stage index 0.
        Global.levelNumber[0] = 101;
        Do("click PlayButton", "wait 1");
        Assert.Equal("Stage Complete!", Text("Stage1Level"));
        Do("click Stage1Replay");
        Assert.Equal("Alert", Text("YesNoTitle"));
        Do("click YesNoNo");
        Assert.Equal(101, Global.levelNumber[0]);
        Do("click Stage1Replay", "click YesNoYes", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("StageCount0"));
        Assert.Equal(GameState.Game, MenuManager.instance.gameState);
        Assert.Equal(0, Global.stageNumber);
        Assert.Equal("Level 1", Text("LevelText"));
    }
}
