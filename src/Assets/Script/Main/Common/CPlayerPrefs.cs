/*
 * Wraps Unity's PlayerPrefs with typed getters that return a caller-supplied default when the key
 * is absent. Bools and DateTimes are layered on the int and string stores: bools are kept as 1 and
 * 0, and dates as their ToString text. Readers and writers must therefore use the matching pair
 * here. On top of this sit small game records: a hint-use counter that drives an analytics event,
 * log flags that mark whether something was already recorded, and the last interstitial show time,
 * which throttles ads.
 */
using UnityEngine;
using System;

public static class CPlayerPrefs
{

    /// <summary>
    /// 是否含有指定key的变量存储.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <returns>true 是; false 否.</returns>
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    /// <summary>
    /// 删除指定key的变量存储.
    /// </summary>
    /// <param name="key">Key.</param>
    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// 删除全部的变量存储.
    /// </summary>
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    #region Int

    /// <summary>
    /// 获取指定key的int类型变量值.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="defaultValue">Default value.</param>
    /// <returns>存储的Value值，或defaultValue默认值.</returns>
    public static int GetInt(string key, int defaultValue = 0)
    {
        // Checking HasKey first lets the caller's default apply on absence; PlayerPrefs.GetInt
        // alone would return 0 for a missing key.
        return (HasKey(key)) ? PlayerPrefs.GetInt(key) : defaultValue;
    }

    /// <summary>
    /// 储存指定key的int类型变量值.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
    #endregion

    #region Float

    /// <summary>
    /// 获取指定key的float类型变量值.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="defaultValue">Default value.</param>
    /// <returns>存储的Value值，或defaultValue默认值.</returns>
    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return (HasKey(key)) ? PlayerPrefs.GetFloat(key) : defaultValue;
    }

    /// <summary>
    /// 储存指定key的float类型变量值.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }
    #endregion

    #region String

    /// <summary>
    /// 获取指定key的String类型变量值.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="defaultValue">Default value.</param>
    /// <returns>存储的Value值，或defaultValue默认值.</returns>
    public static string GetString(string key, string defaultValue = null)
    {
        // With the default left at null, a caller can tell a missing key (null) from a stored
        // empty string.
        return (HasKey(key)) ? PlayerPrefs.GetString(key) : defaultValue;
    }

    /// <summary>
    /// 储存指定key的String类型变量值.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    #endregion

    #region Bool

    /// <summary>
    /// 获取指定key的bool类型变量值.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="defaultValue">Default value.</param>
    /// <returns>存储的Value值，或defaultValue默认值.</returns>
    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Only a stored 1 reads as true; 0 or any other int written under the same key reads as
        // false.
        return (HasKey(key)) ? (1 == PlayerPrefs.GetInt(key)) : defaultValue;
    }


    /// <summary>
    /// 储存指定key的bool类型变量值.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static void SetBool(string key, bool value)
    {
        // Stores true as 1 and false as 0, the encoding GetBool expects.
        PlayerPrefs.SetInt(key, (value) ? 1 : 0);
    }
    #endregion

    /// <summary>
    /// Reads a date written by SetDateTime and parses it with DateTime.TryParse. If the key is
    /// missing or the text does not parse, it uses the given default. With no default, it uses the
    /// current server time from the SyncTime singleton, so the result is always set.
    /// </summary>
    public static DateTime GetDateTime(string key, DateTime? defaultValue = null)
    {
        DateTime result;
        if (HasKey(key))
        {
            string tempStr = PlayerPrefs.GetString(key);
            if (!DateTime.TryParse(tempStr,out result))
            {
                result = defaultValue == null?MonoSingleton<SyncTime>.Instance.ServerTime : defaultValue.Value;
            }
        }
        else
        {
            result = defaultValue == null ? MonoSingleton<SyncTime>.Instance.ServerTime : defaultValue.Value;
        }
        return result;
    }


    /// <summary>
    /// Passing null removes the key, so a later GetDateTime falls back to its default or to the
    /// server time.
    /// </summary>
    public static void SetDateTime(string key, DateTime? dateTime)
    {
        if (dateTime == null)
        {
            PlayerPrefs.DeleteKey(key);
        }
        else
        {
            // Written as ToString text in the current culture's date format, which is the form
            // GetDateTime reads back with TryParse.
            PlayerPrefs.SetString(key, dateTime.Value.ToString());
        }
    }

    // 立即写入磁盘（PlayerPreb默认除了程序退出，不会自动写入磁盘）
    // 谨慎使用!影响性能
    public static void Save()
    {
        PlayerPrefs.Save();
    }
    //记录使用次数
    public static void RecordUseHintOrBomb()
    {
        // A missing counter reads as 0, so the first call stores 1.
        int count = GetInt("use_hint_and_brain_count");
        SetInt("use_hint_and_brain_count", ++count);
    }
    //选择记录用户使用的FB事件
    public static void CheckRecordFbEvent() {
        int count = GetInt("use_hint_and_brain_count");
        // Equality rather than >= means the event is sent only while the counter stands at exactly
        // 9, e.g. right after the ninth RecordUseHintOrBomb; at 8 or 10 nothing is sent.
        if (count == 9) {
            FirebaseAnalyticsUtil.SendEvent("hint_click_9","");
        }
    }

    //记录日志，用于统计
    public static void SetRecordLog(string key) {
        SetBool(key,true);
        // Saved at once, so the flag does not wait for app exit to reach disk.
        Save();
    }

    //根据key判断是非记录过日志
    public static bool IsRecordLog(string key) {
        return GetBool(key,false);
    }

    /// <summary>
    /// 拼接日志key
    /// </summary>
    /// <returns></returns>
    public static string GetRecordLog(string key1,string key2) {
        // Joins the two parts with an underscore, e.g. ("level", "5") gives "level_5", a key
        // usable with SetRecordLog and IsRecordLog.
        return key1 + "_" + key2;
    }

    //记录记录Intertial展示的时间
    public static void RecordInterstialShowTime() {
        // Keeps the show time as an int Unix timestamp and writes it to disk immediately.
        SetInt("last_show_interstial_time",TimeUtil.GetCurentUnixTimeStamp());
        Save();
    }

    //距离上个Intertial广告显示已经超过配置的间隔了
    public static bool IsOverInterstialInterval() {
        int lastShowTime = CPlayerPrefs.GetInt("last_show_interstial_time");
        // If no show was ever recorded, the stored time reads 0, so the difference is the whole
        // current timestamp and the check passes. Example: last 1000, now 1100, interval 60 gives
        // 100 > 60, which is true; an elapsed time exactly equal to the interval gives false.
        return TimeUtil.GetCurentUnixTimeStamp() - lastShowTime > ConfigController.GetInterstialInterval();
    }
}
