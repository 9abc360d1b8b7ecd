/*
 * Builds a scrolling shop from all SKU infos, picking an item prefab for each SKU. It then appends
 * a watch-ad item and a new-idea item. Initialize registers dispatcher listeners by method name
 * for coin changes, payments and the shop rewarded ad, and WillClose removes the same six. The
 * rewarded-ad flow spans three events: clicking plays the video, the rewarded event sets
 * isAdReward, and the closed event grants 25 coins only when that flag is set. A coin change plays
 * a flying-diamond animation toward the coin counter.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopDialog : DialogBase<DialogContext> {
  [SerializeField] private ScrollRect scrollRect;
  [SerializeField] private Button closeButton;
  [SerializeField] private ShopItem itemPrefab;
  [SerializeField] private ShopWatchAd watchAdPrefab;
  [SerializeField] private ShopPackItem shopPackItemPrefab;
  [SerializeField] private ShopRemoveItem shopRemoveItemPrefab;
  [SerializeField] private NewIdeaItem newIdeaItemPrefab;
  [SerializeField] private ShopUnlockAllLeveItem unlockAllLevelItemPrefab;
  [SerializeField] private GameObject target;
  [SerializeField] private Image flyDiamondsImage;
  [SerializeField] protected UnityEngine.UI.VerticalLayoutGroup verticalLayoutGroup;

  /// <summary>
  /// These lists hold the spawned rows so later events can reach them. Payments, for example,
  /// toggle shopRemoveItem.
  /// </summary>
  private List<ShopItem> shopItems;
  private List<ShopPackItem> shopPackItems;
  private ShopWatchAd shopWatchAdItem;
  private ShopRemoveItem shopRemoveItem;
  private NewIdeaItem newIdeaItem = null;
  private ShopUnlockAllLeveItem shopUnlockAllLeveItem;
  /// <summary>
  /// Set only by the ShopAdRewarded event and consumed by ShopAdClosed. This keeps closing an ad
  /// early from paying out.
  /// </summary>
  private bool isAdReward = false;
  public override DialogType DialogType {
    get { return DialogType.ShopDialog; }
  }

  public override void Initialize(DialogContext context) {
    base.Initialize(context);

    UpdateView();
    InitAdItem();
    InitNewIdeaItem();

    closeButton.onClick.AddListener(OnCloseClicked);

    // Handlers are found by method name, so renaming a handler below breaks its event silently
    // unless both registration lists change too.
    Reg.EventDispatcher.AddEventListener(AppEventType.CoinCountChanged, "OnDiamondsChanged", this, false);
    Reg.EventDispatcher.AddEventListener(AppEventType.PaymentSucceed, "OnPaymentSucceed", this, false);
    Reg.EventDispatcher.AddEventListener(AppEventType.PaymentFailed, "OnPaymentFailed", this, false);
    Reg.EventDispatcher.AddEventListener(AppEventType.ShopAdLoaded, "OnShopAdLoaded", this, false);
    Reg.EventDispatcher.AddEventListener(AppEventType.ShopAdRewarded, "OnShopAdRewarded", this, false);
    Reg.EventDispatcher.AddEventListener(AppEventType.ShopAdClosed, "OnShopAdClosed", this, false);

    Reg.PlatformAPI.ReportEvent("shop", "show", string.Empty);
    FirebaseAnalyticsUtil.recordUserBehavior("Store_show");
  }

  protected override void DoOpenAction() {
  }
    
  private void UpdateView() {
    shopItems = new List<ShopItem>();
    shopPackItems = new List<ShopPackItem>();
    List<SkuInfo> skuInfos = SkuManager.GetAllSkuInfos();
    // Ad-free users get no remove-ads row, so shopRemoveItem stays null for them.
    bool show = true;
    if (Reg.PlatformAPI.IsAdFreeUser()){
      show = false;
    }
    // Checks run in order: pack banner, remove-ads SKU, then unlock-all only while that strategy
    // is disabled. Anything else, including an unlock-all SKU when the strategy is enabled,
    // becomes a plain ShopItem. Rows are appended in SKU order.
    foreach (SkuInfo info in skuInfos) {
      if (SkuManager.IsShopPackItem(info.Banner)) {
        var shopPackItem = Instantiate(shopPackItemPrefab);
        shopPackItem.MyTransform.SetParent(scrollRect.content ,false);
        shopPackItem.SetInfo(info);
        shopPackItems.Add(shopPackItem);
      } else if (SkuManager.IsRemoveADUnit(info.Sku)) {
        if (show) {
          var shopRemoveItem = Instantiate(shopRemoveItemPrefab);
          shopRemoveItem.MyTransform.SetParent(scrollRect.content ,false);
          shopRemoveItem.SetInfo(info);
          this.shopRemoveItem = shopRemoveItem;
        }
      } else if (SkuManager.IsUnlockAllLevelsItem(info.Banner) && !UserStrategy.IsUnlockAllLevelsEnable()) {
        var unlockAllLevelItem = Instantiate(unlockAllLevelItemPrefab);
        unlockAllLevelItem.MyTransform.SetParent(scrollRect.content ,false);
        unlockAllLevelItem.SetInfo(info);
        shopUnlockAllLeveItem = unlockAllLevelItem;
      } else {
        var shopItem = Instantiate(itemPrefab);
        shopItem.MyTransform.SetParent(scrollRect.content ,false);
        shopItem.SetInfo(info);
        shopItems.Add(shopItem);
      }
    }
  }

  private void InitAdItem() {
    shopWatchAdItem = Instantiate(watchAdPrefab);
    shopWatchAdItem.gameObject.SetActive(true);
    shopWatchAdItem.transform.SetParent(scrollRect.content, false);
    // The click callback clears any stale reward flag before trying to play the ad.
    shopWatchAdItem.SetData(() => {
      isAdReward = false;
      OnShopAdClicked();
    });
    // An ad that isn't loaded is requested here. If it still isn't ready to show, the button is
    // hidden and loading is requested again. OnShopAdLoaded shows the button later.
    if (!AppHintRewardAd.ShopAd.IsLoaded()) {
      Reg.PlatformAPI.PrintLog("shop loadad");
      AppHintRewardAd.ShopAd.LoadAd();
    }
    bool canWatchAd = AppHintRewardAd.ShopAd.IsLoadedWhenShow();
    Reg.PlatformAPI.PrintLog("shop canWatchAd " + canWatchAd);
    if(canWatchAd) {
      shopWatchAdItem.ShowButton();
    } else {
      shopWatchAdItem.HideButton();
      Reg.PlatformAPI.PrintLog("shop LoadAd");
      AppHintRewardAd.ShopAd.LoadAd();
    }
  }

  private void InitNewIdeaItem() {
    var newIdeaItem = Instantiate(newIdeaItemPrefab);
    newIdeaItem.transform.SetParent(scrollRect.content, false);
  }

  protected override void WillClose() {
    scrollRect.onValueChanged.RemoveAllListeners();
    closeButton.onClick.RemoveAllListeners();


    // Removals mirror the registrations in Initialize exactly, so no listener outlives the dialog.
    Reg.EventDispatcher.RemoveEventListener(AppEventType.CoinCountChanged, "OnDiamondsChanged", this, false);
    Reg.EventDispatcher.RemoveEventListener(AppEventType.PaymentSucceed, "OnPaymentSucceed", this, false);
    Reg.EventDispatcher.RemoveEventListener(AppEventType.PaymentFailed, "OnPaymentFailed", this, false);
    Reg.EventDispatcher.RemoveEventListener(AppEventType.ShopAdLoaded, "OnShopAdLoaded", this, false);
    Reg.EventDispatcher.RemoveEventListener(AppEventType.ShopAdRewarded, "OnShopAdRewarded", this, false);
    Reg.EventDispatcher.RemoveEventListener(AppEventType.ShopAdClosed, "OnShopAdClosed", this, false);
    base.WillClose();
  }

  private void OnCloseClicked() {
    SoundHelper.Button();

    Close();
    FirebaseAnalyticsUtil.recordUserBehavior("Store_close");
  }

  private void OnRemoveAdClicked () {
    Reg.PlatformAPI.BuyCoin("no_ads");
    FirebaseAnalyticsUtil.recordUserBehavior("Store_noads");
  }

  private void OnDiamondsChanged(AppEvent<int> evt) {
    AddDiamondAnim(evt);
  }
  private void OnPaymentSucceed (AppEvent<string> evt) {
    // After any successful payment, the remove-ads row hides if the user has become ad-free.
    if (shopRemoveItem != null) {
      shopRemoveItem.gameObject.SetActive (!Reg.PlatformAPI.IsAdFreeUser());
    }
  }
  private void OnPaymentFailed(AppEvent<string> evt) {
  }

  private void OnShopAdClicked() {
    SoundHelper.Button();
    isAdReward = false;
    // When the ad is ready, the button is hidden so it can't be tapped twice while the video
    // plays. It only returns through OnShopAdLoaded.
    if (AppHintRewardAd.ShopAd.IsLoadedWhenShow()) {
      shopWatchAdItem.HideButton();
      VideoController.Instance.TryLookVideo("shopad");
      Reg.PlatformAPI.ReportEvent ("shop", "watch_ad", "1");
      UserBehaviorUtil.TrackUserBehavior("shop", "watch_ad", string.Empty);
      
      FirebaseAnalyticsUtil.recordUserBehavior("Store_200_btn_click");
    }
    else {
      DialogManager.ShowToast ("Ads Not Ready", null);
      Reg.PlatformAPI.ReportEvent ("shop", "watch_ad", "0");

    }
  }

  private void OnShopAdLoaded(AppEvent evt) {
    Reg.PlatformAPI.PrintLog("shop OnShopAdLoaded");
    shopWatchAdItem.ShowButton();
  }
  
  private void OnShopAdRewarded(AppEvent evt) {
    isAdReward = true;
  }

  private void OnShopAdClosed(AppEvent evt) {
    // Pays 25 coins at most once per rewarded view, then clears the flag. The resulting coin
    // change triggers the diamond animation.
    if (isAdReward) {
      CurrencyManager.AddCoins(25, true);
      isAdReward = false;
    }
  }

  private void AddDiamondAnim(AppEvent<int> evt) {
    // Without the image template or the target parent, the dialog closes instead of animating.
    if (null == flyDiamondsImage || null == target) {
      CloseImmediate();
      return;
    }
    
    
    int diamonds = evt.Data;
    Vector3 endPosition = CoinCanvas.GetCoinPosition();
    Sequence seq = DOTween.Sequence();
    seq.AppendInterval(0.01f);
    // The number of flying diamonds comes from UserStrategy, not directly from the coin amount.
    int animCoins = UserStrategy.CalculateAnimDiamond(evt.Data);
    float betweenTime = 0.07f;
    float moveDuration = 0.05f;
    for (int i = 1; i < animCoins + 1; ++i) {
      Image diamondAnimObj = Instantiate(flyDiamondsImage);
      diamondAnimObj.transform.SetParent(target.transform);
      diamondAnimObj.transform.localScale = Vector3.zero;
      // Each copy starts invisible at zero scale, with a random tilt of ±30° and a random offset
      // within 0.5 units.
      diamondAnimObj.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-30.0f, 30.0f));
      diamondAnimObj.transform.position += (Vector3)UnityEngine.Random.insideUnitCircle * 0.5f;
      UnityUtil.SetAlpha(diamondAnimObj, 0);
      diamondAnimObj.gameObject.SetActive(true);

      Sequence subSeq = DOTween.Sequence();
      subSeq.Append(diamondAnimObj.transform.DOScale(1.2f, moveDuration + 0.05f).SetEase(Ease.OutBack));
      subSeq.Join(diamondAnimObj.DOFade(1, moveDuration));
      // The wait shrinks with i. For three diamonds, the waits are 0.39, 0.22 and 0.05 s and the
      // start delays are 0.07, 0.14 and 0.21 s. Flights therefore begin at about 0.56, 0.46 and
      // 0.36 s, so later-spawned diamonds fly first.
      subSeq.AppendInterval(moveDuration * animCoins + betweenTime * (animCoins - i) + (animCoins - 1 - i) * 0.1f);
      subSeq.Append(diamondAnimObj.transform.DOMove(endPosition, 0.4f).SetEase(Ease.InBounce));
      subSeq.Join(diamondAnimObj.transform.DOScale(Vector3.one, 0.4f));
      // Each copy destroys itself after reaching the counter. The null check covers copies already
      // destroyed with their parent.
      subSeq.OnComplete(delegate {
        if (null != diamondAnimObj) {
          GameObject.Destroy(diamondAnimObj.gameObject);
        }
      });

      seq.Join(subSeq.SetDelay(i * betweenTime));
    }
    // The collect sound plays once at 0.8 s, and only for a positive amount.
    seq.InsertCallback(0.8f, delegate {
      if (diamonds > 0) {
        SoundHelper.Collect();
      }
    });
    // Unscaled time keeps the animation running even when Time.timeScale is zero.
    seq.SetUpdate(true);
  }

}
