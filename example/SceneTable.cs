using System;
using UnityEngine;

/// <summary>
/// The classes of each scene's root objects, standing for the unwritten Splash, Home and Main scenes.
/// </summary>
public static class SceneTable
{
    public const string FirstScene = "Splash";

    public static void Define()
    {
        // In Unity the splash instantiates these from its dontDestroyObjects prefabs and keeps them across scenes.
        EngineHost.DefineScene("Splash", new Type[] { typeof(SplashController) }, new Type[]
        {
            typeof(SceneNavigator), typeof(ApplicationStart), typeof(AndroidAdBridge), typeof(PaymentController),
            typeof(GiftCodeManager), typeof(FreeCoinRewardUtil), typeof(SyncTime), typeof(AudioManager), typeof(Alphabet)
        });
        EngineHost.DefineScene("Home", new Type[] { typeof(HomeController) });
        // The first-level walkthrough (MiniStoryGuide) reads its level on Awake: in Unity it sits in the Level_1 prefab, not here.
        EngineHost.DefineScene("Main", new Type[]
        {
            typeof(MainControlller), typeof(AnimLayer), typeof(MaskLayer), typeof(PreludeGuide), typeof(RemoveAdGuide)
        });
    }
}
