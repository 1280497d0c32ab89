/*
 * Drives the board through typed commands, as a player would. BoardScene sets fixed starting
 * values for GameOver's private statics and the ad counters, so results from earlier games cannot
 * bring up popups. Its helpers read slot and emoji positions from the "screen" dump, drag between
 * them, and read the slot contents back. Each BoardTests case opens a level through the menus with
 * Open, plays it with Drag and Tap, and then checks the answer slots, sprites, coins and saved
 * prefs.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Plays levels through the scene: gift not due, game-over counters zero, spin panel closed.
public abstract class BoardScene : MenuTest
{
    protected BoardScene()
    {
        // The fields are private statics, so they are set by reflection. A name that is not found
        // makes GetField return null, and the SetValue call then throws.
        foreach (var (f, v) in new (string, object)[] { ("gameCompleteCount", 0), ("inAppPopup", false), ("ratePopup", false), ("inAppAds", 2) })
            GameOverStatic(f, v);
        AdsManager.adCount = AdsManager.adShowCount = 0;
    }

    protected static void GameOverStatic(string f, object v) => typeof(GameOver).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, v);

    protected static GameMnager G => GameMnager.instance;
    /// <summary>
    /// Finds every object in the screen dump whose name starts with key and is followed by "
    /// collider@(x,y)", and returns "x y" pairs in dump order. For example, "Slot(Clone)
    /// collider@(120,340)" gives "120 340", and the result can be passed straight to drag.
    /// </summary>
    protected static string[] P(string key) => Regex.Matches(Do("screen"), Regex.Escape(key) + @"\S* collider@\((\d+),(\d+)").Select(m => m.Groups[1] + " " + m.Groups[2]).ToArray();
    /// <summary>
    /// Takes the first match only. It throws when the emoji is not on screen.
    /// </summary>
    protected static string E(string e) => P("[emoji:" + e + "]")[0];
    protected static string Drag(string from, string to) => Do($"drag {from} {to}", "wait 1");
    /// <summary>
    /// A tap is a drag that starts and ends at the same point. Each tap is followed by the
    /// one-second wait that Drag adds.
    /// </summary>
    protected static string Tap(params string[] es) => string.Concat(es.Select(e => { var p = E(e); return Drag(p, p); }));
    /// <summary>
    /// Lists the slots left to right, with "-" for an empty one. For example, "apple,-" means only
    /// the first slot is filled.
    /// </summary>
    protected static string Ans => string.Join(",", G.answerBlocks.Select(b => b.item ? b.item.itemName : "-"));
    protected static string Sprite(string n) => Find(n).GetComponent<Image>().sprite.name;

    protected static void Open(int level, int stage = 0)
    {
        // Sets the saved level and stage directly and unlocks the stage, so the stage menu offers
        // a play button for it. The wait of 4 seconds covers loading and the board sliding in.
        Global.levelNumber[stage] = level;
        Global.stageNumber = stage;
        Global.stageUnloacked[stage] = true;
        Do("click PlayButton", $"click Stage{stage + 1}Play", "wait 4");
    }
}

public class BoardTests : BoardScene
{
    [Fact]
    public void ChoosingAStageShowsLoadingThenTheBoard()
    {
        Do("click PlayButton", "click Stage1Play");
        Assert.NotNull(Find("Loading"));
        Do("wait 1");
        Assert.Null(Find("Loading"));
        Assert.Null(Find("StageMenu"));
        Assert.Equal("Level 1", Text("LevelText"));
    }

    [Fact]
    public void BoardShowsQuestionSlotsShuffledOptionsAndStageBackground()
    {
        Global.stageUnloacked[1] = true;
        Do("click PlayButton", "click Stage2Play", "wait 0.8");
        // 0.8 seconds in, the answer panel is still moving, so it sits below its resting y of 240,
        // which the check after the wait confirms.
        Assert.True(Find("Answer").transform.localPosition.y < 200);
        Do("wait 4");
        Assert.Equal(240, Find("Answer").transform.localPosition.y);
        Assert.Equal("A snack at the cinema", Text("Question"));
        Assert.Equal("stageBackground2", Sprite("GameBackground"));
        Assert.Equal(2, P("Slot(Clone)").Length);
        var opts = Regex.Matches(Do("screen"), @"\[emoji:(\w+)\]").Select(m => m.Groups[1].Value).ToArray();
        Assert.Equal(new[] { "ball", "heart", "movie", "pizza", "popcorn" }, opts.OrderBy(x => x));
        // The authored order is listed here, so a match would mean the options were not shuffled.
        Assert.NotEqual(new[] { "popcorn", "movie", "pizza", "ball", "heart" }, opts);
    }

    [Fact]
    public void DragMovesEmojisIntoBetweenAndOutOfSlots()
    {
        Open(5);
        var s = P("Slot(Clone)");
        var tree = E("tree");
        Drag(tree, s[1]);
        Assert.Equal("-,tree", Ans);
        Drag(E("tree"), s[0]);
        Assert.Equal("tree,-", Ans);
        // Dropping ball onto the tree in a slot swaps them. The check two lines below shows that
        // tree returns to exactly the spot it started from.
        Drag(E("ball"), E("tree"));
        Assert.Equal("ball,-", Ans);
        Assert.Equal(tree, E("tree"));
        // This point lies outside every slot, so dropping there empties the slot.
        Drag(E("ball"), "360 100");
        Assert.Equal("-,-", Ans);
    }

    [Fact]
    public void WrongAnswerShakesAndNudgesHintThenRightAnswerWins()
    {
        Open(5);
        Tap("pie", "apple");
        Assert.Equal("answerFailSprite", Sprite("Answer"));
        Assert.True(G.answerShake.shakeDuration > 0);
        Assert.True(LeanTween.isTweening(Find("HintButton")));
        // Apple replaces pie in the first slot and pie goes back to the options. The tap that
        // follows shows that a tapped emoji fills the first empty slot.
        Drag(E("apple"), E("pie"));
        Tap("pie");
        Assert.Equal("apple,pie", Ans);
        Assert.Equal("answerSuccessSprite", Sprite("Answer"));
        Do("wait 1");
        Assert.NotNull(Find("GameOver"));
    }

    [Fact]
    public void HintCostsTenCoinsAndPutsTheNextRightEmojiInPlaceOfAWrongOne()
    {
        Global.coins = 10;
        Open(5);
        var pizza = E("pizza");
        Tap("pizza");
        // The first slot holds pizza, which is wrong. With exactly 10 coins, the hint swaps in
        // apple, sends pizza back to its place and leaves 0 coins, both in prefs and in the
        // header.
        var log = Do("click HintButton", "wait 1");
        Assert.Equal("apple,-", Ans);
        Assert.True(G.answerBlocks[0].item.isHint);
        Assert.Equal(pizza, E("pizza"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("0", Text("CoinText"));
        Assert.Contains("PlayFab coins -10", log);
    }

    [Fact]
    public void SolveCostsHundredCoinsAndGivesThreeStarsWhateverTheTime()
    {
        Global.coins = 100;
        Open(5);
        // 41 seconds pass before Solve, yet the result below is still three stars and 5 coins.
        // Compare the 45-second game in StarsAndCoinsFollowMovesAndTime, which gives "OK..." and 1
        // coin.
        Do("wait 41", "click SolveButton");
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Do("wait 4");
        Assert.Equal("apple,pie", Ans);
        Assert.Equal("starFull", Sprite("Star3"));
        Assert.Equal("5", Text("CoinsEarned"));
    }

    [Fact]
    public void ResetEmptiesSlotsAndHintPlacedEmojisComeBackOnReopen()
    {
        Open(5);
        Tap("pizza");
        Do("click ResetButton", "wait 1");
        Assert.Equal("-,-", Ans);
        Do("click HintButton", "wait 1");
        // The hinted emoji is stored under ans plus the slot index. Reopening the level through
        // the menu restores it, still marked as a hint.
        Assert.Equal("apple", PlayerPrefs.GetString("ans0"));
        Do("click PauseButton", "click MenuButton", "click Stage1Play", "wait 4");
        Assert.Equal("apple,-", Ans);
        Assert.True(G.answerBlocks[0].item.isHint);
    }

    [Fact]
    public void TutorialsShowHandThenFreeHintThenFreeSolve()
    {
        Open(1);
        // On level 1, taps are ignored while the hand tutorial is open, so the slots stay empty
        // until TutorialClose.
        Tap("fire");
        Assert.Equal("-,-", Ans);
        Do("click TutorialClose");
        Assert.Null(Find("Tutorial"));
        Tap("fire", "dog");
        Do("wait 2", "click NextButton", "wait 4");
        // The level 2 tutorial makes the hint free and hides the header until the hint is used.
        // Level 3 does the same for Solve.
        Assert.Equal("Use Hint\nFree for First Time", Text("TutorialMessage"));
        Assert.Null(Find("Header"));
        int coins = Global.coins;
        Do("click HintButton", "wait 1");
        Assert.Equal(coins, Global.coins);
        Assert.Equal("sun,-", Ans);
        Assert.Null(Find("TutorialBox"));
        Assert.NotNull(Find("Header"));
        Tap("flower");
        Do("wait 2", "click NextButton", "wait 4");
        Assert.Equal("Use Solve\nFree for First Time", Text("TutorialMessage"));
        coins = Global.coins;
        Do("click SolveButton");
        Assert.Equal(coins, Global.coins);
        Do("wait 1");
        Assert.Equal("rain,bow", Ans);
    }

    [Fact]
    public void PauseMenuPausesTogglesSoundShowsHelpAndLeaves()
    {
        Open(5);
        Do("click PauseButton");
        // Taps are ignored while paused.
        Tap("apple");
        Assert.Equal("-,-", Ans);
        Do("click PauseSoundToggle");
        Assert.Equal("Sound Off", Text("PauseSoundText"));
        Assert.Equal(0, PlayerPrefs.GetInt("sounds"));
        Assert.False(SoundManager.instance.musicSource.isPlaying);
        Do("click HowToPlayButton");
        Assert.NotNull(Find("HowToPlay"));
        // Escape closes the pause menu even with How to Play open. After that, taps reach the
        // board again.
        Do("key escape");
        Assert.Null(Find("PauseMenu"));
        Tap("apple");
        Assert.Equal("apple,-", Ans);
        Do("click PauseButton", "click MenuButton");
        Assert.NotNull(Find("StageMenu"));
        Assert.Equal(GameState.MainMenu, MenuManager.instance.gameState);
    }

    [Fact]
    public void AlternativeAnswerCountsAndHintCompletesIt()
    {
        Open(4);
        // Fish is placed first. The hint then completes "fish,star", which is accepted even though
        // ProgressTests wins this level as "star,fish".
        Tap("fish");
        Do("click HintButton", "wait 1");
        Assert.Equal("fish,star", Ans);
        Assert.Equal("answerSuccessSprite", Sprite("Answer"));
    }

    [Fact]
    public void StarsAndCoinsFollowMovesAndTime()
    {
        Open(5);
        Tap("pizza");
        // Placing and removing pizza adds moves. With those moves the next win earns two stars and
        // 3 coins instead of three stars and 5 coins.
        Drag(E("pizza"), "360 100");
        Tap("apple", "pie");
        Do("wait 2");
        Assert.Equal("starEmpty", Sprite("Star3"));
        Assert.Equal("starFull", Sprite("Star2"));
        Assert.Equal("3", Text("CoinsEarned"));
        // The win advanced the saved level, so it is put back to 5 to replay the same level. The
        // 45-second wait then drops the result to "OK..." and 1 coin.
        Global.levelNumber[0] = 5;
        Do("click NextButton", "wait 45");
        Tap("apple", "pie");
        Do("wait 2");
        Assert.Equal("OK...", Text("Praise"));
        Assert.Equal("1", Text("CoinsEarned"));
    }

    [Fact]
    public void ShortOfCoinsHintAndSolveOpenStoreOrNetworkFailure()
    {
        Global.coins = 99;
        Open(5);
        // 99 coins is one short of Solve's price of 100, and 9 is one short of the hint's 10. Each
        // opens the store.
        Do("click SolveButton");
        Assert.NotNull(Find("StoreMenu"));
        Global.coins = 9;
        Do("click StoreClose", "click HintButton");
        Assert.NotNull(Find("StoreMenu"));
        // With the store not initialized, a short hint shows Network Failure instead. The slots
        // and coins are left unchanged.
        StoreManager.instance.initialized = false;
        Do("click StoreClose", "click HintButton", "wait 1");
        Assert.Equal("Network Failure", Text("GenericTitle"));
        Assert.Equal("-,-", Ans);
        Assert.Equal(9, Global.coins);
    }
}
