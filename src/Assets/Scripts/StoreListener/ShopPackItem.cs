/*
 * Shows one bundle product in the shop, with coin, hint and bomb counts, a title and an icon
 * chosen from the bundle name, and starts its purchase when either button is clicked; SetInfo must
 * run before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopPackItem : MonoBehaviour
{
    [SerializeField] public RectTransform MyTransform;

    [SerializeField] private Text title;
    [SerializeField] private Text priceText;
    [SerializeField] private Text coinsText;
    [SerializeField] private Text hintsText;
    [SerializeField] private Text bombsText;
    [SerializeField] private Image labelImg;
    [SerializeField] private Image iconImage;

    [SerializeField] private Button buyButton;
    [SerializeField] private Button button;

    /// <summary>
    /// Indexed by bundle in SetInfo: imageSprites needs at least six entries and labelSprites at
    /// least three.
    /// </summary>
    [SerializeField] private Sprite[] imageSprites;
    [SerializeField] private Sprite[] labelSprites;

    public SkuInfo SkuInfo { get; protected set; }

    #region MONO_BHV

    void Awake()
    {
        // Both buttons lead to the same purchase handler.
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
        // Falls back to the stored price when the platform returns none, so 9.99 shows as "$
        // 9.99".
        if (string.IsNullOrEmpty(price)) {
            priceText.text = string.Format("$ {0:F2}", SkuInfo.Price);
        } else {
            priceText.text = price;
        }

        coinsText.text = string.Format("{0}", SkuInfo.Coins);
        hintsText.text = string.Format("{0}", SkuInfo.Hints);
        bombsText.text = string.Format("{0}", SkuInfo.Bombs);
        // The bundle name doubles as the title.
        title.text = string.Format("{0}", SkuInfo.Bonus);

        // The bundle name picks the art: Beginner's, Super and VIP get a label sprite, the others
        // hide the label; any other name leaves icon and label as they were.
        if (SkuInfo.Bonus.Equals("Beginner's Bundle")) {
            labelImg.gameObject.SetActive(true);
            labelImg.sprite = labelSprites[0];
            iconImage.sprite = imageSprites[0];
        } else if (SkuInfo.Bonus.Equals("Big Bundle")) {
            labelImg.gameObject.SetActive(false);
            iconImage.sprite = imageSprites[1];
        } else if (SkuInfo.Bonus.Equals("Super Bundle")) {
            labelImg.gameObject.SetActive(true);
            labelImg.sprite = labelSprites[1];
            iconImage.sprite = imageSprites[2];
        } else if (SkuInfo.Bonus.Equals("Mega Bundle")) {
            labelImg.gameObject.SetActive(false);
            iconImage.sprite = imageSprites[3];
        } else if (SkuInfo.Bonus.Equals("Giant Bundle")) {
            labelImg.gameObject.SetActive(false);
            iconImage.sprite = imageSprites[4];
        } else if (SkuInfo.Bonus.Equals("VIP Bundle")) {
            labelImg.gameObject.SetActive(true);
            labelImg.sprite = labelSprites[2];
            iconImage.sprite = imageSprites[5];
        }
    }

    #endregion

    #region ACT_FUNCS

    private void OnBuyClicked()
    {
        // Payment starts before the sound and the three click reports.
        MonoSingleton<PaymentController>.Instance.GotoPayment(SkuInfo);
        SoundHelper.Button();
        Reg.PlatformAPI.ReportEvent("shop", "click", SkuInfo.Sku);
        UserBehaviorUtil.TrackUserBehavior("shop", "click", SkuInfo.Sku);
        FirebaseAnalyticsUtil.LogSkuClick(SkuInfo.Sku);
    }

    #endregion
}
