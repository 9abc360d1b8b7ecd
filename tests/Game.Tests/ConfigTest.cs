/*
 * Checks how the server config file, the Java layer's answers and the analytics switches change
 * coin amounts, ads, rewards, chapter sets and logged calls. Each test begins with
 * GameWorld.Start, which rebuilds the game's statics in a new save folder and runs the splash
 * scene. It then changes one input: it writes config.json into the persistent data folder or puts
 * an answer into the shared Java answer table. Results are read from prefs, from the config
 * getters and from EngineHost.Log, the list of lines that GameWorld.Logged and GameWorld.Since
 * search.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConfigTest
{
    /// <summary>
    /// The answer table for Java calls, keyed by the Java method's name as the tests use it.
    /// GameWorld.Start does not clear it, so an entry stays set for later tests unless a test
    /// removes it, as the group and keyword tests do.
    /// </summary>
    static Dictionary<string, object> Java => AndroidJavaObject.TestAnswers;

    [Fact]
    public void RemoteConfigChangesCoinsPricesAdsAndRewards()
    {
        GameWorld.Start();
        // Stamps an interstitial as shown just now, so the 60 s minimum gap at the assert on level
        // 50 is still running and blocks the ad.
        CPlayerPrefs.RecordInterstialShowTime();
        // CurrencyManager's first touch (once a process) takes its first coins from here.
        Assert.Equal(150, ConfigController.GetInitCoinCount());
        Assert.Equal(60, ConfigController.GetHintCoinCount());
        Assert.False(UserStrategy.ShouldShowInterstialAd(50)); // shown less than 60 s ago
        Assert.True(UserStrategy.ShouldShowLevelClearAd(14));
        Assert.Equal(25, UserStrategy.GetLevelClearRewardCount());
        Assert.Equal(2, UserStrategy.GetChapterRewardMultiple());
        Assert.Equal(16, UserStrategy.GetChapterClearRewardCount());

        // The game's server config, as the host puts it in the save folder.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "config.json"), "{\"coin\":{\"init\":500,\"hint\":90}," +
            "\"interstial\":{\"interval_enable\":0,\"interval\":5,\"multiple\":[{\"level\":100,\"times\":4}]}," +
            "\"levelReward\":{\"watch_ad_bonus\":40,\"chapter_multiple\":4},\"chapter\":{\"clear_reward\":33}," +
            "\"video_reward\":{\"max_value\":50,\"step\":5,\"min_value\":20}}");
        // Nothing reloads the config between writing the file and this assert, so the getters pick
        // up the file on their own: coin.init 500 replaces the default 150 and coin.hint 90
        // replaces 60.
        Assert.Equal(500, ConfigController.GetInitCoinCount());
        Assert.Equal(90, ConfigController.GetHintCoinCount());
        // With interval_enable 0 the 60 s gap no longer applies, and the multiple entry (level
        // 100, times 4) now decides: level 8 gets an interstitial, level 6 does not.
        Assert.True(UserStrategy.ShouldShowInterstialAd(8));
        Assert.False(UserStrategy.ShouldShowInterstialAd(6));
        Assert.False(UserStrategy.ShouldShowLevelClearAd(14));
        Assert.Equal(40, UserStrategy.GetLevelClearRewardCount());
        Assert.Equal(4, UserStrategy.GetChapterRewardMultiple());
        Assert.Equal(33, UserStrategy.GetChapterClearRewardCount());
        // The first free-coin video pays video_reward.max_value, which is 50 here; step and
        // min_value play no part in this first reward.
        Assert.Equal(50, FreeCoinRewardUtil.Instance.GetRewardNum());

        // The config request sent to Java carries the current coin count as its fourth argument,
        // so the expected line is built from CurrencyManager.CoinCount.
        AndroidAdBridge.Instance.OnReUpdate();
        Assert.True(GameWorld.Logged("UnityPlayerActivity.getConfigString(, 1, " + CurrencyManager.CoinCount + ", , , , , , , , True)"));
    }

    [Fact]
    public void TestUserGroupPicksTheChapterSet()
    {
        GameWorld.Start();
        GameWorld.Do("click playButton", "wait 3");
        // Entering play makes the game ask Java for the test group; with no answer set, the
        // default chapter set stays in use.
        Assert.True(GameWorld.Logged("AnalyticsHelper.getTestUserGroup(134)"));
        var seen = new List<string> { Sets() };
        foreach (var group in new[] { "B", "C", "D", "E", "F" })
        {
            // Each group answer takes effect only after CheckUserGroup re-reads it, so the answer
            // is set first and CheckUserGroup follows.
            Java["getTestUserGroup"] = group;
            GameData.CheckUserGroup();
            seen.Add(Sets());
        }
        // The default set has 24 levels in 8 chapters. Each of groups B to F has 6 levels and
        // differs in chapter count, in the level id at order 2, or in the chapter index that holds
        // level 1003.
        Assert.Equal(new[] { "24:8:1002:1", "6:3:1002:2", "6:1:1002:1", "6:2:1003:1", "6:2:1002:2", "6:2:1002:1" }, seen);
        Java.Remove("getTestUserGroup");
        // With the answer removed, CheckUserGroup returns to the default set, which shows that a
        // change of group is not fixed for the rest of the process.
        GameData.CheckUserGroup();
        Assert.Equal("24:8:1002:1", Sets());
    }

    static string Sets()
    {
        // Packs the active chapter set into "levels:chapters:id at order 2:chapter index of 1003";
        // the default set gives "24:8:1002:1".
        return GameData.GetLevelsCount() + ":" + GameData.GetChapters().Count + ":" + GameData.GetLevelIdByOrder(2) + ":" + GameData.GetChapterIndexById(1003);
    }

    [Fact]
    public void LauncherKeywordIsKeptForTheFirstLevel()
    {
        GameWorld.Start();
        Assert.True(GameWorld.Logged("UnityPlayerActivity.getUserKeyword()"));
        // No keyword came from Java at start, so nothing is stored in prefs and the keyword reads
        // as empty.
        Assert.False(CPlayerPrefs.HasKey("launcher_keyword"));
        Assert.Equal("", UserStrategy.GetUserKeyword());

        Java["getUserKeyword"] = "Helm";
        // The Java answer is removed right after the check, so the later read proves that the
        // keyword was kept rather than asked for again.
        BridgeChecker.Check();
        Java.Remove("getUserKeyword");
        Assert.Equal("Helm", UserStrategy.GetUserKeyword());
        // The callback's value replaces the kept one, case included: "Helm" becomes "helm".
        GameObject.Find("AndroidAdBridge").SendMessage("OnKeywordCallback", "helm", SendMessageOptions.RequireReceiver);
        // What the level-1 walkthrough reads (GuideTest: "helm" makes its answer GOD).
        Assert.Equal("helm", UserStrategy.GetUserKeyword());
    }

    [Fact]
    public void AnalyticsReachTheJavaLayer()
    {
        GameWorld.Start();
        GameWorld.Do("click settingsButton", "wait 1", "back", "wait 1");
        Assert.True(GameWorld.Logged("AnalyticsHelper.sendEvents(settingDialog, show, )"));
        // Per-behaviour events are held back until Java reports that behaviour logging is enabled.
        Assert.False(GameWorld.Logged("FirebaseAnalyticsHelper.sendEvent("));

        Java["isUserBehaviorLogEnable"] = true;
        GameWorld.Do("click settingsButton", "wait 1", "back", "wait 1");
        // The event info joins a leading 1, coins, hints and bombs with '@', taken from the wallet
        // at the moment of the assert.
        string info = $"1@{CurrencyManager.CoinCount}@{CurrencyManager.HintCount}@{CurrencyManager.BombCount}";
        Assert.True(GameWorld.Logged("FirebaseAnalyticsHelper.sendEvent(Home_head_setting, {\"info\":\"" + info + "\"})"));
        Reg.EventDispatcher.DispatchEvent(AppEventType.ShowFloatIAPGuide, 30);
        Assert.True(GameWorld.Logged("AnalyticsHelper.sendRealTimeEvents(iap_float, show, )"));

        GameWorld.Do("click playButton", "wait 3", "click pauseButton", "wait 1");
        // The pause in the first level reports the level as L0001_1001 in the game-page back
        // event.
        Assert.True(GameWorld.Logged("AnalyticsHelper.sendEvents(game_page, back, L0001_1001)"));
        Assert.True(GameWorld.Logged("AnalyticsHelper.sendEvents(game, back_home, )"));
    }

    [Fact]
    public void RemoteAnalyticsFiresOnceAtItsThreshold()
    {
        // The remote config's answers: every count is 30, the Facebook events are off.
        GameWorld.Start();
        // Every remote count is 30, so reward_video_30 is the threshold event this test waits for.
        Java["getValueByKey"] = 30;
        Assert.Equal(1, CPlayerPrefs.GetInt("login_daynum", 0));
        // Only the start of the line is matched, because the info that follows "1@" holds the
        // changing wallet counts.
        const string sent = "FirebaseAnalyticsHelper.sendEvent(reward_video_30, {\"info\":\"1@";
        for (int i = 1; i <= 31; i++)
        {
            // a video is counted only when it is shown
            Assert.False(VideoController.Instance.TryLookVideo(VideoController.shopad));
            // Loading the shop ad and stepping the engine once makes the next TryLookVideo call
            // show it, so each pass counts exactly one shown video.
            AppHintRewardAd.ShopAd.LoadAd();
            EngineHost.Step();
            VideoController.Instance.TryLookVideo(VideoController.shopad);
            // The count stays 0 up to the 29th video. It becomes 2 at the 30th, and the 31st adds
            // nothing, so the event fires once.
            Assert.Equal(i < 30 ? 0 : 2, EngineHost.Log.Count(x => x.Contains(sent)));
        }
        Assert.False(GameWorld.Logged("UnityPlayerActivity.logEvent("));
        // This flag records that the 30-video event was sent, which is what keeps the 31st video
        // from sending it again.
        Assert.True(CPlayerPrefs.GetBool("adw_rv1_30", false));
        Assert.Equal(31, CPlayerPrefs.GetInt("free_coins_video_cnt_new", 0));
    }

    [Fact]
    public void UserStatusIsRecordedOnPauseAndQuit()
    {
        GameWorld.Start();
        GameWorld.Do("click playButton", "wait 3");
        // What GameHUD does once the brain clue is paid for.
        Reg.EventDispatcher.DispatchEvent(AppEventType.ClickBrain, true);
        var info = GameData.LevelProgressInfo;
        // The expected status line ends with the level's answer DOG and its letters, and it
        // carries the current coin count.
        string line = $"UserNotificationManager.recordCurrentStatus(0, 0, 1, {CurrencyManager.CoinCount}, 1, DOG, {info.Letters})";
        // Only lines logged from here on are counted, so status lines written during start and
        // play are left out.
        int mark = EngineHost.Log.Count;
        EngineHost.Pause(true); // MainControlller and LevelView each record
        Assert.Equal(2, GameWorld.Since(mark).Split('\n').Count(x => x.EndsWith(line)));
        EngineHost.Pause(false);
        EngineHost.Quit();
        // Unpause and quit add two more matching lines, bringing the total since the mark to 4.
        Assert.Equal(4, GameWorld.Since(mark).Split('\n').Count(x => x.EndsWith(line)));
    }
}
