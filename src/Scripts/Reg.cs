using UnityEngine;

/// <summary>
/// Registry: the platform API, the event dispatcher and shared run-time state
/// </summary>
public static class Reg
{
    public static IPlatformAPI PlatformAPI;

    public static AppEventDispatcher EventDispatcher = new AppEventDispatcher("AppEventDispatcher");

    public static Vector2 ScreenSize;

    public static string ImgSavedPath;

    public static bool IsFirstEnterHomePage = true;

    public static bool IsShowInterstitialAd;

    public static bool isWelcomRewardClaimed;
}
