/*
 * Builds the shop's fixed purchase list in display order: six bundles, remove ads, unlock all
 * levels and six coin units, made fresh on each call. Banner groups the units for the shop. The
 * Is... checks compare a sku or banner against the same constants, so changing a constant changes
 * both the list and the checks.
 */
using System.Collections.Generic;

/// <summary>
/// 商店的内购单元表
/// </summary>
public static class SkuManager
{
    private const string BANNER_COINS = "coins";
    private const string BANNER_PACK = "pack";
    private const string BANNER_REMOVE_ADS = "remove_ads";
    private const string BANNER_UNLOCK_ALL_LEVELS = "unlock_all_levels";
    private const string SKU_REMOVE_ADS = "no_ads";

    /// <summary>
    /// 商店展示的全部单元，按展示顺序
    /// </summary>
    public static List<SkuInfo> GetAllSkuInfos()
    {
        // New objects each call, so a caller may change them without affecting later calls.
        return new List<SkuInfo>
        {
            Pack("beginner_bundle", 1.99f, 500, 3, 3, "Beginner's Bundle"),
            Pack("big_bundle", 4.99f, 1200, 5, 5, "Big Bundle"),
            Pack("super_bundle", 9.99f, 2600, 10, 10, "Super Bundle"),
            Pack("mega_bundle", 19.99f, 5600, 20, 20, "Mega Bundle"),
            Pack("giant_bundle", 49.99f, 15000, 50, 50, "Giant Bundle"),
            Pack("vip_bundle", 99.99f, 32000, 100, 100, "VIP Bundle"),
            new SkuInfo { Sku = SKU_REMOVE_ADS, Price = 2.99f, Banner = BANNER_REMOVE_ADS, Type = SkuType.RemoveAds },
            new SkuInfo { Sku = "unlock_all_levels", Price = 9.99f, Banner = BANNER_UNLOCK_ALL_LEVELS },
            Coins("coin_1", 0.99f, 200, 0),
            Coins("coin_3", 2.99f, 660, 10),
            Coins("coin_5", 4.99f, 1200, 20),
            Coins("coin_10", 9.99f, 2600, 30),
            Coins("coin_20", 19.99f, 5600, 40),
            Coins("coin_50", 49.99f, 15000, 50),
        };
    }

    public static bool IsRemoveADUnit(string sku)
    {
        return sku == SKU_REMOVE_ADS;
    }

    /// <summary>
    /// Only bundles built by Pack carry this banner.
    /// </summary>
    public static bool IsShopPackItem(string banner)
    {
        return banner == BANNER_PACK;
    }

    public static bool IsUnlockAllLevelsItem(string banner)
    {
        return banner == BANNER_UNLOCK_ALL_LEVELS;
    }

    private static SkuInfo Pack(string sku, float price, int coins, int hints, int bombs, string bonus)
    {
        // Bonus holds the bundle's display name. For example, big_bundle costs 4.99 for 1200
        // coins, 5 hints and 5 bombs.
        return new SkuInfo { Sku = sku, Price = price, Coins = coins, Hints = hints, Bombs = bombs, Bonus = bonus, Banner = BANNER_PACK };
    }

    private static SkuInfo Coins(string sku, float price, int coins, float extra)
    {
        // Extra is a bonus percentage: coin_3 at 2.99 gives 660 coins with 10 extra, and coin_1
        // has 0, so its HasExtra is false.
        return new SkuInfo { Sku = sku, Price = price, Coins = coins, Extra = extra, Banner = BANNER_COINS };
    }
}
