/*
 * Starts the game on a fresh profile and checks what a first launch shows and saves: starting
 * coins and level, the launch flag, menu music, the first coin gift, and an iPhone start run
 * through Program.Main with console input and output swapped in.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests : SceneTest
{
    [Fact]
    public void FreshProfileShowsMainMenuWithProgressLoaded()
    {
        // A fresh profile starts with 20 coins and level 1.
        Assert.Equal(20, Global.coins);
        Assert.Equal(1, Global.levelNumber[0]);
        Assert.Equal(1, PlayerPrefs.GetInt("launch"));
        Assert.NotNull(Find("MainMenu"));
        Assert.Equal(GameState.MainMenu, MenuManager.instance.gameState);
        Assert.Equal("menuMusicClip", SoundManager.instance.musicSource.clip.name);
        Assert.True(SoundManager.instance.musicSource.isPlaying);
        Assert.True(Firebase.Analytics.FirebaseAnalytics.Enabled);
    }

    [Fact]
    public void FreshProfileGetsACoinGiftThatIsSaved()
    {
        Do("wait 2.5");
        Assert.Equal("Congratulations!", Text("BigImageTitle"));
        // The gift amount is the first word of the bottom text, for example "15 Coins" gives 15.
        // It is saved on top of the starting 20.
        int gift = int.Parse(Text("BigImageBottomText").Split(' ')[0]);
        Assert.Contains(gift, new[] { 10, 15, 20, 25 });
        var log = Do("click BigImageYes", "wait 3");
        Assert.Equal(20 + gift, PlayerPrefs.GetInt("Coins"));
        Assert.Contains("PlayFab coins +" + gift, log);
        Assert.Null(Find("BigImagePanel"));
    }

    [Fact]
    public void StartAsIPhoneShowsAppStoreBadgeAndRestoreAnswersUnpaid()
    {
        // Main reads commands until the input ends, so the three scripted lines run and then it
        // returns. The finally block puts the real console back even if Main throws.
        var (input, output) = (Console.In, Console.Out);
        var shown = new StringWriter();
        Console.SetIn(new StringReader("click SettingsButton\nclick RestoreButton\nscreen\n"));
        Console.SetOut(shown);
        try { Program.Main(new[] { "--ios" }); }
        finally { Console.SetIn(input); Console.SetOut(output); }
        Assert.Contains("AppStoreBadge", shown.ToString());
        Assert.DoesNotContain("GooglePlayBadge", shown.ToString());
        Assert.Contains("RestoreTitle \"Restore Failed\"", shown.ToString());
    }
}
