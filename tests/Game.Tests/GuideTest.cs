/*
 * Checks the guided dialogue and pointers: the prelude, the level-one walkthrough, the
 * keyword-dependent answer, the remove-ads pointer and the idle hints. Each test calls Fresh to
 * start a new game, then clicks through the dialogue while Saying reads the text of the open
 * SayingDailog. Progress is checked through the StepId of GuideManager's records and through guide
 * flags in CPlayerPrefs.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTest
{
    /// <summary>
    /// Used with reflection to read OperationGuide's private guideRing image.
    /// </summary>
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    static void Fresh()
    {
        GameWorld.Start();
        // The user group is applied right after start, so each guide test plays the chapter set
        // that the current group answer selects.
        GameData.CheckUserGroup();
    }

    static string Saying()
    {
        // Returns null when no SayingDailog is active, so a test can assert that the talk has
        // ended.
        return GameWorld.Find<SayingDailog>() == null ? null : Program.Newest("messageText").GetComponent<Text>().text;
    }

    [Fact]
    public void PreludeTalksAfterTheDoorTriesToOpen()
    {
        Fresh();
        GameWorld.Do("click playButton", "wait 3");

        Assert.Equal("Hey there, Smarty Pants! Get ready to challenge your brain!", Saying());
        GameWorld.Do("click myButton", "wait 1");
        Assert.StartsWith("Let's see how many riddles", Saying());
        GameWorld.Do("click myButton", "wait 1");

        // Two taps end the prelude: its record stands at step 2, and the walkthrough record has
        // moved to step 1.
        Assert.Null(Saying());
        Assert.True(CPlayerPrefs.GetBool("is_guide_anim_shown", false));
        Assert.Equal(2, GuideManager.GetGuideRecord("prelude").StepId);
        Assert.Equal(1, GuideManager.GetGuideRecord("mini_story_level").StepId);
        Assert.DoesNotContain(EngineHost.Log, x => x.StartsWith("[Exception]"));
    }

    [Fact]
    public void WalkthroughLeadsToDogAndThenCompletesLevelOne()
    {
        Fresh();
        GameWorld.Do("click playButton", "wait 3", "click myButton", "wait 1", "click myButton", "wait 1");

        GameWorld.Do("click dog", "wait 1");
        Assert.Equal("Is \"DOG\" the password?", Saying());
        // After the dog question is confirmed and closed, a tutorial pointer waits on the lock
        // until the lock is clicked.
        GameWorld.Do("click myButton", "wait 1", "click closeButton", "wait 2");
        Assert.NotNull(GameWorld.Find<GuideTutorialDialog>());
        GameWorld.Do("click lock", "wait 1");
        Assert.Null(GameWorld.Find<GuideTutorialDialog>());
        Assert.Equal("Let's try DOG.", Saying());
        GameWorld.Do("click myButton", "wait 1");

        GameWorld.Do("click D", "click O", "click G", "wait 2");
        // The correct word alone does not mark level one passed; MaxPassedLevel only rises after
        // the "Great job!" line is dismissed.
        Assert.Equal(0, GameData.MaxPassedLevel);
        Assert.StartsWith("Great job!", Saying());
        GameWorld.Do("click myButton", "wait 2");

        // Step 8 is where the walkthrough record ends, and together with the completion flag it
        // means the dialogue will not run again.
        Assert.Equal(8, GuideManager.GetGuideRecord("mini_story_level").StepId);
        Assert.True(CPlayerPrefs.GetBool("is_all_guides_completed", false));
        Assert.Equal(1, GameData.MaxPassedLevel);
        Assert.NotNull(GameWorld.Find<LevelClearDialog>());
    }

    [Fact]
    public void WalkthroughSaysGodForTheHelmKeyword()
    {
        Fresh();
        // BridgeChecker keeps the keyword the Java layer gives.
        CPlayerPrefs.SetString("launcher_keyword", "helm");
        GameWorld.Do("click playButton", "wait 3", "click myButton", "wait 1", "click myButton", "wait 1", "click dog", "wait 1");

        // The stored lower-case keyword "helm" is what changes the proposed password from DOG to
        // GOD.
        Assert.Equal("Is \"GOD\" the password?", Saying());
    }

    [Fact]
    public void RemoveAdsGuidePointsAtTheShopOnceAfterAnInterstitial()
    {
        Fresh();
        // Level one is marked passed, so play starts on the level whose answer is KEY and the
        // walkthrough does not run.
        GameData.Win(1);
        // the game's server config: an interstitial after each level up to 10
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "config.json"),
            "{\"interstial\":{\"interval_enable\":0,\"multiple\":[{\"level\":10,\"times\":1}]}}");
        GameWorld.Do("click playButton", "wait 3", "click lock", "click K", "click E", "click Y", "wait 6");
        GameWorld.Do("click nextLevelButton", "wait 3");
        // The interstitial after the level clear is what triggers the remove-ads pointer.
        Assert.True(GameWorld.Logged("UnityAdBridge.showAd(2)"));

        Assert.Equal("You can remove ads in the shop", Program.Newest("guideText").GetComponent<Text>().text);
        GameWorld.Do("click fullScreenBtn", "wait 1");
        Assert.NotNull(GameWorld.Find<ShopDialog>());
        Assert.Null(GameWorld.Find<GuideTutorialDialog>());
        // Tapping the pointer opens the shop, ends the tutorial, sets the flag and leaves the
        // record at step 3.
        Assert.True(CPlayerPrefs.GetBool("removeAdsGuide", false));
        Assert.Equal(3, GuideManager.GetGuideRecord("removeAdsGuide").StepId);

        GameWorld.Do("back", "back", "wait 2", "click playButton", "wait 3");
        Assert.Equal("Main", EngineHost.CurrentScene);
        // A later interstitial-free replay shows no pointer, so the guide runs only once.
        Assert.Null(GameWorld.Find<GuideTutorialDialog>());
    }

    [Fact]
    public void IdleRingAfter20sAndClueOfferAfter30sExceptUnderADialog()
    {
        Fresh();
        GameData.Win(1);
        GameWorld.Do("click playButton", "wait 3");
        var guide = GameWorld.Find<OperationGuide>();
        var ring = Resources.Load<Sprite>("Images/ring");
        var image = (Image)typeof(OperationGuide).GetField("guideRing", Private).GetValue(guide);

        // 40 s under the pause dialog neither swaps in the ring sprite nor offers a clue, because
        // the idle timers do not act under a dialog.
        GameWorld.Do("click pauseButton", "wait 40");
        Assert.NotEqual(ring, image.sprite);
        Assert.Null(GameWorld.Find<UseHintDialog>());
        GameWorld.Do("click continueButton", "wait 21");
        // 21 s of idle play passes the 20 s mark, and the ring sprite appears.
        Assert.Equal(ring, image.sprite);
        Assert.Null(GameWorld.Find<UseHintDialog>());
        // 10 s more takes the idle time past 30 s, and the clue offer appears; confirming it uses
        // one brain clue.
        GameWorld.Do("wait 10", "click confirmButton", "wait 1");
        Assert.Equal(1, GameData.LevelProgressInfo.useBrainCount);
    }
}
