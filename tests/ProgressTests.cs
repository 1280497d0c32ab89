/*
 * Wins levels through the board and checks what follows: stage menu labels and locks, the
 * game-over result, the coins and prefs it saves, the notification it schedules, next-level and
 * stage-complete flows, the coin/rate/remove-ads offers, per-stage saving across a relaunch, and
 * the 12-hour coin gift.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Stage menu, game over, next level and the progress they save.
public class ProgressTests : BoardScene
{
    /// <summary>
    /// Opens the level on the given stage, taps the answer in order, and returns everything
    /// printed, including the 2-second game-over wait.
    /// </summary>
    static string Win(int level, int stage, params string[] answer)
    {
        Open(level, stage);
        return Tap(answer) + Do("wait 2");
    }

    [Fact]
    public void PlayOpensTheStageMenu()
    {
        Do("click PlayButton");
        Assert.NotNull(Find("StageMenu"));
        Assert.NotNull(Find("FallingEmoji(Clone)"));
    }

    [Fact]
    public void StageMenuShowsLevelsLocksCompletedStagesAndScrollPlace()
    {
        // Level 101 on stage 1 shows as completed, with a replay button. Level 7 on stage 2 shows
        // as "7/100". Stage 3 was never unlocked, so it shows a lock and no play button.
        Global.levelNumber[0] = 101;
        Global.levelNumber[1] = 7;
        Global.stageUnloacked[1] = true;
        Global.stageNumber = 5;
        Do("click PlayButton");
        Assert.Equal("Stage Complete!", Text("Stage1Level"));
        Assert.NotNull(Find("Stage1Replay"));
        Assert.Equal("Level: 7/100", Text("Stage2Level"));
        Assert.NotNull(Find("Stage2Play"));
        Assert.NotNull(Find("Stage3Locked"));
        Assert.Null(Find("Stage3Play"));
        Assert.Equal(0, StageMenu.instance.scroolView.verticalNormalizedPosition);
    }

    [Fact]
    public void GameOverShowsResultFliesCoinsAndSavesProgress()
    {
        // With the default 20 coins, winning level 4 in three stars earns 5 coins, for 25 once the
        // coins have flown to the header. The saved Level becomes 5, and the one scheduled
        // notification carries level 5's question.
        var log = Win(4, 0, "star", "fish");
        Assert.Equal("starFull", Sprite("Star3"));
        Assert.Contains(Text("Praise"), new[] { "AWESOME", "WOW", "GREAT", "SUPERB" });
        Assert.Equal("5", Text("CoinsEarned"));
        Assert.StartsWith("Time Taken: 00:0", Text("TimeTaken"));
        log += Do("wait 3");
        Assert.Equal("25", Text("CoinText"));
        Assert.Equal(25, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(3, PlayerPrefs.GetInt("StageStar0"));
        Assert.Equal(5, PlayerPrefs.GetInt("Level"));
        Assert.StartsWith("A sweet baked dessert", Android.LocalNotifications.LocalNotification.Scheduled.Single().data.message);
        Assert.Contains("level_up", log);
        // adCount goes up by one per finished level. Only on the second would ShowInterstitial
        // reset it.
        Assert.Equal(1, AdsManager.adCount);
    }

    [Fact]
    public void NextPlaysTheNextLevelAndBackKeyGoesToMainMenu()
    {
        Win(4, 0, "star", "fish");
        Do("click NextButton", "wait 4");
        Assert.Equal("Level 5", Text("LevelText"));
        Assert.Equal("A sweet baked dessert", Text("Question"));
        Tap("apple", "pie");
        Do("wait 2", "key escape");
        Assert.NotNull(Find("MainMenu"));
        Assert.Null(Find("GameOver"));
    }

    [Fact]
    public void LastLevelOfAStageCompletesItAndUnlocksTheNext()
    {
        // Winning level 100 and pressing Next completes stage 1. The pref "stage1", which is the
        // index of stage 2, becomes 1, the unlock is sent to PlayFab, and the popup names the next
        // stage once it is confirmed.
        var log = Win(100, 0, "tree", "house") + Do("click NextButton", "wait 1");
        Assert.Equal(" Stage 1", Text("WithImageText"));
        Assert.Equal(1, PlayerPrefs.GetInt("stage1"));
        Assert.Contains("PlayFab Stages saved", log);
        Assert.NotNull(Find("Stage2Play"));
        Assert.Equal("Stage Complete!", Text("Stage1Level"));
        Do("click WithImageYes", "wait 1");
        Assert.Equal("Yay!!!", Text("WithImageTitle"));
        Assert.Equal(" Stage 2", Text("WithImageText"));
    }

    [Fact]
    public void LastLevelOfLastStageShowsAllLevelsCompleted()
    {
        // Stage index 11 is the last stage. Finishing its level 100 shows the all-levels message
        // instead of an unlock.
        Win(100, 11, "ghost", "house");
        Do("click NextButton", "wait 1");
        Assert.Equal("You have successfully completed \nStage 12", Text("AllLevelsText1"));
        Assert.NotNull(Find("StageMenu"));
    }

    [Fact]
    public void GameOverOffersCoinsThenRatingThenRemoveAds()
    {
        // GameOver reads gameCompleteCount. The three offers are each triggered by setting their
        // counter directly: 2 completes with no coins offers coins, 14 offers a rating, and two
        // interstitials shown offers ad removal.
        GameOverStatic("gameCompleteCount", 2);
        Global.coins = 0;
        Win(4, 0, "star", "fish");
        Assert.Equal("Need More Coins?", Text("YesNoTitle"));
        Do("click YesNoYes");
        Assert.NotNull(Find("StoreMenu"));
        GameOverStatic("gameCompleteCount", 14);
        // Each win advances level 4 to 5, so it is set back to replay level 4.
        Global.levelNumber[0] = 4;
        Do("click StoreClose", "click NextButton", "wait 4");
        Tap("star", "fish");
        Do("wait 2");
        Assert.Equal("Rate us", Text("YesNoTitle"));
        Assert.Contains("market://details?id=", Do("click YesNoYes"));
        AdsManager.adShowCount = 2;
        Global.levelNumber[0] = 4;
        Do("click NextButton", "wait 4");
        Tap("star", "fish");
        Do("wait 2");
        Assert.Equal("Remove Ads?", Text("YesNoTitle"));
        // The Yes button shows the store's localized price for the no_ads product.
        Assert.Equal(StoreManager.instance.GetProduct("no_ads").metadata.localizedPriceString, Text("YesNoYesText"));
    }

    [Fact]
    public void LevelsAreSavedPerStageKeyAndLoadedOnRelaunch()
    {
        Win(1, 1, "popcorn", "movie");
        // Stage index 1 saves its level under "LevelS2", while stage index 0 keeps "Level", which
        // here stays at 1. The relaunch restores both the level and the last stage played.
        Assert.Equal(2, PlayerPrefs.GetInt("LevelS2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Relaunch();
        Assert.Equal(1, Global.stageNumber);
        Do("click PlayButton");
        Assert.Equal("Level: 2/100", Text("Stage2Level"));
    }

    [Fact]
    public void PlayUnlocksOneStageAfterEachCompletedOrReplayedStage()
    {
        // Level 100 is not yet a completed stage, so Play unlocks nothing.
        Global.levelNumber[0] = 100;
        Do("click PlayButton");
        Assert.False(Global.stageUnloacked[1]);
        Global.levelNumber[0] = 101;
        Global.stageCompleteCount[1] = 1;
        // Each Play press unlocks only the next stage. Stage 3 opens on the second press and stage
        // 4 stays locked.
        Do("click StageMenuBack", "click PlayButton", "wait 1");
        Assert.Equal(" Stage 2", Text("WithImageText"));
        Assert.Equal(1, PlayerPrefs.GetInt("stage1"));
        Assert.False(Global.stageUnloacked[2]);
        Do("click StageMenuBack", "click PlayButton");
        Assert.True(Global.stageUnloacked[2]);
        Assert.False(Global.stageUnloacked[3]);
    }

    [Fact]
    public void CoinGiftIsDueAgainTwelveHoursAfterTheLastOneAlsoAfterRelaunch()
    {
        // Setting lastDate to now makes the gift due. Claiming it saves "dateTime" as a DateTime
        // binary about 12 hours ahead, and the relaunch must read back that same value.
        Global.lastDate = DateTime.Now;
        Do("wait 2.5", "click BigImageYes", "wait 3");
        var due = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("dateTime")));
        Assert.InRange((due - DateTime.Now).TotalHours, 11.9, 12);
        Relaunch();
        Assert.Equal(due, Global.lastDate);
        Do("wait 2.5");
        Assert.Null(Find("BigImagePanel"));
        // Moving lastDate back to now makes the gift due again on the same launch.
        Global.lastDate = DateTime.Now;
        Do("wait 2.5");
        Assert.NotNull(Find("BigImagePanel"));
    }
}
