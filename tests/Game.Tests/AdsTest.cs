using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Rewarded videos, lucky spin, interstitials, welcome-back reward, cross-promotion. No ad loads here: the tests send the
/// Java layer's AndroidAdBridge callbacks.
/// </summary>
public class AdsTest : IDisposable
{
    static AndroidAdBridge Java => AndroidAdBridge.Instance;
    ChapterVO extra;

    public void Dispose()
    {
        if (extra != null)
        {
            GameData.GetChapters().Remove(extra);
        }
    }

    static string TextOf(string name) => Program.Newest(name).GetComponent<Text>().text;

    /// <summary>The Java layer after a video watched to the end.</summary>
    static void Watched(string viewId)
    {
        Java.OnAdRewarded(viewId);
        Java.OnAdClosed(viewId);
    }

    static Button Btn(string name) => Program.Newest(name).GetComponent<Button>();

    static readonly int[] Packs = { 5, 20, 30, 40, 50, 70, 100 };

    /// <summary>A returning player's level, entered from Home.</summary>
    static void EnterLevel(int level)
    {
        GameWorld.Start();
        GameData.MaxPassedLevel = level - 1;
        GameData.CurrentLevel = level;
        GameWorld.Do("click playButton", "wait 3");
    }

    /// <summary>30 levels until Dispose (the sample data has 6; the video gift starts at level 10).</summary>
    void MoreLevels()
    {
        extra = new ChapterVO { Index = 9, StartOrder = 7, EndOrder = 30 };
        extra.Levels.AddRange(Enumerable.Range(0, 24).Select(i => 1001 + i % 6));
        GameData.GetChapters().Add(extra);
    }

    static void ShowLevelClear(int level)
    {
        DialogManager.ShowDialog(DialogType.LevelClearDialog, new LevelClearDialogContext(level, "", false, false, null, null));
        GameWorld.Do("wait 6");
    }

    [Fact]
    public void FreeHintVideoGivesCoins()
    {
        EnterLevel(5);
        // Off Android, AndroidAdBridge asks no Java class, so no video is ever ready: the HUD's free-hint button stays off.
        Java.OnAdLoaded("4");
        Assert.False(Btn("MyButton").interactable);

        int coins = CurrencyManager.CoinCount;
        Java.OnAdFailure("4");
        Java.OnAdClosed("4");
        Assert.Null(GameWorld.Find<FreeCoinsClamDialog>());
        Watched("4");
        GameWorld.Do("wait 1");
        Assert.Equal("+30", TextOf("coinText"));
        GameWorld.Do("click clamButton", "wait 2");
        Assert.Equal(coins + 30, CurrencyManager.CoinCount);
        Assert.Null(GameWorld.Find<FreeCoinsClamDialog>());
    }

    [Fact]
    public void LevelClearVideoGiftsAndLuckySpin()
    {
        EnterLevel(5);
        MoreLevels();
        // chapter end: double coins, then on to the next level
        ShowLevelClear(20);
        Assert.False(Btn("watchVideoBtn").interactable);
        Java.OnAdLoaded("3");
        Assert.True(Btn("watchVideoBtn").interactable);
        int coins = CurrencyManager.CoinCount;
        Watched("3");
        GameWorld.Do("wait 1");
        Assert.Equal(coins + 32, CurrencyManager.CoinCount);
        GameWorld.Do("wait 6");
        Assert.Null(GameWorld.Find<LevelClearDialog>());

        // other levels, by chance: a coin gift (CLAIM) or the lucky spin (SPIN, OPEN); until both were seen
        for (bool coinGift = false, spin = false; !coinGift || !spin;)
        {
            ShowLevelClear(12);
            bool claim = TextOf("reminderTextInVideoBtn") == "CLAIM";
            coins = CurrencyManager.CoinCount;
            if (claim ? coinGift : spin)
            {
                GameWorld.Find<LevelClearDialog>().CloseImmediate();
                continue;
            }
            Watched("1");
            GameWorld.Do(claim ? "wait 4" : "wait 12");
            coinGift |= claim;
            spin |= !claim;
            if (claim)
            {
                Assert.Equal(coins + 25, CurrencyManager.CoinCount);
                Assert.Null(GameWorld.Find<LevelClearDialog>());
                continue;
            }
            // the first spin is free
            int first = CurrencyManager.CoinCount - coins;
            Assert.Contains(first, Packs);
            Assert.False(Btn("spinButton").interactable);
            Java.OnAdLoaded("1");
            Assert.True(Btn("spinButton").interactable);
            GameWorld.Do("click spinButton", "wait 1"); // the Java layer has no video ready to show here
            Assert.Equal("Ads Not Ready!", TextOf("toastText"));
            Watched("1");
            GameWorld.Do("wait 12");
            int second = CurrencyManager.CoinCount - coins - first;
            Assert.Contains(second, Packs);
            Assert.NotEqual(first, second);
            Assert.DoesNotContain(EngineHost.AllGameObjects(), x => x.name == "spinButton" && x.activeInHierarchy);
            GameWorld.Do("click spinOK", "wait 1");
            Assert.Null(GameWorld.Find<SpinRewardDialog>());
        }
    }

