using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on a fresh save folder, and drives it with the example's typed commands.
/// </summary>
public static class GameWorld
{
    /// <summary>
    /// Each start gets its own temp folder named by a new GUID, so no save from an earlier test is
    /// read. A null launchUrl is a launch without a deep link.
    /// </summary>
    public static void Start(string launchUrl = null)
    {
        EngineHost.Reset(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        EngineHost.LaunchUrl = launchUrl;
        // A fresh install: the game's statics as a new process has them.
        Reg.EventDispatcher = new AppEventDispatcher("AppEventDispatcher");
        Reg.IsFirstEnterHomePage = true;
        Reg.IsShowInterstitialAd = false;
        Reg.isWelcomRewardClaimed = false;
        GameData.LevelProgressInfo = null;
        // These private fields are looked up by name. If one is renamed, Static returns null and
        // SetValue throws NullReferenceException.
        Static(typeof(GameData), "isFirstCheck").SetValue(null, true);
        Static(typeof(GameOptions), "instance").SetValue(null, null);
        Static(typeof(UserBehaviour), "instance").SetValue(null, null);
        ((IDictionary)Static(typeof(GuideManager), "allGuideRecords").GetValue(null)).Clear();
        // The wallet is reset only when a platform API is set.
        if (Reg.PlatformAPI != null)
        {
            // The wallet as CurrencyManager's static constructor reads it once a process.
            typeof(CurrencyManager).GetProperty("CoinCount").SetValue(null, ConfigController.GetInitCoinCount());
            typeof(CurrencyManager).GetProperty("HintCount").SetValue(null, 0);
            typeof(CurrencyManager).GetProperty("BombCount").SetValue(null, 5);
        }
        EngineHost.LoadFirstScene("Splash");
        EngineHost.Run(4);
    }

    private static FieldInfo Static(Type type, string name)
    {
        // Null when no private static field has this name.
        return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            // Commands run one after another, each to completion before the next.
            Program.Execute(command);
        }
    }

    /// <summary>
    /// The last active match in AllGameObjects' order, or null when none is active.
    /// </summary>
    public static T Find<T>() where T : MonoBehaviour
    {
        return EngineHost.AllGameObjects().Where(x => x.activeInHierarchy)
            .SelectMany(x => x.GetComponents<MonoBehaviour>().OfType<T>()).LastOrDefault();
    }

    /// <summary>
    /// A substring match over every line logged since the last Reset.
    /// </summary>
    public static bool Logged(string text)
    {
        return EngineHost.Log.Any(x => x.Contains(text));
    }

    /// <summary>
    /// The log lines written since the mark.
    /// </summary>
    public static string Since(int mark)
    {
        // Pass the Log.Count taken before the action to see only what that action logged.
        return string.Join("\n", EngineHost.Log.Skip(mark));
    }
}
