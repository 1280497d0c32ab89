/*
 * Checks the social features end to end by clicking named scene objects with Do and asserting on
 * its log text, component state, PlayerPrefs and PlayFab data. Each test starts from MenuTest's
 * menu with the static friend caches emptied, then walks the UI or calls a manager directly,
 * advancing time with wait steps before asserting. Purchase tests first check the declined path,
 * then replace the billing callback so payment is approved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Facebook.Unity;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Facebook sign-in, invites, sharing and purchases; native share; share-and-get-coins popup.
public class SocialTests : MenuTest
{
    /// <summary>
    /// Runs after the base constructor and empties static friend state, so friends or pictures
    /// loaded by an earlier test cannot appear in the invite window.
    /// </summary>
    public SocialTests()
    {
        GameStateManager.InvitableFriends = new List<object>();
        GameStateManager.FriendImages.Clear();
    }

    /// <summary>
    /// Returns the OrderIds value only if GetUserData runs its callback before returning; otherwise
    /// s is still null.
    /// </summary>
    static string OrderIds()
    {
        string s = null;
        PlayFabClientAPI.GetUserData(new(), r => s = r.Data["OrderIds"].Value, null);
        return s;
    }

    [Fact]
    public void FacebookSignInThenSameButtonOpensInvites()
    {
        // The first click signs in; the second click on the same button, now logged in, opens the
        // invite window instead of signing in again.
        Assert.Contains("Facebook: logged in as 10000 with public_profile,user_friends", Do("click FBLoginButton"));
        Assert.True(FB.IsLoggedIn && Usable("FBLoginButton"));
        Assert.False(On("InviteFriends"));
        Do("click FBLoginButton");
        Assert.True(On("InviteFriends"));
    }

    [Fact]
    public void InviteWindowListsFriendsWithPicturesAndSendsSelected()
    {
        var png = Path.Combine(Application.persistentDataPath, "a.png");
        File.WriteAllBytes(png, new Texture2D(2, 2).EncodeToPNG());
        var graph = Path.Combine(Application.persistentDataPath, "graph.json");
        // Builds one JSON entry per name, with ids starting at 1 (Ann is "1", Cy is "3") and every
        // picture pointing at the local PNG; doubled braces are literal braces in the interpolated
        // string.
        var f = string.Join(",", new[] { "Ann", "Bob", "Cy" }.Select((n, i) => $"{{\"id\":\"{i + 1}\",\"first_name\":\"{n}\",\"picture\":{{\"data\":{{\"url\":\"file://{png}\"}}}}}}"));
        File.WriteAllText(graph, "{\"me/invitable_friends\":{\"data\":[" + f + "]}}");
        Environment.SetEnvironmentVariable("FB_GRAPH_FILE", graph);
        Do("click FBLoginButton", "click FBLoginButton");
        var rows = Host.Objects.Where(g => g.name == "FriendRow(Clone)").ToList();
        Assert.Equal(new[] { "Ann", "Bob", "Cy" }, rows.Select(r => r.GetComponent<Text>().text));
        // Each poll first advances the scene by 0.1 seconds (the null check only forces the wait
        // to run), then needs every row's texture, using UnityEngine.Object's conversion to false
        // when null; polling stops after 5000 ms.
        Assert.True(SpinWait.SpinUntil(() => Do("wait 0.1") != null && rows.All(r => r.GetComponentInChildren<RawImage>().texture), 5000));
        var toggles = rows.Select(r => r.GetComponentInChildren<Toggle>()).ToList();
        // The first click clears every toggle; the second reselects them, and clicking
        // FriendToggle then clears one, which must also uncheck SelectAll.
        Do("click SelectAllToggle");
        Assert.DoesNotContain(toggles, t => t.isOn);
        Do("click SelectAllToggle", "click FriendToggle");
        Assert.False(Find("SelectAllToggle").GetComponent<Toggle>().isOn);
        // Only ids 1 and 2 remain, so the cleared toggle is Cy's (id 3).
        Assert.Contains("app request 'Come and solve emoji puzzles with me!' to 1,2 ->", Do("click SendInviteButton"));
        Assert.False(On("InviteFriends"));
    }

    [Fact]
    public void ShareToFacebookPostsScreenshotWithMessageOrCloses()
    {
        var gm = GameMnager.instance;
        Do("click PlayButton", "click Stage1Play", "wait 3");
        FBManager.instance.OnShare();
        Do("wait 0.1");
        Assert.True(FBLogin.HavePublishActions && gm.isPaused);
        Assert.NotNull(Find("ShareImage").GetComponent<RawImage>().texture);
        // The post carries the fixed message and the screenshot's byte count; posting and closing
        // both hide the panel and unpause.
        Assert.Matches(@"Facebook: POST me/photos \{""message"":""Can you guess these emojis\?"",""image"":""\d+ bytes""\}", Do("click SharePostButton"));
        Assert.False(On("SharePanel") || gm.isPaused);
        FBManager.instance.OnShare();
        Do("wait 0.1");
        Assert.DoesNotContain("POST", Do("click ShareCloseButton"));
        Assert.False(On("SharePanel") || gm.isPaused);
    }

    [Fact]
    public void FacebookCoinPackIsAddedOnlyWhenPaid()
    {
        Do("click PlayButton", "click Stage1Play", "wait 3", "click FBStoreButton");
        // With the default billing callback the payment comes back unpaid, so the error is logged,
        // the spinner is hidden and the starting 20 coins stay.
        var log = Do("click FBCoinPack1Button");
        Assert.Contains("-> unpaid", log);
        Assert.Contains("Payment error", log);
        Assert.False(On("PurchaseLoading"));
        Assert.Equal(20, Global.coins);
        // Once billing approves: 20 + 500 = 520 on the device and in PlayerPrefs, but the server
        // holds only the 500 granted.
        FB.Canvas.Billing = _ => true;
        Assert.Contains("grants coinpack_1", Do("click FBCoinPack1Button", "wait 1"));
        Assert.Equal(520, Global.coins);
        Assert.Equal(520, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(500, ServerCoins());
        Assert.Equal("Purchase Complete coinpack_1", Text("MessageText"));
        Assert.Equal("{\"orderIds\":[]}", OrderIds());
    }

    [Fact]
    public void InventoryCheckConsumesCoinPacksOnceAndUnlocksStages()
    {
        FB.Canvas.Billing = _ => true;
        void Buy(string id) { FBManager.instance.BuyStageUnlock(id); Do("wait 1"); }
        Buy("coinpack_2");
        Buy("unlock_stage3");
        // 20 + 1050 from coinpack_2 = 1070. Stage 3 is index 2 in stageUnloacked and key "stage2"
        // in PlayerPrefs.
        Assert.Equal(1070, Global.coins);
        Assert.True(Global.stageUnloacked[2]);
        Assert.Equal(1, PlayerPrefs.GetInt("stage2"));
        Assert.Equal(" Stage 3", Text("WithImageText"));
        Do("click WithImageYes", "click StageMenuBack");
        Buy("special_unlock_stage2to5");
        Assert.Equal("Stage 2 to Stage 5", Text("WithImageText"));
        Assert.True(Global.stageUnloacked.Take(5).All(u => u) && !Global.stageUnloacked[5]);
        Do("click WithImageYes", "click StageMenuBack");
        Buy("coinpack_4");
        // 1070 + 10000 = 11070 locally; the server's 1050 + 10000 = 11050 shows coinpack_2 was not
        // granted a second time.
        Assert.Equal(11070, Global.coins);
        Assert.Equal(11050, ServerCoins());
    }

    [Fact]
    public void NativeShareSendsLinkAndScreenshotIntents()
    {
        Assert.Contains("action=android.intent.action.CHOOSER, android.intent.extra.INTENT=Intent { action=android.intent.action.SEND, type=text/plain, android.intent.extra.TEXT=This game is absolutely addictive, join me https://", Do("click ShareButton"));
        // The in-game ask button saves screenshot.png and shares it as a PNG stream with text
        // naming the current level and stage.
        var log = Do("click PlayButton", "click Stage1Play", "wait 3", "click AskButton", "wait 0.1");
        var png = Path.Combine(Application.persistentDataPath, "screenshot.png");
        Assert.True(File.Exists(png));
        Assert.Contains("type=image/png, android.intent.extra.STREAM=file://" + png + ", android.intent.extra.TEXT=Help me solve Level 1 in Stage WARMING UP, https://", log);
    }

    [Fact]
    public void ShareCoinsPopupShowsAfterTenthLevelSolved()
    {
        // One level short of ten; solving level 1 makes the tenth, so the share popup must appear
        // alongside the game over screen.
        PlayerPrefs.SetInt("LevelsPlayedonNextday", 9);
        Global.coins = 500;
        Do("click PlayButton", "click Stage1Play", "wait 3", "click TutorialClose", "click SolveButton", "wait 5");
        Assert.True(On("GameOver") && On("ShareCoinsPanel"));
        Assert.Contains("android.intent.action.SEND, type=text/plain", Do("click ShareCoinsShare"));
    }

    [Fact]
    public void ShareCoinsPopupNeedsTenLevelsAndTwoDaysSinceLast()
    {
        var s = ShareAndGetCoinsPopup.instance;
        for (int i = 0; i < 9; i++) s.TimerUpdate();
        Assert.False(On("ShareCoinsPanel"));
        s.TimerUpdate();
        Assert.True(On("ShareCoinsPanel"));
        Do("click ShareCoinsClose");
        // dateTime1 holds a DateTime.ToBinary value; one day ago is too recent, so the panel stays
        // hidden and the counter stays at 10 instead of reaching 11.
        PlayerPrefs.SetString("dateTime1", DateTime.Now.AddDays(-1).ToBinary() + "");
        s.TimerUpdate();
        Assert.False(On("ShareCoinsPanel"));
        Assert.Equal(10, PlayerPrefs.GetInt("LevelsPlayedonNextday"));
        PlayerPrefs.SetString("dateTime1", DateTime.Now.AddDays(-3).ToBinary() + "");
        s.TimerUpdate();
        Assert.True(On("ShareCoinsPanel"));
    }
}
