/*
 * Boots the game and checks that it lands on Home with the splash hidden, level 1 current and no
 * logged exception, then that the settings dialog opens on its button and closes on back.
 */
using UnityEngine;
using Xunit;

public class StartTest
{
    [Fact]
    public void SplashStartsTheGameAndGoesHome()
    {
        GameWorld.Start();

        Assert.Equal("Home", EngineHost.CurrentScene);
        Assert.NotNull(GameWorld.Find<HomeController>());
        Assert.True(GameWorld.Logged("[Android] UnityPlayerActivity.hideAndroidSplash()"));
        Assert.NotNull(Program.Newest("playButton"));
        Assert.Equal(1, GameData.CurrentLevel);
        Assert.False(Reg.IsFirstEnterHomePage);
        Assert.DoesNotContain(EngineHost.Log, x => x.StartsWith("[Exception]"));

        GameWorld.Do("click settingsButton", "wait 1");
        Assert.NotNull(GameWorld.Find<SettingsDialog>());
        GameWorld.Do("back", "wait 1");
        Assert.Null(GameWorld.Find<SettingsDialog>());
    }
}