    [Fact]
    public void ShopWatchAdGivesCoins()
    {
        GameWorld.Start();
        GameWorld.Do("click shopButton", "wait 1");
        Assert.NotNull(GameWorld.Find<ShopDialog>());
        Assert.False(Btn("watchButton").interactable);

        int coins = CurrencyManager.CoinCount;
        Java.OnAdLoaded("6");
        Assert.True(Btn("watchButton").interactable);
        GameWorld.Do("click watchButton", "wait 1"); // the Java layer has no video ready to show here
        Assert.Equal("Ads Not Ready", TextOf("toastText"));
        Java.OnAdClosed("6");
        Assert.Equal(coins, CurrencyManager.CoinCount);
        Watched("6");
        Assert.Equal(coins + 25, CurrencyManager.CoinCount);
    }

    [Fact]
    public void InterstitialFollowsIntervalAndMultiples()
    {
        EnterLevel(5);
        MoreLevels();
        // level 12 is due, but no interstitial is loaded: Next only asks for one
        ShowLevelClear(12);
        GameWorld.Do("click nextLevelButton", "wait 2");
        Assert.False(Reg.IsShowInterstitialAd);
        Assert.Equal(0, CPlayerPrefs.GetInt("last_show_interstial_time"));
        // every 50th level up to 10, every 3rd up to 30, each up to 100, none after; 60 s apart
        int[] levels = { 10, 11, 12, 13, 30, 31, 100, 101 };
        Assert.Equal(new[] { false, false, true, false, true, true, true, false }, levels.Select(UserStrategy.ShouldShowInterstialAd));
        CPlayerPrefs.RecordInterstialShowTime();
        Assert.False(UserStrategy.ShouldShowInterstialAd(12));
    }

    [Fact]
    public void WelcomeBackRewardOnlyWhenJavaOffersIt()
    {
        GameWorld.Start();
        Assert.True(GameWorld.Logged("UnityPlayerActivity.isShowWelcomReward()"));
        Assert.Null(GameWorld.Find<FreeCoinsClamDialog>());
        // the Java layer offers it when the app wakes
        AndroidJavaObject.TestAnswers["isShowWelcomReward"] = true;
        int coins = CurrencyManager.CoinCount;
        Java.OnInstantWakeInvoke();
        GameWorld.Do("wait 1");
        Assert.True(Reg.isWelcomRewardClaimed);
        Assert.Equal("+100", TextOf("coinText"));
        GameWorld.Do("click clamButton", "wait 2");
        Assert.Equal(coins + 100, CurrencyManager.CoinCount);
        Java.OnInstantWakeInvoke();
        GameWorld.Do("wait 1");
        Assert.Null(GameWorld.Find<FreeCoinsClamDialog>());
    }

    [Fact]
    public void CrossPromotionWithoutOffersShowsNothing()
    {
        EnterLevel(5);
        MoreLevels();
        // as MainControlller.PreLoadFloatVideoAds and PreLoadInHouseAdsInFinal would
        GameData.CurrentLevel = 23;
        var floatAd = FloatVideoAd.createObject(null);
        GameWorld.Do("wait 1");
        Assert.False(floatAd.activeSelf);
        GameData.CurrentLevel = 30;
        var largeImg = new InHouseAdLargeImg();
        Assert.False(largeImg.preload());
        Assert.Null(largeImg.adContent);
        int mark = EngineHost.Log.Count;
        DialogManager.ShowDialog(DialogType.LevelClearDialog,
            new LevelClearDialogContext(30, "", true, false, floatAd.GetComponent<FloatVideoAd>(), largeImg));
        GameWorld.Do("wait 6");
        Assert.DoesNotContain("[Exception]", GameWorld.Since(mark));
        Assert.Null(GameWorld.Find<InHouseAdDialog>());
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "vdad_*"));
    }
}
