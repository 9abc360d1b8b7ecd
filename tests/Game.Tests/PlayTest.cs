/*
 * Plays levels through typed commands and checks dealing, typing, winning, rewards, hints, bombs,
 * room props, the bag, the level list and the pause dialog. Start(passed) writes the progress
 * prefs after GameWorld.Start and then calls GameData.Init again, so play begins on level passed +
 * 1. The small helpers read the active scene: Typed gives the preview letters, Open gives which
 * level-list buttons can be pressed, and Room finds a room object by name. Saved progress is read
 * back from levelp.dat through CacheUtil.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTest
{
    // A player who has passed `passed` levels (the prefs GameData.Init reads at start).
    static void Start(int passed)
    {
        GameWorld.Start();
        // These prefs are written after start has already loaded progress, so GameData.Init must
        // run again to apply them. For example, Start(1) plays level 2, whose answer is KEY.
        CPlayerPrefs.SetInt("max_passed_level", passed);
        CPlayerPrefs.SetInt("current_level", passed + 1);
        GameData.Init();
    }

    // Home's play button, then the room's lock.
    static void EnterLevel()
    {
        // The room is entered first, and the letter input only opens once the lock is clicked.
        GameWorld.Do("click playButton", "wait 3", "click lock", "wait 1");
    }

    // Taps the letter boxes of a word by the letters they show.
    static void Tap(string word)
    {
        // Each letter becomes a click on the box of that name. The trailing half-second wait lets
        // the typed word be checked before the test asserts.
        GameWorld.Do(word.Select(x => "click " + x).Append("wait 0.5").ToArray());
    }

    static T[] All<T>()
    {
        // Inactive objects are skipped, so components left on hidden screens are not counted.
        return EngineHost.AllGameObjects().Where(x => x.activeInHierarchy).SelectMany(x => x.GetComponents<T>()).ToArray();
    }

    static string Typed()
    {
        // A preview cell with no letter adds nothing to the string, so after clearing this returns
        // "".
        return string.Concat(All<PreviewLetterCell>().Select(x => x.LetterInfo?.Letter));
    }

    static bool[] Open()
    {
        // Items with LevelOrder 0 or less are left out, so the array holds only real levels, in
        // list order.
        return All<LevelListItem>().Where(x => x.LevelOrder > 0).Select(x => x.MyButton.interactable).ToArray();
    }

    static GameObject Room(string name)
    {
        // Takes the last object with that name, so a newer copy is preferred over an older one;
        // Last throws if no object has the name.
        return EngineHost.AllGameObjects().Last(x => x.name == name);
    }

    [Fact]
    public void EnterLevelDealsTheAnswerAndSupplyLetters()
    {
        Start(1);
        EnterLevel();

        var info = CacheUtil.Load<LevelProgressInfo>("levelp.dat");
        Assert.Equal("KEY", info.Answer);
        // The 9 dealt letters contain every letter of KEY, and the boxes on screen show exactly
        // the saved letters.
        Assert.Equal(9, info.Letters.Length);
        Assert.All(info.Answer, x => Assert.Contains(x, info.Letters));
        Assert.Equal(info.Letters.OrderBy(x => x), All<LetterBox>().Select(x => x.LetterInfo.Letter).OrderBy(x => x));
        Assert.True(GameWorld.Logged("sendRealTimeEvents(level_enter, L0002_1002"));
        Assert.DoesNotContain(EngineHost.Log, x => x.StartsWith("[Exception]"));

        Tap("KE");
        // The backspace removes only the last typed letter: KE becomes K.
        GameWorld.Do("click backspaceButton(Clone)", "wait 0.5");
        Assert.Equal("K", Typed());
        GameWorld.Do("click closeButton", "wait 1");
        Assert.Null(GameWorld.Find<InputDevicePanel>());
        // Closing the input panel returns to the room, with the lock still in place.
        Assert.True(Room("lock").activeSelf);
        GameWorld.Do("back", "wait 2");
        Assert.Equal("Home", EngineHost.CurrentScene);
    }

    [Fact]
    public void RightWordWinsSavesProgressAndPaysTheReward()
    {
        Start(1);
        EnterLevel();
        int coins = CurrencyManager.CoinCount, mark = EngineHost.Log.Count;

        Tap("KEY");
        GameWorld.Do("wait 4");
        // Winning level 2 raises max_passed_level to 2, and the saved progress already points at
        // level 3.
        Assert.Equal(2, PlayerPrefs.GetInt("max_passed_level"));
        Assert.Equal(3, CacheUtil.Load<LevelProgressInfo>("levelp.dat").LevelOrder);
        // The reward (the answer's length) is paid once, on a first pass.
        Assert.Equal(coins + 3, PlayerPrefs.GetInt("user_coin_count"));
        Assert.NotNull(GameWorld.Find<LevelClearDialog>());
        // The finish event names the level L0002_1002 and reports 0@0 for the first pass.
        Assert.Contains("sendRealTimeEvents(level_finish, L0002_1002, 0@0)", GameWorld.Since(mark));
        Assert.DoesNotContain("[Exception]", GameWorld.Since(mark));
        // no video gift before level 10, even when a level-clear video loads meanwhile
        AndroidAdBridge.Instance.OnAdLoaded("1");
        // The video gift button stays hidden because level 2 is before level 10, even after a
        // level-clear ad has loaded.
        Assert.False(Room("watchVideoBtn").activeSelf);

        // A repeated letter is typed by tapping its box again.
        GameWorld.Do("click nextLevelButton", "wait 3", "click lock", "wait 1");
        // CLOCK has two Cs, and Tap clicks the C box twice; the pass at the next assert shows that
        // one box serves both letters.
        Assert.Equal("CLOCK", GameData.LevelProgressInfo.Answer);
        Tap("CLOCK");
        GameWorld.Do("wait 4");
        Assert.Equal(3, PlayerPrefs.GetInt("max_passed_level"));
    }

    [Fact]
    public void NextOnTheLastLevelGoesToTheLevelList()
    {
        // Passed 23 makes level 24 current, the last level of the default 24-level set.
        Start(23);
        EnterLevel();

        Tap("PIANO");
        GameWorld.Do("wait 4");
        Assert.Null(GameWorld.Find<InHouseAdDialog>()); // the ad server has no offers
        GameWorld.Do("click nextLevelButton", "wait 2");
        // Next on the last level goes to the level list in the Main scene instead of loading
        // another level.
        Assert.Equal("Main", EngineHost.CurrentScene);
        Assert.NotNull(GameWorld.Find<LevelListDialog>());
        Assert.DoesNotContain("[Exception]", string.Join("\n", EngineHost.Log));
    }

    [Fact]
    public void WrongWordShakesToastsClearsAndCountsAnIllegalTry()
    {
        Start(1);
        EnterLevel();

        // YEK uses the right letters in the wrong order: a toast appears and one illegal try is
        // counted for level 2.
        Tap("YEK");
        Assert.Equal("Wrong Answer!", Program.Newest("toastText").GetComponent<Text>().text);
        Assert.Equal(1, UserBehaviour.Instance.GetIllegalCount(2));
        GameWorld.Do("wait 1");
        // The wrong word is cleared after the wait, and typing works again afterwards.
        Assert.Equal("", Typed());
        Tap("KE");
        Assert.Equal("KE", Typed());
    }

    [Fact]
    public void HintsAndCluesAreFreeFirstThenCostCoinsElseOpenTheShop()
    {
        Start(1);
        EnterLevel();
        CurrencyManager.AddHints(1);
        // Leaves exactly enough coins for one brain clue, one paid hint and 10 more. For example,
        // with C coins it subtracts C − clue − hint − 10.
        CurrencyManager.SubCoins(CurrencyManager.CoinCount - ConfigController.GetBrainHintCoinCount(0) - ConfigController.GetHintCoinCount() - 10);

        // The first hint uses the one free hint, reveals K and costs no coins.
        GameWorld.Do("click hintButton(Clone)", "wait 1");
        Assert.Equal("K", GameData.LevelProgressInfo.HintLetter);
        Assert.Equal(0, CurrencyManager.GetFreeHintCount());

        GameWorld.Do("click BrainHintButton", "wait 3");
        Assert.Equal(1, CacheUtil.Load<LevelProgressInfo>("levelp.dat").useBrainCount);
        Assert.Equal("It opens a lock.", Program.Newest("clueText").GetComponent<Text>().text);
        GameWorld.Do("back", "wait 1");

        GameWorld.Do("click hintButton(Clone)", "wait 1");
        Assert.Equal("KE", GameData.LevelProgressInfo.HintLetter);
        // The second hint is paid with coins and reveals E; only the spare 10 coins remain, so the
        // brain clue took its price as well.
        Assert.Equal(10, CurrencyManager.CoinCount);

        // 10 coins are less than the hint price, so the hint stays KE and the shop opens.
        GameWorld.Do("click hintButton(Clone)", "wait 1");
        Assert.Equal("KE", GameData.LevelProgressInfo.HintLetter);
        Assert.NotNull(GameWorld.Find<ShopDialog>());
    }

    [Fact]
    public void BombGreysUselessLettersFreeFirstThenCoinsElseTheShop()
    {
        Start(1);
        EnterLevel();

        // The first bomb is free: it removes 4 wrong letters (9 become 5), greys their boxes and
        // leaves 4 of the 5 free bombs.
        GameWorld.Do("click bombButton(Clone)", "wait 1");
        var saved = CacheUtil.Load<LevelProgressInfo>("levelp.dat");
        Assert.Equal(5, saved.Letters.Length);
        Assert.All("KEY", x => Assert.Contains(x, saved.Letters));
        Assert.Equal(4, All<LetterBox>().Count(x => x.LetterInfo?.state == ColorState.GRAY));
        Assert.Equal(4, CurrencyManager.GetFreeBombCount());
        CurrencyManager.AddBombs(3); // a bundle's bombs, on top of those left
        Assert.Equal(7, CurrencyManager.GetFreeBombCount());

        CPlayerPrefs.SetInt("user_free_bomb_count", 0);
        // With no free bombs and 70 coins, a bomb removes one more letter and leaves 10 coins, so
        // a paid bomb costs 60 here.
        CurrencyManager.SubCoins(CurrencyManager.CoinCount - 70);
        GameWorld.Do("click bombButton(Clone)", "wait 1");
        Assert.Equal(4, CacheUtil.Load<LevelProgressInfo>("levelp.dat").Letters.Length);
        Assert.Equal(10, CurrencyManager.CoinCount);

        // 10 coins cannot pay for a bomb, so the shop opens instead.
        GameWorld.Do("click bombButton(Clone)", "wait 1");
        Assert.NotNull(GameWorld.Find<ShopDialog>());
    }

    [Fact]
    public void RoomPropsAndCluesAnswerClicks()
    {
        Start(1);
        // Level 2's room: the glass, the left door and the drawer each change their props on a
        // click.
        GameWorld.Do("click playButton", "wait 3", "click glassButton", "click doorLeftButton", "click drawerButton");
        Assert.Equal("cabinet_glass_open", Room("cabinetGlass").GetComponent<Image>().sprite.name);
        Assert.True(Room("teapot").activeSelf && Room("openDrawer").activeSelf);
        GameWorld.Do("click openDrawer", "click doorLeftButton", "click mat", "wait 1");
        Assert.False(Room("teapot").activeSelf || Room("openDrawer").activeSelf || Room("mat").activeSelf);
        // The clue's zoomed copy in the animation layer, closed by the layer's close button.
        Assert.Equal("mat_lifted", AnimLayer.Instance.CurrentElement.image.sprite.name);
        GameWorld.Do("click closeButton", "wait 1");
        Assert.True(Room("mat").activeSelf);
        Assert.Null(AnimLayer.Instance.CurrentElement);

        // Each Start restarts the game, so levels 3 and 4 are checked on fresh rooms.
        Start(2);
        GameWorld.Do("click playButton", "wait 3", "click deskButton", "click tvButton", "click clock", "wait 1");
        Assert.True(Room("note").activeSelf && Room("tvOn").activeSelf && !Room("tvButton").activeSelf);
        Assert.Equal("desk_open", Room("desk").GetComponent<Image>().sprite.name);
        Assert.NotNull(AnimLayer.Instance.CurrentElement.GetComponent<RawImage>());

        Start(3);
        GameWorld.Do("click playButton", "wait 3", "click mirrorButton", "click handMirrorButton", "click windowButton", "wait 3");
        // The mirror turns to 70 degrees, compared to one decimal place.
        Assert.Equal(70f, Room("mirror").transform.eulerAngles.z, 1);
        Assert.False(Room("handMirrorGlass").activeSelf);
        Assert.Equal("window_open", Room("window").GetComponent<Image>().sprite.name);
        Assert.DoesNotContain(EngineHost.Log, x => x.StartsWith("[Exception]"));
    }

    [Fact]
    public void MiniStoryItemGoesToTheBagAndIsUsedWhereItIsNeeded()
    {
        Start(4);
        GameWorld.Do("click playButton", "wait 3", "click matchbox", "wait 4");
        // Clicking the matchbox in level 5 fills the bag slot and shows the match.
        Assert.Equal("bag_full", Room("bagSlot").GetComponent<Image>().sprite.name);
        Assert.True(Room("match").activeSelf);

        GameWorld.Do("click candle", "wait 1");
        // Using the match on the candle takes away its own Canvas, which is how the assert tells
        // that it has left the bag.
        Assert.Null(Room("match").GetComponent<Canvas>()); // moved to the wick, out of the bag's layer
    }

    [Fact]
    public void LevelListOpensLevelsUpToOnePastTheHighestPassed()
    {
        Start(2);
        EnterLevel();
        GameWorld.Do("click pauseButton", "wait 1", "click levelListButton", "wait 2");
        // With 2 passed, levels 1 to 3 can be opened and levels 4 to 24 cannot.
        Assert.Equal(Enumerable.Range(1, 24).Select(x => x <= 3), Open());

        // Jumping to a locked level is refused.
        Assert.False(GameData.TryGotoLevel(10));

        GameWorld.Do("click 1", "wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("current_level"));
        Assert.Equal("DOG", GameData.LevelProgressInfo.Answer);
        // a level passed before pays no reward again
        int coins = CurrencyManager.CoinCount;
        GameWorld.Do("click pauseButton", "wait 1", "click levelListButton", "wait 2", "click 2", "wait 3", "click lock", "wait 1");
        Tap("KEY");
        GameWorld.Do("wait 4");
        // Level 2 was passed before, so passing it again pays no coins, though the clear dialog
        // still opens.
        Assert.Equal(coins, CurrencyManager.CoinCount);
        Assert.NotNull(GameWorld.Find<LevelClearDialog>());

        UserStrategy.SetIsUnlockAllLevelsEnable(true);
        GameWorld.Do("click levelListButton", "wait 2");
        // With unlock-all enabled, every level button can be pressed, and level 20 can be entered.
        Assert.All(Open(), Assert.True);
        GameWorld.Do("click 20", "wait 3");
        Assert.Equal(20, PlayerPrefs.GetInt("current_level"));
    }

    [Fact]
    public void PauseKeepsMusicAndSoundAndBackClosesItBeforeLeaving()
    {
        Start(1);
        EnterLevel();
        bool music = GameOptions.Instance.IsBgMusicOn, sound = GameOptions.Instance.IsBtnSoundOn;

        GameWorld.Do("click pauseButton", "wait 1", "click musicButton", "click audioButton", "click continueButton", "wait 1");
        // Both switches are saved as the opposite of their values at the start.
        Assert.Equal(!music, CPlayerPrefs.GetBool("options_bg_muisc_on", true));
        Assert.Equal(!sound, CPlayerPrefs.GetBool("options_button_sound_on", true));
        // The second toggle restores both settings, and the back key closes the pause dialog
        // without leaving the level.
        GameWorld.Do("click pauseButton", "wait 1", "click musicButton", "click audioButton", "back", "wait 1");
        Assert.Equal(music, GameOptions.Instance.IsBgMusicOn);
        Assert.Null(GameWorld.Find<PauseDialog>());
        Assert.Equal("Main", EngineHost.CurrentScene);

        GameWorld.Do("click pauseButton", "wait 1", "click homeButton", "wait 2");
        Assert.Equal("Home", EngineHost.CurrentScene);
    }
}
