/*
 * Checks the menu's side screens on a profile whose coin gift is 12 hours away, so that popup
 * stays out of the way. Covered are the daily spin panel, button and wheel, each popup type and
 * its buttons, the coin fly-in, the loading fade, and Program.Preview's sprite layout. Spin timing
 * is set by writing spinTime into prefs, and most checks read object names and texts through Find.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Daily spin, slot reels, popups, loading screen and the level preview tool, as a player sees them.
public class ScreenTests : SceneTest
{
    /// <summary>
    /// Runs after SceneTest's constructor, so it overrides the lastDate that the fresh profile was
    /// given.
    /// </summary>
    public ScreenTests() => Global.lastDate = DateTime.Now.AddHours(12);

    static T C<T>(string n) => Host.Objects.First(g => g.name == n).GetComponent<T>();
    /// <summary>
    /// Stores the next spin time t from now, as the string of DateTime.ToBinary.
    /// </summary>
    static void SpinAt(TimeSpan t) => PlayerPrefs.SetString("spinTime", DateTime.Now.Add(t).ToBinary().ToString());

    [Fact]
    public void DailySpinPanelPausesGameClosesAndReopensFromItsButton()
    {
        float x = Find("SpinButton").transform.position.x;
        Assert.True(On("SpinPanel") && GameMnager.instance.isSpinON);
        Assert.Equal("x 2", Text("SpinCount"));
        Assert.Equal("available", C<Image>("SpinButton").sprite.name);
        Assert.True(PlayerPrefs.GetString("freshlyActive") == "false" && PlayerPrefs.HasKey("spinTime"));
        Do("click SpinClose", "wait 3");
        Assert.False(On("SpinPanel") || GameMnager.instance.isSpinON);
        // After closing, the spin button is no longer at its start x, so it moved once the panel
        // closed.
        Assert.NotEqual(x, Find("SpinButton").transform.position.x);
        Do("click SpinButton");
        Assert.True(On("SpinPanel") && GameMnager.instance.isSpinON);
    }

    [Fact]
    public void SpinPanelOpensItselfOnMenuOnlyWhileBothSpinsUnused()
    {
        // Each pass rebuilds the scene on the same prefs. Only with 2 spins left does the panel
        // open itself.
        foreach (int spins in new[] { 2, 1 })
        {
            PlayerPrefs.SetInt("TotalSpinsLeft", spins);
            Host.Reset();
            MainScene.Build();
            Do("wait 0.5");
            Assert.Equal(spins == 2, On("SpinPanel"));
        }
    }

    [Fact]
    public void SpinButtonCountsDownThenRollsOverToReady()
    {
        // A wait of 2 h 5 min 30 s shows as "2:05" with the "notavailable" sprite, and
        // freshlyActive turns "true".
        SpinAt(new TimeSpan(2, 5, 30));
        Do("click SpinClose", "wait 0.1");
        Assert.Equal("2:05", Text("SpinCount"));
        Assert.Equal("notavailable", C<Image>("SpinButton").sprite.name);
        Assert.Equal("true", PlayerPrefs.GetString("freshlyActive"));
        // A spin time only 30 seconds ahead already shows the button as ready, with "x 2", and
        // freshlyActive goes back to "false".
        SpinAt(TimeSpan.FromSeconds(30));
        Do("wait 0.1");
        Assert.Equal("x 2", Text("SpinCount"));
        Assert.Equal("available", C<Image>("SpinButton").sprite.name);
        Assert.Equal("false", PlayerPrefs.GetString("freshlyActive"));
        PlayerPrefs.SetInt("TotalSpinsLeft", 0);
        // For 1 day 3 h 7 min 30 s the label is "3:07", so the day is not shown.
        SpinAt(new TimeSpan(1, 3, 7, 30));
        Do("wait 0.1");
        Assert.Equal("3:07", Text("SpinCount"));
    }

    [Fact]
    public void SpinButtonStandsAsideDuringFirstLevels()
    {
        Do("click SpinClose", "click PlayButton", "click Stage1Play", "wait 4");
        Assert.False(On("SpinButton"));
        Do("click TutorialClose", "wait 0.2");
        // After the level 1 tutorial closes, the button returns at a fixed anchored position.
        Assert.Equal(new Vector2(-100, 116), ((RectTransform)Find("SpinButton").transform).anchoredPosition);
    }

    [Fact]
    public void SpinWheelUsesTheDaysTwoSpinsLocksThreeSecondsAndSettlesOnCells()
    {
        // cells[0] is made slow and placed off-grid at -230. Every other cell must copy its speed
        // into _speed when the wheel starts.
        var cells = Host.Objects.Select(g => g.GetComponent<StateElement>()).Where(c => c).ToArray();
        var slow = (RectTransform)cells[0].transform;
        cells[0].speed = 10;
        slow.anchoredPosition3D = new Vector3(0, -230, 0);
        Do("click SpinWheelButton");
        Assert.All(cells.Skip(1), c => Assert.Equal(c.speed, c._speed));
        Assert.Equal("x 1", Text("SpinCount"));
        // A second spin within 3 seconds is refused as not interactable. After 3.1 seconds in
        // total it is accepted.
        Assert.Contains("not interactable", Do("wait 2.8", "click SpinWheelButton"));
        Assert.Equal(-240, slow.anchoredPosition3D.y);
        Assert.DoesNotContain("not interactable", Do("wait 0.3", "click SpinWheelButton", "wait 7"));
        // Settled cells rest at y where (y + 80) is a multiple of 160, such as 80 or -80. With
        // both daily spins used, the label shows the 24-hour countdown and a third press does not
        // start the cells.
        Assert.All(cells, c => Assert.True(c._speed == 0 && (c.transform.localPosition.y + 80) % 160 == 0));
        Assert.Equal("23:59", Text("SpinCount"));
        Assert.Equal("notavailable", C<Image>("SpinButton").sprite.name);
        Do("click SpinWheelButton");
        Assert.All(cells, c => Assert.Equal(0, c._speed));
        Relaunch();
        Assert.False(On("SpinPanel"));
    }

    [Fact]
    public void ChoicePopupsRunTheirActionAndClose()
    {
        string got = "";
        var y = PopupYesNo.instance;
        // Yes/No mode shows Yes and No but no close button. Ok mode shows close and hides No.
        y.setPopUp("Alert", "Sure?", () => got += "yes", () => got += "no");
        Assert.True(On("YesNoYes") && On("YesNoNo") && !On("YesNoClose"));
        Assert.Equal("Alert", Text("YesNoTitle"));
        Do("click YesNoNo");
        Assert.False(On("YesNoPanel"));
        y.setPopUpOk("Rate us", "Please", () => got += "ok");
        Assert.True(On("YesNoClose") && !On("YesNoNo"));
        Do("click YesNoClose");
        Assert.False(On("YesNoPanel"));
        // The Yes action runs and the panel closes. Across this test the actions append no, buy
        // and !, giving "nobuy!", so closing the Ok popup ran none.
        PopupWithImage.instance.setPopUpOk("Stage Unlock", "Unlock?", null, "Animals", " for $1", () => got += "buy", closeEnable: false);
        Assert.True(!On("WithImageClose") && Text("WithImageIconText") == "Animals");
        Do("click WithImageYes");
        Assert.False(On("WithImagePanel"));
        // The festive Yes unlocks stage 12, which is index 11 and pref "stage11", then shows the
        // image popup's "Congratulations!!".
        FestivePopup.instance.setPopUp("Happy Halloween!", "Free", null, "Stage 12", "", () => got += "!", () => { });
        Do("click FestiveYes");
        Assert.True(Global.stageUnloacked[11] && PlayerPrefs.GetInt("stage11") == 1 && !On("FestivePanel"));
        Assert.Equal("Congratulations!!", Text("WithImageTitle"));
        Assert.Equal("nobuy!", got);
    }

    [Fact]
    public void CoinsPopupFliesCoinsToHeaderWithoutOvercounting()
    {
        Do("click SpinClose");
        Global.coins += 500;
        // The coins are already added, with 20 at start plus 500. Over two seconds the header
        // counts up to 520 and never above it.
        PopupCoins.instance.setPopUpOk("Purchase Complete!", "Bought", 500, 5, () => { });
        Assert.Equal("500", Text("CoinsIconText"));
        int max = 0;
        for (int i = 0; i < 20; i++) { Do("wait 0.1"); max = Math.Max(max, int.Parse(Header.instace.coinText.text)); }
        Assert.Equal(520, max);
        Do("click CoinsYes");
        Assert.False(On("CoinsPanel"));
        Assert.Equal("520", Header.instace.coinText.text);
    }

    [Fact]
    public void BigImageGiftPausesShowsHeaderGivesCoinsThenResumes()
    {
        Do("click SpinClose");
        // The gift pauses the game and shows the header. The Yes action adds 20 to the starting
        // 20, making 40, and then everything is undone.
        PopupBigImage.instance.setPopUpOk("Congratulations!", "Gift", "20 Coins", 20, 5, () => Global.AdCoinsOnyesAction(20));
        Assert.True(GameMnager.instance.isPaused && On("Header") && On("BigImagePanel"));
        Do("click BigImageYes", "wait 3");
        Assert.Equal(40, Global.coins);
        Assert.False(GameMnager.instance.isPaused || On("BigImagePanel") || On("Header"));
        Assert.Equal("40", Header.instace.coinText.text);
        PopupBigImage.instance.setPopUp("Alert", "Sure?", null, "", () => { }, () => { });
        Do("click BigImageNo", "wait 2");
        Assert.False(On("BigImagePanel"));
        // The second gift starts from the coins already shown, giving 40 + 3 = 43.
        PopupBigImage.instance.setPopUpOk("Congratulations!", "Gift", "3 Coins", 3, 5, () => Global.AdCoinsOnyesAction(3));
        Do("click BigImageYes", "wait 3");
        Assert.False(On("BigImagePanel"));
        Assert.Equal("43", Header.instace.coinText.text);
    }

    [Fact]
    public void TextPopupClosesOnTimeOrTap()
    {
        // A popup set for 2 seconds is still up at 1.5 and gone at 2.1. A tap anywhere closes a
        // 5-second one at once.
        PopupText.instance.SetPopup("Well done", 2);
        Do("wait 1.5");
        Assert.Equal("Well done", Text("TextPopupText"));
        Do("wait 0.6");
        Assert.False(On("TextPopupPanel"));
        PopupText.instance.SetPopup("Tap me", 5);
        Do("drag 100 100 100 100");
        Assert.False(On("TextPopupPanel"));
    }

    [Fact]
    public void MessagePopupsCloseFromTheirCloseButton()
    {
        Do("click SpinClose");
        GenaricPopup.instance.setPopUp("Network Failure", "No network");
        Assert.Equal("No network", Text("GenericText"));
        Do("click GenericClose");
        Assert.False(On("GenericPanel"));
        PopupPanel.Instance().SetPopup("Purchase Complete");
        Assert.Equal("Purchase Complete", Text("MessageText"));
        Do("click MessageClose");
        Assert.False(On("MessagePanel"));
        // Billing in SceneTest declines every purchase, so Pack1 shows PaymentDeclined and closing
        // it leaves the store open.
        Do("click StoreButton", "click Pack1Button");
        Assert.Equal("PaymentDeclined", Text("FailedText"));
        Do("click InAppFailClose");
        Assert.False(On("InAppFailPanel"));
        Assert.True(On("Store"));
    }

    [Fact]
    public void LoadingScreenFadesInAndOut()
    {
        Do("click SpinClose", "click PlayButton", "click Stage1Play");
        Assert.True(On("Loading"));
        Do("wait 0.5");
        Assert.False(On("Loading"));
        var l = LoadingScreen.Instance();
        l.StartLoading();
        Do("wait 0.5");
        Assert.True(On("Loading") && l.image.color.a == 1);
        // After StopLoading the image fades. It is partly clear at 0.2 seconds and gone, with
        // alpha 0, by 0.5.
        l.StopLoading();
        Do("wait 0.2");
        Assert.True(On("Loading") && l.image.color.a < 1);
        Do("wait 0.3");
        Assert.False(On("Loading"));
        Assert.Equal(0, l.image.color.a);
    }

    [Fact]
    public void LevelPreviewLaysOutAnswersAndOptionsAsSprites()
    {
        var p = Program.Preview(4);
        Assert.Matches(@"Level 4: A fish shaped like a star \(emoji settings: [1-9]\d* names\)", p);
        Assert.Contains("Answers/answer0/Block1/fish sprite:fish at (10,2)", p);
        Assert.Contains("Answers/answer1/Block0/star sprite:star at (2,4)", p);
        Assert.Contains("Options/moon sprite:moon at (6,0)", p);
        // Splitting on " sprite:" gives one more piece than there are sprite lines, so 9 pieces
        // means 8 sprites for level 4.
        Assert.Equal(9, p.Split(" sprite:").Length);
        Assert.Equal("no level 7 in Resources/Levels\n", Program.Preview(7));
    }
}
