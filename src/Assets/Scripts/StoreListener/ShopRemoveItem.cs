/*
 * Shows the price of one product and starts its purchase when either of its two buttons is
 * clicked; SetInfo must run before a click, because the handler reads SkuInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopRemoveItem : MonoBehaviour
{
    public RectTransform MyTransform;

    [SerializeField] private Text priceText;

    [SerializeField] private Button buyButton;
    [SerializeField] private Button button;

    public SkuInfo SkuInfo { get; protected set; }

    #region MONO_BHV

    void Awake()
    {
        // Both buttons share one handler; OnDestroy removes every listener from them.
        buyButton.onClick.AddListener(OnBuyClicked);
        button.onClick.AddListener(OnBuyClicked);
    }

    void OnDestroy()
    {
        buyButton.onClick.RemoveAllListeners();
        button.onClick.RemoveAllListeners();
    }

    #endregion

    #region PUB_FUNCS

    public void SetInfo(SkuInfo info)
    {
        SkuInfo = info;
        string price = Reg.PlatformAPI.GetSkuPrice(SkuInfo.Sku);
        // An empty platform price falls back to the stored one, so 2.99 shows as "$ 2.99".
        if (string.IsNullOrEmpty(price)) {
            priceText.text = string.Format("$ {0:F2}", SkuInfo.Price);
        } else {
            priceText.text = price;
        }
    }

    #endregion

    #region ACT_FUNCS

    private void OnBuyClicked()
    {
        MonoSingleton<PaymentController>.Instance.GotoPayment(SkuInfo);
        SoundHelper.Button();
        Reg.PlatformAPI.ReportEvent("shop", "click", SkuInfo.Sku);
        UserBehaviorUtil.TrackUserBehavior("shop", "click", SkuInfo.Sku);
        FirebaseAnalyticsUtil.LogSkuClick(SkuInfo.Sku);
    }

    #endregion
}
