using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTest
{
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    // A blank object carrying T, placed inside a prefab as the prefab would hold it.
    static T Part<T>(Component prefab, string name) where T : Component
    {
        var part = Resources.Load<T>(prefab.name + "/" + name);
        part.transform.SetParent(prefab.transform, false);
        return part;
    }

    // A fresh install, or a player who has passed `passed` levels (the prefs GameData.Init reads at start), and the missing
    // prefabs' parts: each level holds its lock (InputDevice with its trigger, its panel Prefabs/InputDevicePanel); the letter
    // box, level list item and shop pack item their sprites; the clue dialog its items.
    static void Start(int passed = 0)
    {
        GameWorld.Start();
        CPlayerPrefs.SetInt("max_passed_level", passed);
        CPlayerPrefs.SetInt("current_level", passed + 1);
        GameData.Init();

        var panel = Resources.Load<InputDevicePanel>("Prefabs/InputDevicePanel");
        Set(panel.GetComponentInChildren<OperatingZone>().letterBoxPrefab, "stateBgSprites", new[] { new ButtonStateSprites(), new ButtonStateSprites() });
        Set(Resources.Load<DialogBase>("Dialogs/LevelListDialog").GetComponentInChildren<LevelListItem>(), "stateSprites", new Sprite[2]);
        var pack = Resources.Load<DialogBase>("Dialogs/ShopDialog").GetComponentInChildren<ShopPackItem>();
        Set(pack, "imageSprites", new Sprite[6]);
        Set(pack, "labelSprites", new Sprite[3]);
        var clues = Resources.Load<DialogBase>("Dialogs/HintDialog");
        Set(clues, "items", Enumerable.Range(0, 3).Select(i => Part<HintItem>(clues, "HintItem" + i)).ToArray());
        foreach (var id in Resources.Load<GameVO>("Levels/Chapters").Chapters.SelectMany(x => x.Levels))
        {
            var view = Resources.Load<LevelView>("Scenes/Level_" + id);
            var device = Part<InputDevice>(view, "InputDevice");
            device.gameObject.AddComponent<InputDeviceTrigger>();
            Set(device, "contentPrefab", panel.gameObject);
            Set(view, "inputDevices", new[] { device });
        }
    }

    static void EnterLevel()
    {
        GameWorld.Do("click playButton", "wait 3", "click InputDevice", "wait 1");
    }

    static T[] All<T>()
    {
        return EngineHost.AllGameObjects().Where(x => x.activeInHierarchy).SelectMany(x => x.GetComponents<T>()).ToArray();
    }

    // Taps the letter boxes of a word, as each box's button (wired to LetterBox.OnClicked) does.
    static void Tap(string word)
    {
        foreach (var letter in word)
        {
            All<LetterBox>().First(x => x.LetterInfo?.Letter == letter).OnClicked();
        }
        GameWorld.Do("wait 0.5");
    }

    static string Typed()
    {
        return string.Concat(All<PreviewLetterCell>().Select(x => x.LetterInfo?.Letter));
    }

    static bool[] Open()
    {
        return All<LevelListItem>().Where(x => x.LevelOrder > 0).Select(x => x.MyButton.interactable).ToArray();
    }

    [Fact]
    public void EnterLevelDealsTheAnswerAndSupplyLetters()
    {
        Start();
        EnterLevel();

        var info = CacheUtil.Load<LevelProgressInfo>("levelp.dat");
        Assert.Equal("DOG", info.Answer);
        Assert.Equal(9, info.Letters.Length);
        Assert.All(info.Answer, x => Assert.Contains(x, info.Letters));
        Assert.Equal(info.Letters.OrderBy(x => x), All<LetterBox>().Where(x => x.LetterInfo != null).Select(x => x.LetterInfo.Letter).OrderBy(x => x));
        Assert.True(GameWorld.Logged("sendRealTimeEvents(level_enter, L0001_1001"));
        Assert.DoesNotContain(EngineHost.Log, x => x.StartsWith("[Exception]"));

        Tap("DO");
        GameWorld.Do("click backspaceButton(Clone)", "wait 0.5");
        Assert.Equal("D", Typed());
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
        Assert.Equal(2, PlayerPrefs.GetInt("max_passed_level"));
        Assert.Equal(3, CacheUtil.Load<LevelProgressInfo>("levelp.dat").LevelOrder);
        // The reward (the answer's length) is paid by Initialize on a first pass and again by DoOpenAction, as the game does.
        Assert.Equal(coins + 2 * 3, PlayerPrefs.GetInt("user_coin_count"));
        Assert.NotNull(GameWorld.Find<LevelClearDialog>());
        Assert.Contains("sendRealTimeEvents(level_finish, L0002_1002, 0@0)", GameWorld.Since(mark));
        Assert.DoesNotContain("[Exception]", GameWorld.Since(mark));

        GameWorld.Do("click nextLevelButton", "wait 3");
        Assert.Equal("CLOCK", GameData.LevelProgressInfo.Answer);
    }

    [Fact]
    public void NextOnTheLastLevelGoesToTheLevelList()
    {
        Start(5);
        EnterLevel();
        // In the scene AnimLayer's close button stands beside the layer, out of reach of AnimLayer.Clear.
        var close = new GameObject("closeButton");
        close.AddComponent<Image>();
        Set(AnimLayer.Instance, "closeButton", close.AddComponent<Button>());

        Tap("PIANO");
        GameWorld.Do("wait 4", "click nextLevelButton", "wait 2");
        Assert.Equal("Main", EngineHost.CurrentScene);
        Assert.NotNull(GameWorld.Find<LevelListDialog>());
        Assert.DoesNotContain("[Exception]", string.Join("\n", EngineHost.Log));
    }

    [Fact]
    public void WrongWordShakesToastsClearsAndCountsAnIllegalTry()
    {
        Start();
        EnterLevel();

        Tap("GOD");
        Assert.Equal("Wrong Answer!", Program.Newest("toastText").GetComponent<Text>().text);
        Assert.Equal(1, UserBehaviour.Instance.GetIllegalCount(1));
        GameWorld.Do("wait 1");
        Assert.Equal("", Typed());
        Tap("DO");
        Assert.Equal("DO", Typed());
    }

    [Fact]
    public void HintsAndCluesAreFreeFirstThenCostCoinsElseOpenTheShop()
    {
        Start(1);
        EnterLevel();
        CurrencyManager.AddHints(1);
        CurrencyManager.SubCoins(CurrencyManager.CoinCount - ConfigController.GetBrainHintCoinCount(0) - ConfigController.GetHintCoinCount() - 10);

        GameWorld.Do("click hintButton(Clone)", "wait 1");
        Assert.Equal("K", GameData.LevelProgressInfo.HintLetter);
        Assert.Equal(0, CurrencyManager.GetFreeHintCount());

        GameWorld.Do("click BrainHintButton", "wait 3");
        Assert.Equal(1, CacheUtil.Load<LevelProgressInfo>("levelp.dat").useBrainCount);
        Assert.Equal("It opens a lock.", Program.Newest("clueText").GetComponent<Text>().text);
        GameWorld.Do("back", "wait 1");

        GameWorld.Do("click hintButton(Clone)", "wait 1");
        Assert.Equal("KE", GameData.LevelProgressInfo.HintLetter);
        Assert.Equal(10, CurrencyManager.CoinCount);

        GameWorld.Do("click hintButton(Clone)", "wait 1");
        Assert.Equal("KE", GameData.LevelProgressInfo.HintLetter);
        Assert.NotNull(GameWorld.Find<ShopDialog>());
    }

    [Fact]
    public void BombGreysUselessLettersFreeFirstThenCoinsElseTheShop()
    {
        Start();
        EnterLevel();

        GameWorld.Do("click bottomButton(Clone)", "wait 1");
        var saved = CacheUtil.Load<LevelProgressInfo>("levelp.dat");
        Assert.Equal(5, saved.Letters.Length);
        Assert.All("DOG", x => Assert.Contains(x, saved.Letters));
        Assert.Equal(4, All<LetterBox>().Count(x => x.LetterInfo?.state == ColorState.GRAY));
        Assert.Equal(4, CurrencyManager.GetFreeBombCount());
        CurrencyManager.AddBombs(3); // a bundle's bombs, on top of those left
        Assert.Equal(7, CurrencyManager.GetFreeBombCount());

        CPlayerPrefs.SetInt("user_free_bomb_count", 0);
        CurrencyManager.SubCoins(CurrencyManager.CoinCount - 70);
        GameWorld.Do("click bottomButton(Clone)", "wait 1");
        Assert.Equal(4, CacheUtil.Load<LevelProgressInfo>("levelp.dat").Letters.Length);
        Assert.Equal(10, CurrencyManager.CoinCount);

        GameWorld.Do("click bottomButton(Clone)", "wait 1");
        Assert.NotNull(GameWorld.Find<ShopDialog>());
    }

    [Fact]
    public void LevelListOpensLevelsUpToOnePastTheHighestPassed()
    {
        Start(2);
        EnterLevel();
        GameWorld.Do("click pauseButton", "wait 1", "click levelListButton", "wait 2");
        Assert.Equal(new[] { true, true, true, false, false, false }, Open());

        All<LevelListItem>().First(x => x.LevelOrder == 1).MyButton.onClick.Invoke();
        GameWorld.Do("wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("current_level"));
        Assert.Equal("DOG", GameData.LevelProgressInfo.Answer);

        UserStrategy.SetIsUnlockAllLevelsEnable(true);
        GameWorld.Do("click pauseButton", "wait 1", "click levelListButton", "wait 2");
        Assert.All(Open(), Assert.True);
    }

    [Fact]
    public void PauseKeepsMusicAndSoundAndBackClosesItBeforeLeaving()
    {
        Start();
        EnterLevel();
        bool music = GameOptions.Instance.IsBgMusicOn, sound = GameOptions.Instance.IsBtnSoundOn;

        GameWorld.Do("click pauseButton", "wait 1", "click musicButton", "click audioButton", "click continueButton", "wait 1");
        Assert.Equal(!music, CPlayerPrefs.GetBool("options_bg_muisc_on", true));
        Assert.Equal(!sound, CPlayerPrefs.GetBool("options_button_sound_on", true));
        GameWorld.Do("click pauseButton", "wait 1", "click musicButton", "click audioButton", "back", "wait 1");
        Assert.Equal(music, GameOptions.Instance.IsBgMusicOn);
        Assert.Null(GameWorld.Find<PauseDialog>());
        Assert.Equal("Main", EngineHost.CurrentScene);

        GameWorld.Do("click pauseButton", "wait 1", "click homeButton", "wait 2");
        Assert.Equal("Home", EngineHost.CurrentScene);
    }
}
