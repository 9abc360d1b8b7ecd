/// <summary>
/// 内购引导（限时特惠）：是否弹出，以及特惠的内购单元
/// </summary>
public static class TestHelper
{
    /// <summary>
    /// 未购买过、没有进行中的特惠、并且看过激励视频的玩家弹出特惠；force 时总是弹出
    /// </summary>
    public static bool ShouldShowIAPGuide(bool force)
    {
        // force skips every check.
        if (force)
        {
            return true;
        }
        // All three must hold, tested in this order with short-circuit: nothing purchased yet, no
        // offer in its show time, and a video-ad watch count above zero.
        return !IapStrategy.GetIsPurchased()
            && !IapStrategy.IsInIAPGuideShowTime()
            && IapStrategy.GetVideoAdWactchCnt() > 0;
    }

    /// <summary>
    /// 特惠单元：限时48小时，五折
    /// </summary>
    public static SkuInfo GetIAPGuidePayableUnit()
    {
        // A new unit each call: 4.99 against an old price of 9.99 is about half, matching Off =
        // 50, but Off is stored rather than computed from the prices.
        return new SkuInfo
        {
            Sku = "special_offer",
            Price = 4.99f,
            OldPrice = 9.99f,
            Off = 50,
            Coins = 2600,
            Hints = 10,
            LimitTime = 48,
            Type = SkuType.Discount,
        };
    }
}
