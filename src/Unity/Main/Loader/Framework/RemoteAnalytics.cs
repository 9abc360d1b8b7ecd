/*
 * Sends one-time milestone events to the Facebook logger through Reg.PlatformAPI and to Firebase
 * analytics. They fire when the player reaches remotely configured counts of finished levels,
 * watched videos or login days, or rates the game. Each threshold comes from a remote key with a
 * built-in default. Each milestone is guarded by a persisted flag named from an event prefix plus
 * the threshold, so it fires once per threshold value. The Facebook events also need a remote
 * on-switch; the Firebase events do not.
 */
using static Reg;
using SimpleJSON;
using System;
using UnityEngine;

public static class RemoteAnalytics
{
    /// <summary>
    /// With the default threshold of 35, the first call with level 35 or higher sends both events
    /// and sets the flags fb_lf_35 and adw_lf_35.
    /// </summary>
    public static void OnLevelFinish(int level)
    {
        int value = GetFBLevelFinishValue();

        string rkey = GetRecordLog("fb_lf", value.ToString());
        if (IsRecordLog(rkey) == false)
        {
            bool isEnable = IsLevelFinishLogEnable();

            // When the switch is off, no flag is set, so the event can still fire on a later call
            // after the switch is turned on.
            if (isEnable && level >= value)
            {
                //日志记录
                {
                    Reg.PlatformAPI.LogFBEvent("fb_mobile_level_achieved");
                    SetRecordLog(rkey);
                }
            }
        }

        int adWordsValue = GetAdWordsLevelFinishValue();

        string rkeyAdw = GetRecordLog("adw_lf", adWordsValue.ToString());
        if (IsRecordLog(rkeyAdw) == false)
        {
            if (level >= adWordsValue)
            {
                // The event name carries the threshold, for example level_finish_35.
                FirebaseAnalyticsUtil.SendEvent("level_finish_" + adWordsValue, GetFirebaseInfo());
                SetRecordLog(rkeyAdw);
            }
        }
    }

    public static void LogLFVideoAdShow()
    {
        // Once the stored count passes 5000, the method returns before logging or saving, so the
        // count stays at 5001.
        int cnt = CPlayerPrefs.GetInt("lf_video_cnt", 0);
        if (cnt > 5000)
        {
            return;
        }
        // The count includes this video, so with the default threshold of 1 the first video
        // already meets it.
        cnt++;

        int value = GetFBVideoAdValue();

        string rkey = GetRecordLog("fb_vas", value.ToString());
        if (IsRecordLog(rkey) == false)
        {
            bool isEnable = IsVideoAdLogEnable();

            if (isEnable && cnt >= value)
            {
                //日志记录
                {
                    Reg.PlatformAPI.LogFBEvent("fb_mobile_add_to_wishlist");
                    SetRecordLog(rkey);
                }
            }
        }

        int adWordsValue = GetAdWordsVideoAdValue();

        string rkeyAdw = GetRecordLog("adw_vas", adWordsValue.ToString());
        if (IsRecordLog(rkeyAdw) == false)
        {
            if (cnt >= adWordsValue)
            {
                FirebaseAnalyticsUtil.SendEvent("finish_video_" + adWordsValue, GetFirebaseInfo());
                SetRecordLog(rkeyAdw);
            }
        }

        CPlayerPrefs.SetInt("lf_video_cnt", cnt);
        CPlayerPrefs.Save();
    }

    public static void LogVideoAdShow2()
    {
        // Uses its own persisted counter, also capped just above 5000. LogLogin reads the same
        // key.
        int cnt = CPlayerPrefs.GetInt("free_coins_video_cnt_new", 0);
        if (cnt > 5000)
        {
            return;
        }
        cnt++;

        int value = GetFBVideoAdValue2();

        string rkey = GetRecordLog("fb_rv1", value.ToString());
        if (IsRecordLog(rkey) == false)
        {
            bool isEnable = IsVideoAdLogEnable2();

            if (isEnable && cnt >= value)
            {
                //日志记录
                {
                    Reg.PlatformAPI.LogFBEvent("fb_mobile_content_view");
                    SetRecordLog(rkey);
                }
            }
        }

        int adWordsValue = GetAdWordsVideoAdValue2();

        string rkeyAdw = GetRecordLog("adw_rv1", adWordsValue.ToString());
        if (IsRecordLog(rkeyAdw) == false)
        {
            if (cnt >= adWordsValue)
            {
                FirebaseAnalyticsUtil.SendEvent("reward_video_" + adWordsValue, GetFirebaseInfo());
                SetRecordLog(rkeyAdw);
            }
        }

        // The updated count is passed on, so the second tier (defaults of 50) is checked against
        // the same number before it is saved.
        LogVideoAdShow3(cnt);
        CPlayerPrefs.SetInt("free_coins_video_cnt_new", cnt);
        CPlayerPrefs.Save();
    }

