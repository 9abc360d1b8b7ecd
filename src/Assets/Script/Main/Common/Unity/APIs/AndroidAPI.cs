/*
 * Implements IPlatformAPI on Android by forwarding calls through JNI to static methods of Java
 * classes obtained in Initialize. Each method that uses a Java class checks its handle first.
 * Before Initialize, or after a failed lookup, those methods do nothing and getters return
 * fallbacks such as false, null, empty text, 0 or a Unity-side value; IsNotificationOn instead
 * reports true. Most features go through the activity class, while analytics, Firebase events,
 * ad-bridge logging, notifications, remote config and store utilities each use their own class.
 * The utility and remote-config handles are static and so are shared by every instance.
 */
using System;
using UnityEngine;

public class AndroidAPI : IPlatformAPI
{
    /// <summary>
    /// Handles to the Java classes; each stays null if its lookup was never reached or threw.
    /// </summary>
    AndroidJavaClass activityClass;
    AndroidJavaClass analyticsHelperClass;
    AndroidJavaClass firebaseAnalyticsHelperClass;
    AndroidJavaClass adBridgeClass;
    AndroidJavaClass userNotificationManagerClass;
    AndroidJavaClass fbAppEventUtil;
    static AndroidJavaClass androidUtility;
    static AndroidJavaClass remoteConfigHelper;
    public void Initialize()
    {
        // All lookups share one try block, so if one lookup throws, the handles after it stay null
        // while the earlier ones remain usable; the order decides which features keep working.
        try
        {
            activityClass = new AndroidJavaClass("com.escape.room.door.word.prison.puzzle.adventure.UnityPlayerActivity");
            androidUtility = new AndroidJavaClass("com.escape.room.door.word.prison.puzzle.adventure.util.Utility");
            analyticsHelperClass = new AndroidJavaClass("com.escape.room.door.word.prison.puzzle.adventure.analytics.AnalyticsHelper");
            firebaseAnalyticsHelperClass = new AndroidJavaClass("com.escape.room.door.word.prison.puzzle.adventure.analytics.FirebaseAnalyticsHelper");
            adBridgeClass = new AndroidJavaClass("com.escape.room.door.word.prison.puzzle.adventure.adbridge.UnityAdBridge");
            userNotificationManagerClass = new AndroidJavaClass("com.escape.room.door.word.prison.puzzle.adventure.notification.UserNotificationManager");
            remoteConfigHelper = new AndroidJavaClass("com.escape.room.door.word.prison.puzzle.adventure.config.RemoteConfigHelper");
        }
        catch (Exception)
        {
            // The failure is only logged; callers are not told, and the per-method null checks
            // take over from here.
            Debug.Log("API initialize failed!");
        }
    }

    public void ReportEvent(string category, string action, string label)
    {
        if (analyticsHelperClass != null)
        {
            // Sends category, action and label to the analytics helper; ReportRealTimeEvent
            // differs only in the Java method it calls.
            analyticsHelperClass.CallStatic("sendEvents",category,action,label);
        }
    }

    public void ReportRealTimeEvent(string category, string action, string label)
    {
        if (analyticsHelperClass != null)
        {
            analyticsHelperClass.CallStatic("sendRealTimeEvents", category, action, label);
        }
    }

    public bool IsAdFreeUser()
    {
        // && short-circuits, so without the activity class the user counts as not ad-free and Java
        // is not called.
        return activityClass != null && activityClass.CallStatic<bool>("getRemoveAdsUnlocked");
    }

    public bool IsNoAdsPriceSku(string sku)
    {
        return activityClass != null && activityClass.CallStatic<bool>("isNoAdsPriceSku", sku);
    }

    public string GetSkuPrice(string sku)
    {
        // Returns null rather than a price when the activity class is missing.
        return activityClass == null ? null : activityClass.CallStatic<string>("getSkuPrice", sku);
    }

    //----------buy diamond sku
    public void BuyCoin(string sku)
    {
        if (activityClass != null)
        {
            // Hands the purchase of the given sku to the Java side; nothing here reports whether
            // it completes.
            activityClass.CallStatic("buyCoins", sku);
        }
    }

