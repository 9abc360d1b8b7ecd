/*
 * Drives the shop, feedback and special-offer screens through GameWorld's scripted clicks, waits
 * and typing, then checks built items, shown texts, currency counts and logged native calls. Every
 * test begins with GameWorld.Start, and most record the counts they check before acting, so
 * assertions are relative. Built finds live shop items, TextOf reads a named child Text, and
 * Listen collects the sku of each dispatched payment event. PayFor presses a buy button and then
 * sends PaymentSuccess to PaymentController itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTest
{
    /// <summary>
    /// Keeps the sku of each event it hears, in arrival order.
    /// </summary>
    private class Heard
    {
        public readonly List<string> Skus = new List<string>();

        /// <summary>
        /// Listen registers this object under the method name "On", so renaming this method breaks
        /// the registration and leaves Skus empty.
        /// </summary>
        private void On(AppEvent<string> evt)
        {
            Skus.Add(evt.Data);
        }
    }

    [Fact]
    public void ShopListsEverySkuWithItsFallbackPrice()
    {
        GameWorld.Start();
        GameWorld.Do("click shopButton", "wait 1");

        Assert.Equal(6, Built<ShopPackItem>().Count());
        var coins = Built<ShopItem>().ToList();
        Assert.Equal(6, coins.Count);
        Assert.Single(Built<ShopRemoveItem>()); // the Java layer answers: not ad-free
        Assert.Single(Built<ShopUnlockAllLeveItem>());
        // getSkuPrice answers nothing here, so the SkuInfo's own price shows.
        Assert.Equal("$ 0.99", TextOf(coins[0], "priceText"));
        Assert.Equal("10% EXTRA", TextOf(coins[1], "extraText"));
        Assert.DoesNotContain(EngineHost.Log, x => x.StartsWith("[Exception]"));
    }

    [Fact]
    public void UnpaidBuyEndsLoadingAndChangesNoCoins()
    {
        GameWorld.Start();
        GameWorld.Do("click shopButton", "wait 1");
        int coins = CurrencyManager.CoinCount;
        var failed = Listen(AppEventType.PaymentFailed);

        GameWorld.Do("click buyButton", "wait 2"); // the last coin pack

        Assert.True(GameWorld.Logged("UnityPlayerActivity.buyCoins(coin_50)"));
        Assert.Equal(new[] { "coin_50" }, failed.Skus);
        Assert.Null(GameWorld.Find<LoadingDialog>());
        Assert.Null(GameWorld.Find<AddCoinsAnimate>());
        Assert.Equal(coins, CurrencyManager.CoinCount);
    }

    [Fact]
    public void PaidBuyGrantsTheUnitAndUnlockAllHidesItsItem()
    {
        GameWorld.Start();
        GameWorld.Do("click shopButton", "wait 1");
        // The "wait 2" later lets the add-coins animation finish before the grant is checked.
        int coins = CurrencyManager.CoinCount, hints = CurrencyManager.HintCount, bombs = CurrencyManager.BombCount;
        var succeeded = Listen(AppEventType.PaymentSucceed);

        PayFor(Built<ShopPackItem>().First(), "buyButton", "beginner_bundle");
        Assert.NotNull(GameWorld.Find<AddCoinsAnimate>());
        GameWorld.Do("wait 2");
        Assert.Equal(coins + 500, CurrencyManager.CoinCount);
        Assert.Equal(hints + 3, CurrencyManager.HintCount);
        Assert.Equal(bombs + 3, CurrencyManager.BombCount);

        PayFor(Built<ShopUnlockAllLeveItem>().Single(), "buyButton", "unlock_all_levels");
        GameWorld.Do("wait 2");
        Assert.True(UserStrategy.IsUnlockAllLevelsEnable());
        // Unlocking all levels adds no coins, so the total stays at the bundle's +500.
        Assert.Equal(coins + 500, CurrencyManager.CoinCount);
        Assert.Equal(new[] { "beginner_bundle", "unlock_all_levels" }, succeeded.Skus);

        // Closing and reopening rebuilds the shop list, and the bought unlock item is then no
        // longer shown.
        GameWorld.Do("click closeButton", "wait 1", "click shopButton", "wait 1");
        Assert.Empty(Built<ShopUnlockAllLeveItem>());
    }

    [Fact]
    public void NewIdeaEntryTakesAnIdeaWithAnEmail()
    {
        GameWorld.Start();
        GameWorld.Do("click shopButton", "wait 1", "click feedbackButton", "wait 1", "type wordInputField a zoo room", "click submitButton");
        Assert.True(GameWorld.Logged("showToast(Please input a email address.)"));
        GameWorld.Do("type nameInputField ann.example.com", "click submitButton");
        // Only the toast's start is matched, and no new_idea event may have gone out while the
        // email is rejected.
        Assert.True(GameWorld.Logged("showToast(Email format is incorrect") && !GameWorld.Logged("new_idea, message"));
        GameWorld.Do("type nameInputField ann@example.com", "click submitButton", "wait 1");
        // The payload joins "1", the email and the idea text with "|".
        Assert.True(GameWorld.Logged("sendEvents(new_idea, message, 1|ann@example.com|a zoo room)"));
        Assert.Null(GameWorld.Find<NewIdeaDialog>());
    }

    [Fact]
    public void SpecialOfferShowsCountsDownAndGoesOnceBought()
    {
        GameWorld.Start();
        IapStrategy.AddVideoAdWactchCnt(); // as VideoController does after a rewarded video
        GameWorld.Do("click playButton", "wait 3");

        var dialog = GameWorld.Find<IAPGuideDialog>();
        Assert.NotNull(dialog);
        Assert.Equal("4.99$", TextOf(dialog, "priceText"));
        Assert.Equal("50%", TextOf(dialog, "offText"));
        // The countdown reads 47 or 48 hours, since the offer has just started.
        Assert.Matches(@"^4[78]:\d\d:\d\d$", TextOf(dialog, "timeText"));
        // 172800 seconds is 2 × 24 × 3600, two days, and the range allows up to 10 seconds of
        // elapsed play.
        Assert.InRange(IapStrategy.GetIAPGuideEndTime() - TimeUtil.GetCurentUnixTimeStamp(), 172790, 172800);
        // The floating entry is taken before the next wait so that its hiding after the purchase
        // can be checked.
        var entry = Program.Newest("specialOfferEntry");
        GameWorld.Do("wait 1");
        Assert.Equal("50%", TextOf(entry.GetComponent<FloatIAPGuideButton>(), "offText"));
        int coins = CurrencyManager.CoinCount, hints = CurrencyManager.HintCount;

        PayFor(dialog, "continueButton", "special_offer");
        GameWorld.Do("wait 2");

        Assert.Equal(coins + 2600, CurrencyManager.CoinCount);
        Assert.Equal(hints + 10, CurrencyManager.HintCount);
        Assert.Null(GameWorld.Find<IAPGuideDialog>());
        Assert.False(entry.activeSelf);
        Assert.False(IapStrategy.IsInIAPGuideShowTime());
    }

    [Fact]
    public void HomeOfferEntryOpensTheOfferAndHidesWhenTimeRunsOut()
    {
        GameWorld.Start();
        IapStrategy.AddVideoAdWactchCnt();
        GameWorld.Do("click playButton", "wait 3");
        // Two back actions leave the dialog and the level for Home.
        GameWorld.Do("back", "wait 1", "back", "wait 3");
        Assert.Equal("Home", EngineHost.CurrentScene);
        var entry = Program.Newest("specialOffEntry");

        GameWorld.Do("wait 1", "click btn", "wait 1");
        Assert.NotNull(GameWorld.Find<IAPGuideDialog>());
        Assert.Matches(@"^4[78]:\d\d:\d\d$", TextOf(entry.GetComponent<FloatIAPGuideButton>(), "timeText"));

        // Two days pass on the device clock.
        CPlayerPrefs.SetInt(IapStrategy.KEY_IAP_GUIDE_END_TIME, TimeUtil.GetCurentUnixTimeStamp() - 1);
        // One more wait lets the entry see the expired end time, which is set one second in the
        // past.
        GameWorld.Do("wait 1");
        Assert.False(entry.activeSelf);
    }

    /// <summary>
    /// T must have a public SkuInfo property, otherwise GetProperty returns null and GetValue
    /// throws. Inactive objects and items without a SkuInfo are skipped.
    /// </summary>
    private static IEnumerable<T> Built<T>() where T : MonoBehaviour
    {
        return EngineHost.AllGameObjects().Where(x => x.activeInHierarchy).SelectMany(x => x.GetComponents<T>())
            .Where(x => x.GetType().GetProperty("SkuInfo").GetValue(x) != null);
    }

    /// <summary>
    /// The pay button as the prefab wires it, then the Java layer's paid answer before its unpaid one comes.
    /// </summary>
    private static void PayFor(Component owner, string button, string sku)
    {
        owner.GetComponentsInChildren<Button>().First(x => x.name == button).onClick.Invoke();
        GameObject.Find("PaymentController").SendMessage("PaymentSuccess", sku, SendMessageOptions.RequireReceiver);
    }

    /// <summary>
    /// The returned Heard fills up as events of this type are dispatched after the call.
    /// </summary>
    private static Heard Listen(AppEventType type)
    {
        var heard = new Heard();
        Reg.EventDispatcher.AddEventListener(type, "On", heard);
        return heard;
    }

    /// <summary>
    /// First throws if no Text child has this name.
    /// </summary>
    private static string TextOf(Component owner, string name)
    {
        return owner.GetComponentsInChildren<Text>().First(x => x.name == name).text;
    }}
