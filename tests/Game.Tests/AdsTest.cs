/*
 * Plays through the game's ad features headless. GameWorld runs command strings such as "click
 * name" and "wait N", while the test acts as the Java layer by calling AndroidAdBridge's callbacks
 * and setting AndroidJavaObject.TestAnswers. Results are read back from CurrencyManager.CoinCount,
 * from dialogs found with GameWorld.Find, and from the bridge calls that GameWorld.Logged reports.
 * Every test starts the world, either directly or through EnterLevel, and the level tests clear
 * the level with Win. When offers is true, EnterLevel writes them after GameWorld.Start and before
 * the level is entered.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Rewarded videos, lucky spin, interstitials, welcome-back reward, cross-promotion, as the Java layer's ad network
/// and ad server answer them.
/// </summary>
public class AdsTest
{
    /// <summary>
    /// The bridge's On... methods are what the Java layer would call; the tests call them directly
    /// instead.
    /// </summary>
    static AndroidAdBridge Java => AndroidAdBridge.Instance;

    static string TextOf(string name) => Program.Newest(name).GetComponent<Text>().text;

    static Button Btn(string name) => Program.Newest(name).GetComponent<Button>();

    /// <summary>
    /// The coin amounts a lucky spin may give; each spin's gain is checked against these.
    /// </summary>
    static readonly int[] Packs = { 5, 20, 30, 40, 50, 70, 100 };

    /// <summary>A returning player's level, entered from Home; with the ad server's offers in the save folder.</summary>
    static void EnterLevel(int level, bool offers = false)
    {
        GameWorld.Start();
        if (offers)
        {
            WriteOffers();
        }
        // The level below the entered one counts as passed. For example, EnterLevel(12) sets
        // MaxPassedLevel to 11 and CurrentLevel to 12 before playButton is clicked from Home.
        GameData.MaxPassedLevel = level - 1;
        GameData.CurrentLevel = level;
        GameWorld.Do("click playButton", "wait 3");
    }

    /// <summary>The lock, the answer's letter boxes, then LevelClearDialog.</summary>
    static void Win()
    {
        GameWorld.Do("click lock", "wait 1");
        // One click per element of the answer, then a wait for LevelClearDialog; a three-element
        // answer makes four commands.
        GameWorld.Do(GameData.LevelProgressInfo.Answer.Select(x => "click " + x).Append("wait 6").ToArray());
    }

    [Fact]
    public void FreeHintVideoGivesCoins()
    {
        EnterLevel(5);
        Assert.True(Btn("MyButton").interactable);
        int coins = CurrencyManager.CoinCount;
        // a video that fails gives nothing
        Java.OnAdFailure("4");
        Java.OnAdClosed("4");
        Assert.Null(GameWorld.Find<FreeCoinsClamDialog>());

        GameWorld.Do("click MyButton", "wait 1", "click affirmButton", "wait 3");
        Assert.True(GameWorld.Logged("UnityAdBridge.showAd(4)"));
        // coinText reads "+N", so Substring(1) drops the sign: "+25" gives 25.
        int reward = int.Parse(TextOf("coinText").Substring(1));
        GameWorld.Do("click clamButton", "wait 2");
        Assert.Equal(coins + reward, CurrencyManager.CoinCount);
        Assert.Null(GameWorld.Find<FreeCoinsClamDialog>());
        Assert.False(Btn("MyButton").interactable);
    }

    [Fact]
    public void LevelClearVideoGiftsAndLuckySpin()
    {
        // chapter end: double coins, then on to the next level
        EnterLevel(10);
        Win();
        int coins = CurrencyManager.CoinCount;
        GameWorld.Do("click watchVideoBtn", "wait 3");
        Assert.True(GameWorld.Logged("UnityAdBridge.showAd(3)"));
        Assert.Equal(coins + 32, CurrencyManager.CoinCount);
        // The extra wait lets LevelClearDialog close by itself.
        GameWorld.Do("wait 6");
        Assert.Null(GameWorld.Find<LevelClearDialog>());

        // other levels, by chance: a coin gift (CLAIM) or the lucky spin (SPIN, OPEN); until both were seen
        for (bool coinGift = false, spin = false; !coinGift || !spin;)
        {
            EnterLevel(12);
            Win();
            bool claim = TextOf("reminderTextInVideoBtn") == "CLAIM";
            // If this kind was already seen, the video is not watched and level 12 starts over.
            if (claim ? coinGift : spin)
            {
                continue;
            }
            coins = CurrencyManager.CoinCount;
            // The spin branch waits 14 rather than 4, giving the wheel time before its coins are
            // counted.
            GameWorld.Do("click watchVideoBtn", claim ? "wait 4" : "wait 14");
            Assert.True(GameWorld.Logged("UnityAdBridge.showAd(1)"));
            coinGift |= claim;
            spin |= !claim;
            if (claim)
            {
                Assert.Equal(coins + 25, CurrencyManager.CoinCount);
                continue;
            }
            // the first spin is free, the second one a video
            int first = CurrencyManager.CoinCount - coins;
            Assert.Contains(first, Packs);
            GameWorld.Do("click spinButton", "wait 14");
            int second = CurrencyManager.CoinCount - coins - first;
            Assert.Contains(second, Packs);
            Assert.NotEqual(first, second);
            // After the second spin no spinButton is active, so a third spin cannot be started.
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
        int coins = CurrencyManager.CoinCount;
        GameWorld.Do("click watchButton", "wait 3");
        Assert.True(GameWorld.Logged("UnityAdBridge.showAd(6)"));
        Assert.Equal(coins + 25, CurrencyManager.CoinCount);
        Assert.False(Btn("watchButton").interactable);
    }

    [Fact]
    public void InterstitialFollowsIntervalAndMultiples()
    {
        GameWorld.Start();
        // every 50th level up to 10, every 3rd up to 30, each up to 100, none after; 60 s apart
        int[] levels = { 10, 11, 12, 13, 30, 31, 100, 101 };
        // 12 is a multiple of 3 within 30, so it gets an interstitial, while 13 is not. 31 and 100
        // lie within 100, and 101 lies past it. 10 and 11 are not multiples of 50.
        Assert.Equal(new[] { false, false, true, false, true, true, true, false }, levels.Select(UserStrategy.ShouldShowInterstialAd));
        CPlayerPrefs.RecordInterstialShowTime();
        // A show was just recorded, so the gap has not passed, and level 12 is now refused.
        Assert.False(UserStrategy.ShouldShowInterstialAd(12));
    }

    [Fact]
    public void WelcomeBackRewardOnlyWhenJavaOffersIt()
    {
        GameWorld.Start();
        // Start asks the Java layer whether to show the reward; with no test answer set, no reward
        // dialog opens.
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
        // A second wake after the claim must not open the dialog again.
        Java.OnInstantWakeInvoke();
        GameWorld.Do("wait 1");
        Assert.Null(GameWorld.Find<FreeCoinsClamDialog>());
    }

    /// <summary>The ad server's offers, as the host puts them in the save folder, with their pictures and videos.</summary>
    static void WriteOffers()
    {
        string picture = Path.Combine(Application.persistentDataPath, "offer.png");
        File.WriteAllBytes(picture, new byte[] { 137, 80, 78, 71 });
        string video = Path.Combine(Application.persistentDataPath, "offer.mp4");
        File.WriteAllBytes(video, new byte[] { 0, 0, 0, 24 });
        // APP is left unquoted so that each Replace turns it into a number. For 172 this gives
        // appId 172, pkg com.example.172 and the link id com.example.172; appId itself is lower
        // case, so Replace leaves it alone.
        string offer = "{\"weight\":50,\"appId\":APP,\"adType\":2,\"pkg\":\"com.example.APP\",\"imgUrl\":\"" + new Uri(picture) +
            "\",\"videoUrl\":\"" + new Uri(video) + "\",\"callToAction\":\"Play Now\",\"link\":\"market://details?id=com.example.APP\"}";
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "transfer_flow_ads.json"),
            "{\"offers\":[" + offer.Replace("APP", "172") + "," + offer.Replace("APP", "192") + "]}");
    }

    [Fact]
    public void CrossPromotionAfterTheLastLevelOpensTheOffersStore()
    {
        EnterLevel(24, true);
        Win();
        Assert.NotNull(GameWorld.Find<InHouseAdDialog>());
        GameWorld.Do("click playBtn");
        // Both offers' links start with com.example.1 (172 and 192), which is where this expected
        // text ends.
        Assert.True(GameWorld.Logged("Utility.openInMarketWithUrl(market://details?id=com.example.1"));
        // Exactly one vdad_ file must be in the save folder at this point.
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "vdad_*"));
    }

    [Fact]
    public void FloatVideoAdOnLevel23OpensTheOffersStore()
    {
        EnterLevel(23, true);
        Win();
        // The float video ad's show event must be logged once the level is cleared.
        Assert.True(GameWorld.Logged("AnalyticsHelper.sendEvents(ig_float_ads, show, "));
        GameWorld.Do("click callToAction");
        Assert.True(GameWorld.Logged("Utility.openInMarketWithUrl(market://details?id=com.example.1"));
    }
}
