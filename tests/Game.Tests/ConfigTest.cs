using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConfigTest
{
    /// <summary>
    /// The Java layer's answers a test gives: remote config, A/B group, keyword, behaviour-log switch, remote keys.
    /// Every call still goes through AndroidAPI to the Android-bridge stand-in, which logs it.
    /// </summary>
    class JavaAnswers : AndroidAPI, IPlatformAPI
    {
        public string Config, Group, Keyword;
        public bool BehaviorLog;
        public Dictionary<string, int> Remote = new Dictionary<string, int>();

        public JavaAnswers() { Initialize(); }
        public new string GetConfigString(bool force) { base.GetConfigString(force); return Config; }
        public new string GetTestUserGroup(string testId) { base.GetTestUserGroup(testId); return Group; }
        public new string GetUserKeyword() { base.GetUserKeyword(); return Keyword; }
        public new bool IsUserBehaviorLogEnable() { base.IsUserBehaviorLogEnable(); return BehaviorLog; }
        public new bool IsFucEnableByRemoteKey(string key) => Remote.GetValueOrDefault(key) != 0;
        public new int GetValueByRemoteKey(string key, int defaultValue) => Remote.GetValueOrDefault(key, defaultValue);
    }

    // GameWorld.Start, with the event listeners and UserBehaviour's counters as a fresh process has them.
    static void Start()
    {
        Reg.EventDispatcher = new AppEventDispatcher("AppEventDispatcher");
        UserBehaviour.Instance.Reset();
        GameWorld.Start();
    }

    [Fact]
    public void RemoteConfigChangesCoinsPricesAdsAndRewards()
    {
        Start();
        CPlayerPrefs.RecordInterstialShowTime();
        // CurrencyManager's first touch (once a process) takes its first coins from here.
        Assert.Equal(150, ConfigController.GetInitCoinCount());
        Assert.Equal(60, ConfigController.GetHintCoinCount());
        Assert.False(UserStrategy.ShouldShowInterstialAd(50)); // shown less than 60 s ago
        Assert.True(UserStrategy.ShouldShowLevelClearAd(14));
        Assert.Equal(25, UserStrategy.GetLevelClearRewardCount());
        Assert.Equal(2, UserStrategy.GetChapterRewardMultiple());
        Assert.Equal(16, UserStrategy.GetChapterClearRewardCount());

        Reg.PlatformAPI = new JavaAnswers { Config = "{\"coin\":{\"init\":500,\"hint\":90}," +
            "\"interstial\":{\"interval_enable\":0,\"interval\":5,\"multiple\":[{\"level\":100,\"times\":4}]}," +
            "\"levelReward\":{\"watch_ad_bonus\":40,\"chapter_multiple\":4},\"chapter\":{\"clear_reward\":33}," +
            "\"video_reward\":{\"max_value\":50,\"step\":5,\"min_value\":20}}" };
        Assert.Equal(500, ConfigController.GetInitCoinCount());
        Assert.Equal(90, ConfigController.GetHintCoinCount());
        Assert.True(UserStrategy.ShouldShowInterstialAd(8));
        Assert.False(UserStrategy.ShouldShowInterstialAd(6));
        Assert.False(UserStrategy.ShouldShowLevelClearAd(14));
        Assert.Equal(40, UserStrategy.GetLevelClearRewardCount());
        Assert.Equal(4, UserStrategy.GetChapterRewardMultiple());
        Assert.Equal(33, UserStrategy.GetChapterClearRewardCount());
        Assert.Equal(50, FreeCoinRewardUtil.Instance.GetRewardNum());

        AndroidAdBridge.Instance.OnReUpdate();
        Assert.True(GameWorld.Logged("UnityPlayerActivity.getConfigString(, 1, " + CurrencyManager.CoinCount + ", , , , , , , , True)"));
    }

    [Fact]
    public void TestUserGroupPicksTheChapterSet()
    {
        Start();
        GameWorld.Do("click playButton", "wait 3");
        Assert.True(GameWorld.Logged("AnalyticsHelper.getTestUserGroup(134)"));
        var seen = new List<string> { Sets() };
        var api = Reg.PlatformAPI;
        var java = new JavaAnswers();
        Reg.PlatformAPI = java;
        foreach (var group in new[] { "B", "C", "D", "E", "F" })
        {
            java.Group = group;
            GameData.CheckUserGroup();
            seen.Add(Sets());
        }
        Assert.Equal(new[] { "2:1002:1", "3:1002:2", "1:1002:1", "2:1003:1", "2:1002:2", "2:1002:1" }, seen);
        Reg.PlatformAPI = api;
        GameData.CheckUserGroup();
        Assert.Equal("2:1002:1", Sets());
    }

    static string Sets()
    {
        Assert.Equal(6, GameData.GetLevelsCount());
        return GameData.GetChapters().Count + ":" + GameData.GetLevelIdByOrder(2) + ":" + GameData.GetChapterIndexById(1003);
    }

    [Fact]
    public void LauncherKeywordIsKeptForTheFirstLevel()
    {
        Start();
        Assert.True(GameWorld.Logged("UnityPlayerActivity.getUserKeyword()"));
        Assert.False(CPlayerPrefs.HasKey("launcher_keyword"));
        Assert.Equal("", UserStrategy.GetUserKeyword());

        Reg.PlatformAPI = new JavaAnswers { Keyword = "Helm" };
        BridgeChecker.Check();
        Reg.PlatformAPI = new JavaAnswers();
        Assert.Equal("Helm", UserStrategy.GetUserKeyword());
        GameObject.Find("AndroidAdBridge").SendMessage("OnKeywordCallback", "helm", SendMessageOptions.RequireReceiver);
        // What the level-1 walkthrough reads (GuideTest: "helm" makes its answer GOD).
        Assert.Equal("helm", UserStrategy.GetUserKeyword());
    }

    [Fact]
    public void AnalyticsReachTheJavaLayer()
    {
        Start();
        GameWorld.Do("click settingsButton", "wait 1", "back", "wait 1");
        Assert.True(GameWorld.Logged("AnalyticsHelper.sendEvents(settingDialog, show, )"));
        Assert.False(GameWorld.Logged("FirebaseAnalyticsHelper.sendEvent("));

        Reg.PlatformAPI = new JavaAnswers { BehaviorLog = true };
        GameWorld.Do("click settingsButton", "wait 1", "back", "wait 1");
        string info = $"1@{CurrencyManager.CoinCount}@{CurrencyManager.HintCount}@{CurrencyManager.BombCount}";
        Assert.True(GameWorld.Logged("FirebaseAnalyticsHelper.sendEvent(Home_head_setting, {\"info\":\"" + info + "\"})"));
        Reg.EventDispatcher.DispatchEvent(AppEventType.ShowFloatIAPGuide, 30);
        Assert.True(GameWorld.Logged("AnalyticsHelper.sendRealTimeEvents(iap_float, show, )"));

        GameWorld.Do("click playButton", "wait 3", "click pauseButton", "wait 1");
        Assert.True(GameWorld.Logged("AnalyticsHelper.sendEvents(game_page, back, L0001_1001)"));
        Assert.True(GameWorld.Logged("AnalyticsHelper.sendEvents(game, back_home, )"));
    }

    [Fact]
    public void RemoteAnalyticsFiresOnceAtRemoteThresholds()
    {
        Start();
        Assert.Equal(1, CPlayerPrefs.GetInt("login_daynum", 0));
        Reg.PlatformAPI = new JavaAnswers { Remote = { ["evt_fb_rv1_on"] = 1, ["evt_fb_rv1"] = 1, ["evt_aw_rv1"] = 2 } };
        for (int i = 0; i < 3; i++)
        {
            VideoController.Instance.TryLookVideo(VideoController.shopad);
        }
        Assert.Single(EngineHost.Log, x => x.EndsWith("UnityPlayerActivity.logEvent(fb_mobile_content_view)"));
        Assert.Single(EngineHost.Log, x => x.Contains("FirebaseAnalyticsHelper.sendEvent(reward_video_2, {\"info\":\"1@"));
        Assert.True(CPlayerPrefs.GetBool("fb_rv1_1", false) && CPlayerPrefs.GetBool("adw_rv1_2", false));
        Assert.Equal(3, CPlayerPrefs.GetInt("free_coins_video_cnt_new", 0));
    }

    [Fact]
    public void UserStatusIsRecordedOnPauseAndQuit()
    {
        Start();
        GameWorld.Do("click playButton", "wait 3");
        // What GameHUD does once the brain clue is paid for.
        Reg.EventDispatcher.DispatchEvent(AppEventType.ClickBrain, true);
        var info = GameData.LevelProgressInfo;
        string line = $"UserNotificationManager.recordCurrentStatus(0, 0, 1, {CurrencyManager.CoinCount}, 1, DOG, {info.Letters})";
        int mark = EngineHost.Log.Count;
        EngineHost.Pause(true); // MainControlller and LevelView each record
        Assert.Equal(2, GameWorld.Since(mark).Split('\n').Count(x => x.EndsWith(line)));
        EngineHost.Pause(false);
        EngineHost.Quit();
        Assert.Equal(4, GameWorld.Since(mark).Split('\n').Count(x => x.EndsWith(line)));
    }
}
