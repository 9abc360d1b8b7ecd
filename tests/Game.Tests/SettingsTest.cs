/*
 * Checks the settings dialog's switches and links, gift-code entry, deep links, the rate-us stars,
 * level feedback and quitting. Most tests open settings from a fresh start and then act through
 * typed commands. Gift-code replies are delivered by Answer, which sends the reply JSON to the
 * GiftCodeManager object, the same route a server reply takes. Outcomes are read from logged Java
 * calls, prefs, the wallet and which dialogs are still open.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTest
{
    static void OpenSettings()
    {
        GameWorld.Start();
        GameWorld.Do("click settingsButton", "wait 1");
    }

    /// <summary>
    /// Used to read AudioManager's private music source.
    /// </summary>
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    static void Answer(string json)
    {
        // RequireReceiver asks that some component on GiftCodeManager handle
        // OnGiftCodeVerificationCallback.
        GameObject.Find("GiftCodeManager").SendMessage("OnGiftCodeVerificationCallback", json, SendMessageOptions.RequireReceiver);
    }

    [Fact]
    public void SettingsTogglesAreKeptAndObeyed()
    {
        OpenSettings();
        var music = (AudioSource)typeof(AudioManager).GetField("wordBgmAudioSource", Private).GetValue(AudioManager.Instance);
        Assert.True(music.isPlaying);
        Assert.StartsWith("Version", Program.Newest("VersionNameText").GetComponent<Text>().text);

        GameWorld.Do("click musicButton", "click soundButton", "click hapticButton", "click notificationButton");
        // Turning music off stops the playing source and saves the off state.
        Assert.False(music.isPlaying || CPlayerPrefs.GetBool("options_bg_muisc_on", true));
        Assert.False(GameOptions.Instance.IsBtnSoundOn || GameOptions.Instance.IsHapticOn);
        Assert.True(GameWorld.Logged("setIsNotificationOn(1)") && Program.Newest("closedBgMusicImage").activeSelf);

        GameWorld.Do("click musicButton", "click soundButton", "click hapticButton", "click notificationButton");
        // A second round of clicks turns all four switches back on.
        Assert.True(music.isPlaying && GameOptions.Instance.IsBtnSoundOn && GameOptions.Instance.IsHapticOn);

        GameWorld.Do("click shareButton", "click feedbackButton", "click closeButton", "wait 1");
        Assert.True(GameWorld.Logged("shareApp") && GameWorld.Logged("showFAQ(1)"));
        Assert.Null(GameWorld.Find<SettingsDialog>());
        GameWorld.Do("click settingsButton", "wait 1", "click howToPlayButton", "wait 1");
        Assert.NotNull(GameWorld.Find<HowToPlayDialog>());
        GameWorld.Do("click closeButton", "wait 1");
        Assert.Null(GameWorld.Find<HowToPlayDialog>());
    }

    [Fact]
    public void GiftCodeRefusesEmptyStaysOnErrorsAndPaysAValidCode()
    {
        OpenSettings();
        GameWorld.Do("click giftCodeButton", "wait 1");
        // Alpha 1 means the gift-code dialog has finished fading in.
        Assert.Equal(1f, GameWorld.Find<GiftCodeDialog>().GetComponent<CanvasGroup>().alpha);
        // An empty code is rejected on the client: a toast appears and no verification call is
        // made.
        GameWorld.Do("click checkBtn");
        Assert.True(GameWorld.Logged("showToast(Please enter correct gift code.)"));
        Assert.False(GameWorld.Logged("verifyGiftCode"));

        GameWorld.Do("type codeInputField ABC", "click checkBtn");
        // With no reply, verification ends in a network error; the button is usable again and no
        // loading dialog stays open.
        Assert.True(GameWorld.Logged("verifyGiftCode(ABC)") && GameWorld.Logged("showToast(Network error.)"));
        var check = Program.Newest("checkBtn").GetComponent<Button>();
        Assert.True(check.interactable && GameWorld.Find<LoadingDialog>() == null);

        // Clicks answered by the test, as the code server would, before the stand-in's error.
        int coins = CurrencyManager.CoinCount;
        // Each refusal code shows the server's msg as a toast and re-enables the button.
        foreach (var code in new[] { 101, 201, 301, 302, 303 })
        {
            check.onClick.Invoke();
            Answer("{\"code\":" + code + ",\"msg\":\"refused " + code + "\"}");
            Assert.True(GameWorld.Logged("showToast(refused " + code + ")") && check.interactable);
        }
        // A reply that is not JSON gives the generic error, and no coins are paid.
        Answer("not json");
        Assert.True(GameWorld.Logged("showToast(Unknown error.)"));
        GameWorld.Do("wait 1");
        Assert.Equal(coins, CurrencyManager.CoinCount);

        check.onClick.Invoke();
        // While waiting for a reply, a loading dialog is shown and the button is disabled.
        Assert.True(GameWorld.Find<LoadingDialog>() != null && !check.interactable);
        // A code 0 reply with diamond 50 pays 50 coins and closes the dialog.
        Answer("{\"code\":0,\"data\":{\"params\":{\"diamond\":50}}}");
        GameWorld.Do("wait 2");
        Assert.True(CurrencyManager.CoinCount == coins + 50 && GameWorld.Find<GiftCodeDialog>() == null);
    }

    [Fact]
    public void DeepLinkVerifiesItsGiftCode()
    {
        // The giftcode link's code parameter goes straight to verification; extra parameters such
        // as from are not needed.
        GameWorld.Start("escaperoom://giftcode?code=XMAS50&from=mail");
        Assert.True(GameWorld.Logged("verifyGiftCode(XMAS50)") && GameWorld.Logged("showToast(Network error.)"));
        Assert.Null(GameWorld.Find<LoadingDialog>());

        // A link with any other host is ignored, even when it carries a code.
        GameWorld.Start("escaperoom://level?code=XMAS50");
        Assert.False(GameWorld.Logged("verifyGiftCode"));
    }

    [Fact]
    public void RateUsFiveStarsGoesToTheStoreFewerToTheFaq()
    {
        OpenSettings();
        // Rate-us is offered at 11, 51, 101 and 201, but not at 12.
        Assert.True(new[] { 11, 51, 101, 201 }.All(UserStrategy.IsShowRateUs) && !UserStrategy.IsShowRateUs(12));

        // the star slider dragged to three stars, then let go
        GameWorld.Do("click rateButton", "wait 1", "type starSlider 0.6", "click starSlider");
        var dialog = GameWorld.Find<RateUsDialog>();
        // A slider value of 0.6 lights three of the five stars and shows the submit button.
        Assert.Equal(new[] { true, true, true, false, false }, dialog.imageStar.Select(x => x.activeSelf));
        Assert.True(dialog.SubmitButton.activeSelf);
        GameWorld.Do("click submitButton", "wait 1");
        // Fewer than five stars send the player to FAQ page 2 and close the dialog.
        Assert.True(GameWorld.Logged("showFAQ(2)") && GameWorld.Find<RateUsDialog>() == null);

        GameWorld.Do("click rateButton", "wait 1", "type starSlider 1", "click starSlider", "wait 1");
        Assert.Null(GameWorld.Find<RateUsDialog>());
        GameWorld.Do("click submitButton", "wait 1");
        // Five stars lead to the store's rate call, after which rate-us is no longer offered at
        // 11.
        Assert.True(GameWorld.Logged("rateUs()") && !UserStrategy.IsShowRateUs(11));
    }

    [Fact]
    public void LevelFeedback()
    {
        GameWorld.Start();
        GameWorld.Do("click playButton", "wait 3", "click feedbackButton", "wait 1", "click likeButton", "wait 1");
        // Feedback events carry the level id 1001, and a like also shows a thank-you toast.
        Assert.True(GameWorld.Logged("sendEvents(level_feedback, like, 1001)") && GameWorld.Logged("showToast(Thank you for your feedback!)"));

        GameWorld.Do("click feedbackButton", "wait 1", "click dislikeButton", "wait 1");
        Assert.True(GameWorld.Logged("sendEvents(level_feedback, dislike, 1001)"));
        GameWorld.Do("type wordInputField too hard", "type nameInputField Ann", "click submitButton", "wait 1");
        // The message event joins the level id, name and text with '|', and the name is kept in
        // prefs.
        Assert.True(GameWorld.Logged("sendEvents(level_feedback, message, 1001|Ann|too hard)"));
        Assert.Equal("Ann", CPlayerPrefs.GetString("feedback_user_name", null));
        Assert.DoesNotContain(EngineHost.Log, x => x.StartsWith("[Exception]"));
    }

    [Fact]
    public void QuitFromTheBackKeyAndFromSettings()
    {
        GameWorld.Start();
        GameWorld.Do("back", "wait 1");
        // On the home screen, the back key opens the quit dialog, and playOn closes it without
        // quitting.
        Assert.NotNull(GameWorld.Find<QuitGameDialog>());
        GameWorld.Do("click playOnButton", "wait 1");
        Assert.Null(GameWorld.Find<QuitGameDialog>());
        Assert.False(EngineHost.QuitRequested);

        GameWorld.Do("click settingsButton", "wait 1", "wait 1");
        GameWorld.Do("click quitButton");
        // The quit button closes settings before it asks for confirmation.
        Assert.Null(GameWorld.Find<SettingsDialog>());
        int mark = EngineHost.Log.Count;
        GameWorld.Do("click yesButton");
        Assert.True(EngineHost.QuitRequested);
        // Confirming requests the quit and records the user status.
        Assert.Contains("recordCurrentStatus", GameWorld.Since(mark));
    }}