    /// <summary>
    /// Only checks thresholds and neither increments nor saves a counter, so the caller supplies
    /// the current count.
    /// </summary>
    public static void LogVideoAdShow3(int count)
    {
        int value = GetFBVideoAdValue3();
        string rkey = GetRecordLog("fb_rv2", value.ToString());

        //记录有没有到达需要记录日志的次数
        if (IsRecordLog(rkey) == false)
        {
            bool isEnable = IsVideoAdLogEnable3();

            if (isEnable && count >= value)
            {
                //日志记录
                {
                    Reg.PlatformAPI.LogFBEvent("fb_mobile_search");
                    SetRecordLog(rkey);
                }
            }
        }

        int adWordsValue = GetAdWordsVideoAdValue3();

        string rkeyAdw = GetRecordLog("adw_rv2", adWordsValue.ToString());
        if (IsRecordLog(rkeyAdw) == false)
        {
            if (count >= adWordsValue)
            {
                FirebaseAnalyticsUtil.SendEvent("reward_video_" + adWordsValue, GetFirebaseInfo());
                SetRecordLog(rkeyAdw);
            }
        }
    }

    public static void LogLogin()
    {
        // The day count rises by one on a call made at least one day after the last recorded
        // login, as measured by TimeUtil.CalculateDays, and that recorded time then moves to the
        // current server time.
        int login_daynum = CPlayerPrefs.GetInt("login_daynum", 0);
        int cnt = CPlayerPrefs.GetInt("free_coins_video_cnt_new", 0);
        var lastDtTime = CPlayerPrefs.GetDateTime("last_record_login_datetime", DateTime.MinValue);
        var currDtTime = MonoSingleton<SyncTime>.Instance.ServerTime;
        long days = TimeUtil.CalculateDays(currDtTime, lastDtTime);
        if (days >= 1)
        {
            login_daynum++;
            //赋值
            CPlayerPrefs.SetDateTime("last_record_login_datetime", currDtTime);
        }

        // A stored 99 that becomes 100 here is returned on before being saved, so from then on the
        // stored count stays at 99.
        if (login_daynum >= 100)
        {
            return;
        }

        int value = GetLoginFBValue();

        string rkey = GetRecordLog("fb_lgn", value.ToString());
        if (IsRecordLog(rkey) == false)
        {
            bool isEnable = IsLoginFBLogEnable();

            // Both login milestones also need at least two counted reward videos. With the default
            // of 3, the third counted day plus two videos fires them.
            if (isEnable && login_daynum >= value && cnt >= 2)
            {
                //日志记录
                {
                    Reg.PlatformAPI.LogFBEvent("fb_mobile_add_to_cart");
                    SetRecordLog(rkey);
                }
            }
        }


        int value2 = GetLoginAdWordsValue();

        string rkey2 = GetRecordLog("adw_lgn", value2.ToString());
        if (IsRecordLog(rkey2) == false)
        {
            if (login_daynum >= value2 && cnt >= 2)
            {
                FirebaseAnalyticsUtil.SendEvent("home_start_" + value2, GetFirebaseInfo());
                SetRecordLog(rkey2);
            }
        }

        CPlayerPrefs.SetInt("login_daynum", login_daynum);
        CPlayerPrefs.Save();
    }

