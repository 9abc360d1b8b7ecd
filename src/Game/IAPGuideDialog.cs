/*
 * Shows a purchase offer built from the context's SkuInfo, filling in the price, old price,
 * discount, coin and hint texts, and sends clicks on the pay buttons to the payment controller.
 * Initialize wires the buttons and a PaymentSucceed listener, records analytics and counts one
 * more showing; Dispose removes the same listeners, so the two must stay paired. While the dialog
 * is open, FixedUpdate refreshes the countdown from IapStrategy, or asks the floating entry to
 * hide once the guide time has run out. A successful payment hides that entry, resets the guide
 * end time and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 内购引导弹窗
/// </summary>
public class IAPGuideDialog : DialogBase<IAPGuideDialogContext>
{
    /// <summary>
    /// 内购引导弹窗类型名字
    /// </summary>
    public override DialogType DialogType { get { return global::DialogType.IAPGuideDialog; } }

    [SerializeField]
    private Text beginGuideSubText;
    [SerializeField]
    private Text timeText;
    [SerializeField]
    private Text coinCntText;
    [SerializeField]
    private Text hintCntText;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Text discountText;
    [SerializeField]
    private Text offText;
    [SerializeField]
    private Button continueButton;
    [SerializeField]
    private Button clickButton;
    [SerializeField]
    private Button closeButton;
    
    private SkuInfo skuInfo;

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        skuInfo = dialogContext.SkuInfo;
        if (string.IsNullOrEmpty(skuInfo.Sku))
        {
            Close();
        }
        
        // The continue button and the click button both start the same purchase.
        continueButton.onClick.AddListener(OnPayClicked);
        clickButton.onClick.AddListener(OnPayClicked);
        closeButton.onClick.AddListener(OnCloseClicked);

        // Prices get a trailing dollar sign and the discount a percent sign; for example, Price
        // 4.99 and Off 50 become "4.99$" and "50%".
        priceText.text = string.Format("{0}$", skuInfo.Price);
        discountText.text = string.Format("{0}$", skuInfo.OldPrice);
        offText.text = string.Format("{0}%", skuInfo.Off);
        coinCntText.text = string.Format("{0} COINS", skuInfo.Coins);
        hintCntText.text = string.Format("{0} HINTS", skuInfo.Hints);
        // The subtitle shows only while IapStrategy reports no earlier purchase.
        beginGuideSubText.gameObject.SetActive(!IapStrategy.GetIsPurchased());
        // The handler is found by the name string "OnPaymentSucceed", so renaming that method
        // means changing this string and the matching one in Dispose.
        Reg.EventDispatcher.AddEventListener(AppEventType.PaymentSucceed, "OnPaymentSucceed", this, false);

        FirebaseAnalyticsUtil.recordUserBehavior("iap_guide_dialog_show_" + skuInfo.Sku);
        IapEvent.LogGuideDialogShow();
        
        IapStrategy.RecordIAPGuideShowTimes();
    }

    public override void Dispose()
    {
        continueButton.onClick.RemoveAllListeners();
        clickButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        Reg.EventDispatcher.RemoveEventListener(AppEventType.PaymentSucceed, "OnPaymentSucceed", this, false);
    }

    private void OnPayClicked()
    {
        MonoSingleton<PaymentController>.Instance.GotoPayment(skuInfo);
        FirebaseAnalyticsUtil.recordUserBehavior("iap_guide_purchase_" + skuInfo.Sku);
        IapEvent.LogGuidePurchase();
    }
    
    private void OnCloseClicked()
    {
        Close();
        FirebaseAnalyticsUtil.recordUserBehavior("iap_guide_close");
        IapEvent.LogGuideDialogClose();
    }

    private void FixedUpdate()
    {
        // This runs on every fixed step, so once the countdown ends the hide event is sent again
        // on each step for as long as the dialog stays open.
        if (IapStrategy.IsInIAPGuideShowTime())
        {
            timeText.text = IapStrategy.GetIAPGuideTimeLeft();
        }
        else
        {
            // 倒计时时间到了之后，隐藏入口gui
            Reg.EventDispatcher.DispatchEvent(AppEventType.HideFloatIAPGuide);
        }
    }

    private void OnPaymentSucceed(AppEvent<string> evt)
    {
        string skuid = evt.Data;
        IapEvent.LogGuidePurchaseSuccesss();
        Reg.EventDispatcher.DispatchEvent(AppEventType.HideFloatIAPGuide);
        IapStrategy.ResetIAPGuideEndTime();
        Close();
    }
}
