/*
 * Keeps IAP state in CPlayerPrefs. The purchase flag and rewarded-video count are cached in static
 * properties and refreshed by their getters. It also holds the end timestamp of the IAP guide
 * offer window, measured against SyncTime's server clock by both IsInIAPGuideShowTime and
 * GetIAPGuideTimeLeft. Guide showings are tallied for levels 50 to 99.
 */
using UnityEngine;

public class IapStrategy
{
    public const string KEY_IS_PURCHASED = "is_purchased";
    public const string KEY_VIDEO_AD_WATCH_COUNT = "video_ad_watch_cnt";
    public const string KEY_IAP_GUIDE_END_TIME = "iap_guide_end_time";
    public const string KEY_LAST_IAP_GUIDE_END_TIME = "last_iap_guide_end_time";
    private const string KEY_IAP_GUIDE_SHOW_TIMES = "iapgscnt";
    /// <summary>
    /// 172800 seconds is 48 hours, matching the 48-hour default in RecordIAPGuideEndTime.
    /// </summary>
    public const int IAP_GUIDE_VALID_TIME = 172800; // 总秒数
    public const string ZERO_TIME = "00:00:00";


    public static bool IsPurchased { get; private set; }
    public static int VideoAdWatchCount { get; private set; }

    /// <summary>
    /// Loads the cached values on first use of the class; stored changes made elsewhere show up
    /// only after GetIsPurchased or GetVideoAdWactchCnt.
    /// </summary>
    static IapStrategy()
    {
        IsPurchased = CPlayerPrefs.GetBool(KEY_IS_PURCHASED, false);
        VideoAdWatchCount = CPlayerPrefs.GetInt(KEY_VIDEO_AD_WATCH_COUNT, 0);
    }

    public static bool GetIsPurchased()
    {
        IsPurchased = CPlayerPrefs.GetBool(KEY_IS_PURCHASED, false);
        return IsPurchased;
    }

    public static void SetPurchased()
    {
        // Rereads storage first, so a purchase that is already stored is not written and saved
        // again.
        if(GetIsPurchased())
        {
            return;
        }
        CPlayerPrefs.SetBool(KEY_IS_PURCHASED, true);
        CPlayerPrefs.Save();
        IsPurchased = true;
    }

    public static void RecordIAPGuideEndTime(int limitTime = 0)
    {
        // limitTime is in hours, and 0 or negative uses the 48-hour default. Example: limitTime 24
        // ends the window at now + 86400 s, and the DateTime copy at now + 24 h.
        CPlayerPrefs.SetInt(KEY_IAP_GUIDE_END_TIME, MonoSingleton<SyncTime>.Instance.GetServerTimestamp() + (limitTime > 0 ? limitTime * 60 * 60 : IAP_GUIDE_VALID_TIME));
        CPlayerPrefs.SetDateTime(KEY_LAST_IAP_GUIDE_END_TIME, MonoSingleton<SyncTime>.Instance.ServerTime.AddHours((limitTime > 0 ? limitTime : 48)));
        CPlayerPrefs.Save();
    }

    public static void ResetIAPGuideEndTime()
    {
        // An end time of 0 lies before any positive server timestamp, which closes the window.
        CPlayerPrefs.SetInt(KEY_IAP_GUIDE_END_TIME, 0);
        CPlayerPrefs.SetDateTime(KEY_LAST_IAP_GUIDE_END_TIME, MonoSingleton<SyncTime>.Instance.ServerTime);
        CPlayerPrefs.Save();
    }

    public static int GetIAPGuideEndTime()
    {
        return CPlayerPrefs.GetInt(KEY_IAP_GUIDE_END_TIME, 0);
    }

    public static string GetIAPGuideTimeLeft()
    {
        int endTime = GetIAPGuideEndTime();
        int curTime = MonoSingleton<SyncTime>.Instance.GetServerTimestamp();
        if (curTime > endTime)
        {
            return ZERO_TIME;
        }

        int diffTime = endTime - curTime;
        // Example: 3665 s left gives hour 1, min (3665-3600)/60 = 1, sec 5, so 01:01:05; more than
        // 99 hours prints extra digits.
        int hour = Mathf.FloorToInt(diffTime / 3600f);
        int min = Mathf.FloorToInt((diffTime - hour * 60 * 60) / 60f);
        int sec = Mathf.FloorToInt(diffTime - hour * 60 * 60 - min * 60);
        return string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
    }

    public static bool IsInIAPGuideShowTime()
    {
        int endTime = GetIAPGuideEndTime();
        int curTime = MonoSingleton<SyncTime>.Instance.GetServerTimestamp();
        return endTime > curTime;
    }

    public static void RecordIAPGuideShowTimes()
    {
        int curLevel = GameData.CurrentLevel;
        // Only levels 50 through 99 count; other levels leave the tally unchanged.
        if (curLevel < 100 && curLevel >= 50)
        {
            int showTimes = CPlayerPrefs.GetInt(KEY_IAP_GUIDE_SHOW_TIMES, 0);
            showTimes++;
            CPlayerPrefs.SetInt(KEY_IAP_GUIDE_SHOW_TIMES, showTimes);
            CPlayerPrefs.Save();
        }
    }

    public static int GetIAPGuideShowTimes()
    {
        return CPlayerPrefs.GetInt(KEY_IAP_GUIDE_SHOW_TIMES, 0);
    }

    public static void AddVideoAdWactchCnt()
    {
        int curCnt = CPlayerPrefs.GetInt(KEY_VIDEO_AD_WATCH_COUNT, 0);
        curCnt++;
        CPlayerPrefs.SetInt(KEY_VIDEO_AD_WATCH_COUNT, curCnt);
        CPlayerPrefs.Save();
        VideoAdWatchCount = curCnt;
    }

    public static int GetVideoAdWactchCnt()
    {
        VideoAdWatchCount = CPlayerPrefs.GetInt(KEY_VIDEO_AD_WATCH_COUNT, 0);
        return VideoAdWatchCount;
    }
}
