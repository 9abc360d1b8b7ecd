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
        ((IDictionary)typeof(GuideManager).GetField("allGuideRecords", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        SceneTable.Define();
        EngineHost.LoadFirstScene(SceneTable.FirstScene);
        EngineHost.Run(4);
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Execute(command);
        }
    }

    public static T Find<T>() where T : MonoBehaviour
    {
        return EngineHost.AllGameObjects().Where(x => x.activeInHierarchy)
            .SelectMany(x => x.GetComponents<MonoBehaviour>().OfType<T>()).LastOrDefault();
    }

    public static bool Logged(string text)
    {
        return EngineHost.Log.Any(x => x.Contains(text));
    }

    /// <summary>
    /// The log lines written since the mark.
    /// </summary>
    public static string Since(int mark)
    {
        return string.Join("\n", EngineHost.Log.Skip(mark));
    }
}
