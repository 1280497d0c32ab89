using UnityEngine;
using Xunit;

public class LaunchTests : SceneTest
{
    [Fact]
    public void FreshProfileShowsMainMenuWithProgressLoaded()
    {
        Assert.Equal(20, Global.coins);
        Assert.Equal(1, Global.levelNumber[0]);
        Assert.Equal(1, PlayerPrefs.GetInt("launch"));
        Assert.NotNull(Find("MainMenu"));
        Assert.Equal(GameState.MainMenu, MenuManager.instance.gameState);
        Assert.True(Firebase.Analytics.FirebaseAnalytics.Enabled);
    }
}