    public static void LogRateUs()
    {
        // The threshold part of the key is fixed at 5, so each rate event is recorded once.
        string Rkeyfb = GetRecordLog("fb_rate_us", "5");
        if (IsRecordLog(Rkeyfb) == false)
        {
            bool isEnableFb = IsFBRateusLogEnable();
            if (isEnableFb)
            {
                Reg.PlatformAPI.LogFBEvent("fb_mobile_rate");
                SetRecordLog(Rkeyfb);
                Debug.LogError("LogRateUs record fb event");
                PlatformAPI.PrintLog("LogRateUs record fb event");
            }
        }

        string Rkeyadw = GetRecordLog("adw_rate_us", "5");
        if (IsRecordLog(Rkeyadw) == false)
        {
            // Unlike the Facebook rate event, this event has no remote switch.
            FirebaseAnalyticsUtil.SendEvent("rate_us_5", GetFirebaseInfo());
            SetRecordLog(Rkeyadw);
        }
    }

    private static string GetFirebaseInfo()
    {
        JSONObject jsonObject = new JSONObject();
        // Packs the level and the coin, hint and bomb counts into one @-separated string. Level
        // 12, 300 coins, 2 hints and 1 bomb give an info value of 12@300@2@1.
        string strLog = string.Format("{0}@{1}@{2}@{3}", GameData.CurrentLevel,
                CurrencyManager.CoinCount, CurrencyManager.HintCount, CurrencyManager.BombCount);
        jsonObject.Add("info", strLog);
        return jsonObject.ToString();
    }


    #region Get Info

    private static bool IsLevelFinishLogEnable()
    {
        // When a Facebook switch is off, the matching milestone is skipped but not flagged.
        return PlatformAPI.IsFucEnableByRemoteKey("evt_fb_lfz_on");
    }

    /// <summary>
    /// The second argument is the default threshold used by GetValueByRemoteKey, here 35 levels.
    /// </summary>
    private static int GetFBLevelFinishValue()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_fb_lfz", 35);
    }

    private static int GetAdWordsLevelFinishValue()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_aw_lfz", 35);
    }

    private static bool IsVideoAdLogEnable()
    {
        return PlatformAPI.IsFucEnableByRemoteKey("evt_fb_fvi_on");
    }

    private static bool IsVideoAdLogEnable2()
    {
        return PlatformAPI.IsFucEnableByRemoteKey("evt_fb_rv1_on");
    }

    private static bool IsVideoAdLogEnable3()
    {
        return PlatformAPI.IsFucEnableByRemoteKey("evt_fb_rv2_on");
    }

    private static int GetFBVideoAdValue()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_fb_fvi", 1);
    }

    private static int GetFBVideoAdValue2()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_fb_rv1", 30);
    }

    private static int GetFBVideoAdValue3()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_fb_rv2", 50);
    }

    private static int GetAdWordsVideoAdValue()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_aw_fvi", 1);
    }

    private static int GetAdWordsVideoAdValue2()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_aw_rv1", 30);
    }

    private static int GetAdWordsVideoAdValue3()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_aw_rv2", 50);
    }

    private static bool IsLoginFBLogEnable()
    {
        return PlatformAPI.IsFucEnableByRemoteKey("evt_fb_hsi_on");
    }

    private static int GetLoginFBValue()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_fb_hsi", 3);
    }

    private static int GetLoginAdWordsValue()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_aw_hsi", 3);
    }

    private static int GetLoginCountFBValue()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_fb_hsv", 5);
    }

    private static bool IsLoginCountFBLogEnable()
    {
        return PlatformAPI.IsFucEnableByRemoteKey("evt_fb_hsv_on");
    }

    private static int GetLoginCountAdWordsValue()
    {
        return PlatformAPI.GetValueByRemoteKey("evt_aw_hsv", 5);
    }

    private static bool IsFBRateusLogEnable()
    {
        return PlatformAPI.IsFucEnableByRemoteKey("evt_fb_ruf_on");
    }

    /// <summary>
    /// Saves at once rather than waiting for the caller's later save.
    /// </summary>
    private static void SetRecordLog(string key)
    {
        CPlayerPrefs.SetBool(key, true);
        CPlayerPrefs.Save();
    }

    private static bool IsRecordLog(string key)
    {
        return CPlayerPrefs.GetBool(key, false);
    }

    /// <summary>
    /// Joins the prefix and the threshold, so fb_lf with 35 gives fb_lf_35. A new remote threshold
    /// yields a new key, so that milestone can fire again.
    /// </summary>
    private static string GetRecordLog(string key1, string key2)
    {
        return key1 + "_" + key2;
    }

    #endregion
}
