/*
 * Sends analytics events through the platform bridge. Player-state events carry the level and
 * currency counts packed into one string. Store-item clicks are mapped to event names.
 */
using SimpleJSON;

public static class FirebaseAnalyticsUtil
{
    public static void SendEvent(string eventName, string json)
    {
        Reg.PlatformAPI.ReportEventByFireBase(eventName, json);
    }

    /// <summary>
    /// Does nothing unless the platform enables behavior logging. The payload is
    /// {"info":"level@coins@hints@bombs"}.
    /// </summary>
    public static void recordUserBehavior(string eventName)
    {
        if (!Reg.PlatformAPI.IsUserBehaviorLogEnable())
        {
            return;
        }
        JSONObject json = new JSONObject();
        string info = string.Format("{0}@{1}@{2}@{3}", GameData.CurrentLevel, CurrencyManager.CoinCount, CurrencyManager.HintCount, CurrencyManager.BombCount);
        json.Add("info", info);
        Reg.PlatformAPI.ReportEventByFireBase(eventName, json.ToString());
    }

    /// <summary>
    /// Numbered coin skus map to price-style names, e.g. "coin_5" becomes "Store_499". Bundle and
    /// pack skus are prefixed as they are, e.g. "Store_vip_bundle". Any other sku leaves the name
    /// empty, and nothing is sent.
    /// </summary>
    public static void LogSkuClick(string sku)
    {
        string eventName = string.Empty;
        switch (sku)
        {
            case "coin_1": eventName = "Store_99"; break;
            case "coin_3": eventName = "Store_299"; break;
            case "coin_5": eventName = "Store_499"; break;
            case "coin_10": eventName = "Store_999"; break;
            case "coin_20": eventName = "Store_1999"; break;
            case "coin_50": eventName = "Store_4999"; break;
            case "beginner_bundle":
            case "big_bundle":
            case "super_bundle":
            case "mega_bundle":
            case "giant_bundle":
            case "vip_bundle":
            case "tiny_coin_pack":
            case "small_coin_pack":
            case "medium_coin_pack":
            case "large_coin_pack":
            case "mega_coin_pack":
                eventName = "Store_" + sku;
                break;
        }
        if (!string.IsNullOrEmpty(eventName))
        {
            recordUserBehavior(eventName);
        }
    }
}