    public void ContactUs()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("sendFeedback");
        }
    }

    public void ShareApp()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("shareApp");
        }
    }

    public void AskFriend(string levelId)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("askFriend", levelId);
        }
    }
    public void RateUs()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("rateUs");
        }
    }

    public void ShowFaq(int type)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("showFAQ", type);
        }
    }

    public string GetAppName()
    {
        // Falls back to a fixed title when the activity class is missing.
        return activityClass == null ? "Escape Room" : activityClass.CallStatic<string>("getAppName");
    }

    public string GetVersionName()
    {
        // Without the activity class, Unity's Application.version stands in for the Java-side
        // version name.
        return activityClass == null ? Application.version : activityClass.CallStatic<string>("getVersionName");
    }

    public bool TryVerifyGiftCode(string giftCode)
    {
        if (activityClass == null)
        {
            return false;
        }

        // A null or empty code is rejected before reaching Java.
        if (string.IsNullOrEmpty(giftCode))
        {
            return false;
        }
        activityClass.CallStatic("verifyGiftCode", giftCode);
        // true only means the code was handed to Java; the verification result is not returned
        // here.
        return true;
    }

    public string GetConfigString(bool force)
    {
        if (activityClass == null)
            return null;
        // Passes eleven strings in fixed positions: empty, current level, coin count, seven
        // empties, then force as "True" or "False". The Java method must take the same number and
        // order of arguments.
        return activityClass.CallStatic<string>("getConfigString", string.Empty, GameData.CurrentLevel.ToString(), CurrencyManager.CoinCount.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, force.ToString());

    }

    public string GetLaunchURLString()
    {
        return activityClass == null ? null : activityClass.CallStatic<string>("getLaunchURLString");
    }

    public void ShowToast(string msg)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("showToast", msg);
        }
    }

    public void PrintLog(string msg)
    {
        if (adBridgeClass != null)
        {
            // Log text goes through the ad-bridge class, so it is dropped if that lookup failed,
            // even when the activity class exists.
            adBridgeClass.CallStatic("logMsg", msg);
        }
    }

    public void PerformHapticFeedback()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("performHapticFeedback");
        }
    }

    public void ReportEventByFireBase(string eventName, string paramsJson)
    {
        if (firebaseAnalyticsHelperClass != null)
        {
            firebaseAnalyticsHelperClass.CallStatic("sendEvent", eventName, paramsJson);
        }
    }

    public string GetImageSavePath()
    {
        if (activityClass == null)
        {
            // Fallback folder under Unity's persistent data path; the folder is not created here.
            return Application.persistentDataPath + "/StreamingAssets/ScreenShotImage";
        }
        else
        {
            return activityClass.CallStatic<string>("getImageSavePath");
        }

    }

    public void ShareImg(string path)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("shareImg", path);
        }
    }

    public string GetUserKeyword()
    {
        // Returns an empty string, not null, when the activity class is missing.
        return activityClass == null ? string.Empty : activityClass.CallStatic<string>("getUserKeyword");
    }

    public bool IsNotificationOn()
    {
        // || makes the default true: with no notification class, notifications are reported as on.
        return userNotificationManagerClass == null || userNotificationManagerClass.CallStatic<bool>("isNotificationOn");
    }

    public void SetIsNotificationOn(bool isOn)
    {
        if (userNotificationManagerClass != null)
        {
            // The Java side takes the flag as an int, 1 for on and 0 for off.
            userNotificationManagerClass.CallStatic("setIsNotificationOn", isOn != false ? 1 : 0);
        }
    }

    public bool ShouldOpenWordPage()
    {
        return userNotificationManagerClass != null && userNotificationManagerClass.CallStatic<bool>("shouldOpenWordPage");
    }


    /// <summary>
    /// Each IsFrom check asks Java whether the launch came from a given notification kind; all
    /// report false without the activity class.
    /// </summary>
    public bool IsFromHintVideoNotify()
    {
        return activityClass != null && activityClass.CallStatic<bool>("isHintVideoNotify");
    }

    public bool IsFromThreestarNotify()
    {
        // Backed by the Java isGamePlayNotify query; GetRecommendLevel reads its level from the
        // same notification kind through getLevelFromGamePlayNotify.
        return activityClass != null && activityClass.CallStatic<bool>("isGamePlayNotify");
    }

    public bool IsFromLoginRewardNotify()
    {
        return activityClass != null && activityClass.CallStatic<bool>("isLoginRewardNotify");
    }

    public bool IsFromChallengeNotify()
    {
        return activityClass != null && activityClass.CallStatic<bool>("isChallengeNotify");
    }

    public bool IsFromPlayAgainNotify()
    {
        return activityClass != null && activityClass.CallStatic<bool>("isPlayAgainNotify");
    }

    public bool IsFromUnlockNextChapterNotify()
    {
        return activityClass != null && activityClass.CallStatic<bool>("isUnlockNextChapterNotify");
    }

    public int GetRecommendLevel()
    {
        // Returns 0 when the activity class is missing.
        return activityClass == null ? 0 : activityClass.CallStatic<int>("getLevelFromGamePlayNotify");
    }

    public void RecordMaxLevelCount(int count)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("recordMaxLevelCount", count);
        }
    }

    public void RecordPassedLevelInfos(string info)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("recordPassedLevelInfos", info);
        }
    }

    public void RecordNone3StarPassedLevel(int level)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("recordNone3StarPassedLevel", level);
        }
    }

    public void RecordMaxPassedLevel(int level)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("recordMaxPassedLevel", level);
        }
    }

    public void ResetCurLevelRetryTimes()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("resetCurLevelRetryTimes");
        }
    }

    public void RecordCurLevelFailureTimes()
    {
        if (activityClass != null)
        {
            // Sends the current level from GameData rather than taking it as a parameter.
            activityClass.CallStatic("recordCurLevelFailureTimes", GameData.CurrentLevel);
        }
    }

    public bool IsUserBehaviorLogEnable()
    {
        if (activityClass != null)
        {
            return activityClass.CallStatic<bool>("isUserBehaviorLogEnable");
        }
        return false;
    }

    public bool IsFucEnableByRemoteKey(string key)
    {
        // Remote config is consulted only when running on Android with the helper found; in the
        // editor or on other platforms the feature reads as disabled.
        if (Application.platform == RuntimePlatform.Android && (remoteConfigHelper != null))
        {
            return remoteConfigHelper.CallStatic<bool>("isKeyEnable", key);
        }
        return false;
    }

    public int GetValueByRemoteKey(string key, int defaultValue)
    {
        if (Application.platform == RuntimePlatform.Android && (remoteConfigHelper != null))
        {
            // When the Java call is made, its result is returned as is; defaultValue applies only
            // when the call is skipped.
            return remoteConfigHelper.CallStatic<int>("getValueByKey", key);
        }
        return defaultValue;
    }

    public void SyncTime()
    {
        if (activityClass == null)
            return;
    }


    public void HidePlatformSplash()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("hideAndroidSplash");
        }
    }

    public void ReportFirstOperationFromNtf()
    {
        if (userNotificationManagerClass != null)
        {
            userNotificationManagerClass.CallStatic("recordFirstOperationFromNtf");
        }
    }

    public void LogFBEvent(string name)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("logEvent", name);
        }
    }

    public void RecordCurrentStatus(int wrong, int illegal, int hint, int balance, int level, string answer, string letters)
    {
        if (userNotificationManagerClass != null)
        {
            // Forwards the seven values in this exact order to the notification manager's
            // recordCurrentStatus.
            userNotificationManagerClass.CallStatic("recordCurrentStatus", wrong, illegal, hint, balance, level, answer, letters);
        }
    }

    public void RequestNotification()
    {
    }

    public void RequestNotificationOnLevelStart(int displayLevel)
    {
    }

    public bool IsShowWelcomReward()
    {
        if (activityClass != null)
        {
            return activityClass != null && activityClass.CallStatic<bool>("isShowWelcomReward");
        }
        return false;
    }

    public string GetTestUserGroup(string testId)
    {
        // Returns null when the analytics class is missing, which callers cannot tell apart from a
        // null returned by Java.
        return analyticsHelperClass == null ? null : analyticsHelperClass.CallStatic<string>("getTestUserGroup", testId);
    }

    public bool IsAppInstalled(string pkg_appStoreId)
    {
        if (androidUtility != null)
        {
            // Uses the static utility handle, which an Initialize call on any instance may have
            // set.
            return androidUtility.CallStatic<bool>("isAppInstalled", pkg_appStoreId);
        }
        return false;
    }

    public bool OpenInMarket(string url)
    {
        if (androidUtility != null)
        {
            // Returns Java's answer on whether the store link was opened; false also when the
            // utility class is missing.
            return androidUtility.CallStatic<bool>("openInMarketWithUrl", url);
        }
        return false;
    }

    public void TrackTrVideoAdClickLog(string appId, string pkg, string analyticsCate, string adId)
    {
        if (androidUtility != null)
        {
            androidUtility.CallStatic("trackTrVideoAdClickLog", appId, pkg, analyticsCate, adId);
        }
    }
}
