/*
 * Reads tuning values from the platform's JSON config string. Each getter fetches and parses the
 * whole string again and picks one top-level key. It falls back to a built-in default when the
 * string is empty, fails to parse, or the key's node is null.
 */
using SimpleJSON;

public static class ConfigController
{
    public static SimpleJSON.JSONNode GetServerTrigger(string key)
    {
        return GetTrigger(key);
    }

    public static SimpleJSON.JSONNode GetTrigger(string key)
    {
        string configString = Reg.PlatformAPI.GetConfigString(false);

        if (string.IsNullOrEmpty(configString))
        {
            return null;
        }

        JSONNode node = null;
        // Any parse error yields null, so callers fall back to their defaults instead of seeing an
        // exception.
        try
        {
            node = SimpleJSON.JSON.Parse(configString);
            node = node[key];
        }
        catch
        {
            node = null;
        }

        return node;
    }

    public static int GetInitCoinCount()
    {
        var node = GetTrigger("coin");
        // The fallback of 150 applies only when the whole "coin" node is null, not when just the
        // "init" field is absent; the other coin getters work the same way.
        return node != null ? node["init"].AsInt : 150;
    }

    public static int GetHintCoinCount()
    {
        var node = GetTrigger("coin");
        return node != null ? node["hint"].AsInt : 60;
    }
    /// <summary>
    /// The config is not consulted here: a count of 0 or 1 costs 60, and any other count, negatives
    /// included, costs 80.
    /// </summary>
    public static int GetBrainHintCoinCount(int count)
    {
        if (count ==0) 
        {
            return 60;
        }
        else if(count ==1)
        {
            return 60;
        }
        else
        {
            return 80;
        } 
    }

    public static int GetInterstialIntervalEnable()
    {
        // Both interstitial getters fall back only when the "interstial" node is missing: 1 for
        // the enable flag and 60 for the interval.
        var node = GetTrigger("interstial");
        if (node != null)
        {
            return node["interval_enable"].AsInt;
        }
        return 1;
    }
    public static int GetInterstialInterval()
    {
        var node = GetTrigger("interstial");
        if (node != null)
        {
            return node["interval"].AsInt;
        }
        return 60;
    }

    public static int GetLevelClearCoinCount()
    {
        var node = GetTrigger("coin");
        return node != null ? node["level_clear"].AsInt : 100;
    }

    public static int GetChapterClearCoinCount()
    {
        var node = GetTrigger("coin");
        return node != null ? node["chapter_clear"].AsInt : 20;
    }

    public static int GetFreeCoinsCount()
    {
        var node = GetTrigger("coin");
        return node != null ? node["free_coin"].AsInt : 50;
    }

    /// <summary>
    /// 是否开启 veryfy iap
    /// </summary>
    /// <returns></returns>
    public static int GetVerifyIAPEnabled()
    {
        // Reads the top-level "verify_iap" value itself as an int rather than a child field,
        // defaulting to 1.
        var node = GetTrigger("verify_iap");
        return node != null ? node.AsInt : 1;
    }
   
}
