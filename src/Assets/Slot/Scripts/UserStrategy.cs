/*
 * Static rules for when ads, hints and prompts appear and how large rewards are, plus launch and
 * lucky-spin counters saved in CPlayerPrefs. The static constructor counts a launch on the first
 * use of the class, so each run of the app that touches it adds one to the stored launch count. Ad
 * decisions use ConfigController triggers when present and fall back to fixed level patterns.
 * Interstitial decisions pick a divisor from a list of level thresholds sorted in ascending order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fennevel.PuzzleMaster;
using SimpleJSON;

public class UserStrategy
{
    static int launchCount;
    static int spinnedCount;

    private const string PREF_KEY_LAUNCH_COUNT = "us_launch_count";
    private const string PREF_KEY_FIRST_LAUNCH_TIME = "us_first_launch_time";
    private const string PREF_KEY_LUCKY_SPINNED = "us_lucky_spinned";

    public const string PREF_KEY_SHOWN_NOTIFICATIN_GUIDE = "is_ulck_al_enable";
    public static string TestUserGroup;

    static UserStrategy()
    {
        TestUserGroup = "A";
        // Launch runs here once per run, and any further call to the public Launch would count
        // another launch.
        Launch();
        spinnedCount = CPlayerPrefs.GetInt(PREF_KEY_LUCKY_SPINNED, 0);
    }

    public static bool IsFirstLaunch()
    {
        // The static constructor has already made launchCount at least 1, so this is true only on
        // the run that created the stored count.
        return launchCount <= 1;
    }

    public static bool IsFirstLuckySpin()
    {
        return spinnedCount == 0;
    }

    /// <summary>
    /// Clamps to 5..20: 3 becomes 5 and 50 becomes 20.
    /// </summary>
    public static int CalculateAnimCoinsFinishPage(int coins)
    {
        return Mathf.Max(Mathf.Min(coins, 20), 5);
    }

    public static int CalculateAnimDiamond(int diamond)
    {
        // Clamps to 3..8: 1 becomes 3 and 12 becomes 8.
        return Mathf.Min(Mathf.Max(diamond, 3), 8);
    }

    public static void MarkSpinned()
    {
        spinnedCount++;
        CPlayerPrefs.SetInt(PREF_KEY_LUCKY_SPINNED, spinnedCount);
        CPlayerPrefs.Save();
    }

    public static void Launch()
    {
        // A missing key reads as 0, so the first launch gives 1 and stores the first-launch time
        // as a tick count.
        launchCount = CPlayerPrefs.GetInt(PREF_KEY_LAUNCH_COUNT, 0) + 1;
        if (launchCount == 1)
            CPlayerPrefs.SetString(PREF_KEY_FIRST_LAUNCH_TIME, DateTime.Now.Ticks.ToString());

        CPlayerPrefs.SetInt(PREF_KEY_LAUNCH_COUNT, launchCount);
        CPlayerPrefs.Save();
    }

    public static DateTime GetFirstLaunchTime()
    {
        string timeStr = CPlayerPrefs.GetString(PREF_KEY_FIRST_LAUNCH_TIME, null);
        // Before any first launch has been stamped, the current time is returned.
        if (String.IsNullOrEmpty(timeStr))
            return DateTime.Now;

        long ticks = Convert.ToInt64(timeStr);
        return new DateTime(ticks);
    }

    public static bool ShouldShowLevelClearAd(int level)
    {
        // With a levelReward trigger, level 10 and below never show and higher levels follow the
        // server's list of last digits. Without the trigger, from level 10 on, last digits 2, 4,
        // 7, 9 and 0 show: 10 and 12 yes, 13 no.
        if (IsControlByServer())
        {
            return level > 10 && ShouldShowLevelRewardAdByServer(level);
        }

        if (level < 10)
        {
            return false;
        }

        int modNumber = level % 10;
        return modNumber == 2 || modNumber == 4 || modNumber == 7 || modNumber == 9 || modNumber == 0;
    }

    public static int GetLevelClearRewardCount()
    {
        if (ConfigController.GetTrigger("levelReward") != null)
        {
            var triggerObj = ConfigController.GetTrigger("levelReward");
            var rewardCount = (triggerObj != null) ? triggerObj["watch_ad_bonus"].AsInt : 25;
            return rewardCount;
        }

        // Without a levelReward trigger the bonus is 25.
        return 25;
    }

    public static bool IsChapterEnd(int level)
    {
        return level % 10 == 0;
    }

    public static int GetChapterClearRewardCount()
    {
        if (ConfigController.GetTrigger("chapter") != null)
        {
            var triggerObj = ConfigController.GetTrigger("chapter");
            var rewardCount = (triggerObj != null) ? triggerObj["clear_reward"].AsInt : 16;
            return rewardCount;
        }
        
        // Without a chapter trigger the clear reward is 16.
        return 16;
    }

    public static int GetChapterRewardMultiple()
    {
        if (ConfigController.GetTrigger("levelReward") != null)
        {
            var triggerObj = ConfigController.GetTrigger("levelReward");
            var rewardCount = (triggerObj != null) ? triggerObj["chapter_multiple"].AsInt : 3;
            return rewardCount;
        }

        // Without a levelReward trigger the multiple is 2.
        return 2;
    }

    private static bool IsControlByServer()
    {
        var config = ConfigController.GetTrigger("levelReward");
        return  config != null;
    }

    private static bool ShouldShowLevelRewardAdByServer(int level)
    {
        bool isNeedShow = false;
        try
        {
            // The trigger is cast to a JSONArray of last digits, so a value of [2,5] shows levels
            // 12 and 25. A trigger that is not an array fails the cast, the exception is caught,
            // and the result is false.
            var configArray = (JSONArray)ConfigController.GetTrigger("levelReward");
            if (configArray != null)
            {
                foreach (JSONNode confingItem in configArray)
                {
                    if (level % 10 == confingItem.AsInt)
                    {
                        isNeedShow = true;
                        break;
                    }
                }
            }
        }
        catch (Exception e)
        {
            
        }
        return isNeedShow;
    }

    public static bool ShouldShowInterstialAd(int level)
    {
        // Only when the interval switch is 1 does the time gap stored in CPlayerPrefs gate the ad.
        // Any other value skips that check.
        if (ConfigController.GetInterstialIntervalEnable() == 1)
        {
            if (!CPlayerPrefs.IsOverInterstialInterval())
            {
                return false;
            }
        }

        //根据当前关卡获取对应需要给关卡次数
        var result = GetInterstialTimesMultiple();
		return ShouldShowInterstialAdByLevel(level, result);
    }

    /// <summary>
    /// This applies the same level rule without the time gap, so loading can be decided whether or
    /// not the gap has passed.
    /// </summary>
    public static bool ShouldLoadInterstialAdLevel(int level)
    {
        //根据当前关卡获取对应需要给关卡次数
        var result = GetInterstialTimesMultiple();
		return ShouldShowInterstialAdByLevel(level, result);
    }

    /// <summary>
    /// The "interstial" trigger's "multiple" array supplies {level, times} pairs. Without it the
    /// defaults are: up to level 10, every 50th level; up to 30, every 3rd; up to 100, every level.
    /// </summary>
    private static List<AdMultipleInfo> GetInterstialTimesMultiple() 
    {
        //根据当前关卡获取对应需要给关卡次数
        if (ConfigController.GetTrigger("interstial") != null) {
            
            var triggerObj = ConfigController.GetTrigger("interstial");
            
            List<AdMultipleInfo> result = new List<AdMultipleInfo>();
            var multipleArray = triggerObj["multiple"].AsArray;
            for (int i = 0; i < multipleArray.Count; i++)
            {
                var item = multipleArray[i];
                if (item != null)
                {
                    result.Add(new AdMultipleInfo
                        {
                            level = item["level"].AsInt,
                            times = item["times"].AsInt
                        });
                }
            }
            return result;
        }
        else
        {
            List<AdMultipleInfo> result = new List<AdMultipleInfo>();
            result.Add(new AdMultipleInfo
                        {
                            level = 10,
                            times = 50
                        });
            result.Add(new AdMultipleInfo
                        {
                            level = 30,
                            times = 3
                        });
            result.Add(new AdMultipleInfo
                        {
                            level = 100,
                            times = 1
                        });
            return result;
        }
    }

	private static bool ShouldShowInterstialAdByLevel(int level, List<AdMultipleInfo> result)
	{
		if (result == null || result.Count == 0)
		{
			return false;
		}
		
		//根据level的大小进行排序
		result.Sort((x, y) => x.level.CompareTo(y.level));
		foreach (var item in result)
		{
			if (level <= item.level)
			{
				return level % item.times == 0;
			}
		}
		
		return false;
	}

    public static bool ShouldShowHintBtn(int level)
    {
        return level > 1;  
    }

    public static bool ShouldShowFreeHintBtn(int level)
    {
        return level > 3;
    }

    public static bool IsShowRateUs(int order)
    {
		// The prompt appears only at orders 11, 51, 101 and 201, and only until RecordRated clears
		// the flag, which defaults to true.
		return (order == 11 
                || order == 51 
                || order == 101
                || order == 201)
                && CPlayerPrefs.GetBool("is_guide_rateus", true);
    }

    public static void RecordRated()
    {
        CPlayerPrefs.SetBool("is_guide_rateus", false);
        CPlayerPrefs.Save();
    }

    public static bool ShouldLoadFreeHint()
    {
        return GameData.CurrentLevel > 3;
    }

    public static string GetUserKeyword()
    {
        string keyword = CPlayerPrefs.GetString("launcher_keyword", null);
        // The keyword is fetched from the platform and cached only when non-empty, so an empty
        // result is fetched again on the next call and returned as an empty string.
        if (string.IsNullOrEmpty(keyword))
        {
            keyword = Reg.PlatformAPI.GetUserKeyword();
            if (!string.IsNullOrEmpty(keyword))
            {
                CPlayerPrefs.SetString("launcher_keyword", keyword);
                CPlayerPrefs.Save();
            }
            else
            {
                keyword = string.Empty;
            }
        }
        return keyword;
    }

    public static string GetTestUserGroup()
    {
        return Reg.PlatformAPI.GetTestUserGroup("134");
    }

    public static void ShowNotificationGuide()
    {
    }

    public static bool IsShowFloatAd()
    {
        // Applies from level 20 to levels ending in 3 or 8, such as 23, 28 and 33.
        return GameData.CurrentLevel >= 20 
            && (GameData.CurrentLevel % 10 == 3 || GameData.CurrentLevel % 10 == 8);
    }

    public static bool IsShowInHouseAdInFinal() 
    {
        if (GameData.IsLastLevel(GameData.CurrentLevel))
        {
            return true;
        }

        return false;
    }

    public static bool IsUnlockAllLevelsEnable()
    {
        // The flag reads false until SetIsUnlockAllLevelsEnable stores a value.
        return CPlayerPrefs.GetBool(PREF_KEY_SHOWN_NOTIFICATIN_GUIDE, false);
    }

    public static void SetIsUnlockAllLevelsEnable(bool isEnable)
    {
        CPlayerPrefs.SetBool(PREF_KEY_SHOWN_NOTIFICATIN_GUIDE, isEnable);
        CPlayerPrefs.Save();
    }
}
