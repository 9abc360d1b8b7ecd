/*
 * Runs one in-app purchase at a time for the SkuInfo held in currentSkuInfo. GotoPayment ignores
 * SKUs with an empty id, stores the info and calls DoPaymentAction, which clears HasResult, shows
 * the loading dialog and asks the platform to buy. PaymentSuccess and PaymentFailure close the
 * loading dialog and mark a result once for a message matching the SKU; both always report and
 * dispatch the outcome. Only a matching first success grants rewards, and a PaymentRetry event
 * repeats the purchase for the same stored SKU.
 */
using System;
using DG.Tweening;

/// <summary>
/// 支付控制器
/// </summary>
public class PaymentController : MonoSingleton<PaymentController>
{
    /// <summary>
    /// 当前的Sku信息
    /// </summary>
    private SkuInfo currentSkuInfo;

    protected override void Awake()
    {
        base.Awake();

        // OnPaymentRetry reuses currentSkuInfo, so GotoPayment must have stored a SKU before a
        // retry arrives.
        Reg.EventDispatcher.AddEventListener(AppEventType.PaymentRetry, "OnPaymentRetry", this, false);
    }

    /// <summary>
    /// 进行支付
    /// </summary>
    public void GotoPayment(SkuInfo info)
    {
        if (string.IsNullOrEmpty(info.Sku))
        {
            return;
        }

        currentSkuInfo = info;

        DoPaymentAction();
    }

    /// <summary>
    /// 执行支付动作
    /// </summary>
    private void DoPaymentAction()
    {
        // Clearing HasResult lets the next matching success or failure be processed once for this
        // attempt, retries included.
        currentSkuInfo.HasResult = false;

        LoadingDialog.StartLoading();

        Reg.PlatformAPI.BuyCoin(currentSkuInfo.Sku);
    }

    /// <summary>
    /// 支付成功
    /// </summary>
    /// <param name="msg"></param>
    private void PaymentSuccess(string msg)
    {
        LoadingDialog.EndLoading();

        // msg is compared to the SKU ignoring case. A repeated or unrelated success message skips
        // the rewards but still reaches the reporting below.
        if (!currentSkuInfo.HasResult && String.Equals(msg, currentSkuInfo.Sku, StringComparison.CurrentCultureIgnoreCase))
        {
            currentSkuInfo.HasResult = true;
            // Unlock-all items only enable the unlock, and remove-ad SKUs grant nothing here.
            // Other SKUs add their positive coin, hint and bomb amounts.
            if (SkuManager.IsUnlockAllLevelsItem(currentSkuInfo.Banner))
            {
                UserStrategy.SetIsUnlockAllLevelsEnable(true);
            }
            else if (!SkuManager.IsRemoveADUnit(currentSkuInfo.Sku))
            {
                if (currentSkuInfo.Coins > 0)
                {
                    AddCoinsAnimate.AddCoins(currentSkuInfo.Coins, true, true);
                }

                if (currentSkuInfo.Hints > 0)
                {
                    CurrencyManager.AddHints(currentSkuInfo.Hints);
                }

                if (currentSkuInfo.Bombs > 0)
                {
                    CurrencyManager.AddBombs(currentSkuInfo.Bombs);
                }
            }

            // Checked after the rewards: Discount adds nothing more, while Price also passes Coins
            // to CurrencyManager.AddCoins.
            switch (currentSkuInfo.Type)
            {
                case SkuType.Discount:
                    // 打折的Sku, 固定成功一次后就消失。
                    // 因此这里不再做任何设置
                    break;
                case SkuType.Price:
                    CurrencyManager.AddCoins(currentSkuInfo.Coins);
                    break;
            }
        }

        Reg.PlatformAPI.ReportEvent("pay", "success", msg);
        UserBehaviorUtil.TrackUserBehavior("pay", "success", false);

        Reg.EventDispatcher.DispatchEvent(AppEventType.PaymentSucceed, msg);
    }

    /// <summary>
    /// 支付失败
    /// </summary>
    /// <param name="msg"></param>
    private void PaymentFailure(string msg)
    {
        LoadingDialog.EndLoading();

        // A failure for the current SKU also sets HasResult, so a later success message in the
        // same attempt grants nothing until a retry clears the flag.
        if (!currentSkuInfo.HasResult && String.Equals(msg, currentSkuInfo.Sku, StringComparison.CurrentCultureIgnoreCase))
        {
            currentSkuInfo.HasResult = true;
        }

        Reg.EventDispatcher.DispatchEvent(AppEventType.PaymentFailed, msg);

        Reg.PlatformAPI.ReportEvent("pay", "fail", msg);
        UserBehaviorUtil.TrackUserBehavior("pay", "fail", false);
    }

    private void OnPaymentRetry(AppEvent data)
    {
        DoPaymentAction();
    }
}
