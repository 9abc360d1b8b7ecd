/*
 * Lucky-spin dialog: the highlight steps around a ring of eight reward cells and slows down until
 * it stops on a target picked in advance by weighted chance. The first spin starts as soon as the
 * dialog opens. After that reward, a second spin can be earned by watching a rewarded ad, and it
 * starts only when the ad closes after its reward event. Won cells and the smallest coin pack have
 * their weight set to zero, so the weighted draw skips them on the second spin. Timing uses real
 * time and unscaled tweens, so the dialog keeps animating while game time is paused.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SpinRewardDialog : DialogBase<SpinRewardDialogContext> {
  [SerializeField] protected RectTransform dialogContainer;
  [SerializeField] private Button spinButton;
  [SerializeField] private Button spinOK;
  [SerializeField] private Image loadingImage;
  [SerializeField] private Image videoIconImage;
  [SerializeField] private Transform contentTransform;
  [SerializeField] private SpinRewardItem itemPrefab;

  private List<SpinRewardItemValue> itemValues;
  private List<SpinRewardItem> items;
  private static float DURATION = 0.08f;
  /// <summary>
  /// Index of the empty placeholder in the middle of the nine items; it is never highlighted.
  /// </summary>
  private static int CenterIndex = 4;
  private float lastTime;
  private int selectedItemIndex = -1;
  private int selectedSortItemIndex = -1;
  private int spinTargetIndex = -1;
  private float switchDuration = DURATION;
  private int switchCount;
  private bool isSpinning;
  private int spinTimes;
  private bool isRewarded;
  bool isFreeSpinGot;
  /// <summary>
  /// Order in which the highlight visits the eight non-center items. selectedSortItemIndex is a
  /// position in this list, and selectedItemIndex is the item index it maps to.
  /// </summary>
  List<int> indexSortList = new List<int> {
    0,
    1,
    2,
    5,
    8,
    7,
    6,
    3,
  };

  public override DialogType DialogType => DialogType.SpinRewardDialog;

  public override void Initialize(DialogContext context) {
    base.Initialize(context);

    GenerateItemValues();
    GenerateItems();

    dialogContainer.localScale = Vector3.forward;
    var seq = DOTween.Sequence();
    seq.Append(dialogContainer.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
    seq.SetUpdate(true);

    lastTime = Time.realtimeSinceStartup;
    Spin();

    // Handlers are registered by name on this instance; the dispatcher finds these private methods
    // because it also searches non-public members.
    Reg.EventDispatcher.AddEventListener(AppEventType.LevelClearLoaded, "OnVideoLoaded", this);
    Reg.EventDispatcher.AddEventListener(AppEventType.LevelClearRewarded, "OnVideoReward", this);
    Reg.EventDispatcher.AddEventListener(AppEventType.LevelClearClosed, "OnVideoClosed", this);

    if (!AppHintRewardAd.LevelClear.IsLoaded()) {
      AppHintRewardAd.LevelClear.LoadAd();
    }
  }
  bool isclosed;
  protected override void WillClose() {
    Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearLoaded, "OnVideoLoaded", this);
    Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearRewarded, "OnVideoReward", this);
    Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearClosed, "OnVideoClosed", this);
    // Marks the dialog closed, so reward callbacks that fire later leave the UI alone.
    isclosed = true;
    base.WillClose();
  }

  private void Update() {
    if (!isSpinning) {
      // Keeps lastTime current while idle, so the first step of a new spin waits a full interval.
      lastTime = Time.realtimeSinceStartup;
      return;
    }

    float time = Time.realtimeSinceStartup - lastTime;
    if (time >= switchDuration) {
      SelectItem(selectedSortItemIndex + 1);
      lastTime = Time.realtimeSinceStartup;

      // Trace: the k-th step sees switchCount k-1. From step 26, each step waits 0.025 s longer
      // than the one before. From step 36, the spin stops as soon as the highlight is on the
      // target, and with eight cells that happens by step 43 at the latest.
      if (switchCount > 24) {
        switchDuration += 0.025f;
      }

      if (switchCount > 34) {
        if (selectedItemIndex == spinTargetIndex) {
          isSpinning = false;
          OnSpinStopped();
        }
      }

      switchCount++;
    }
  }

  private void GenerateItemValues() {
    this.itemValues = new List<SpinRewardItemValue>
            {
                  new SpinRewardItemValue {itemType = SpinRewardItemType.CoinPack, itemValue = 5, chance = 2},
                  new SpinRewardItemValue {itemType = SpinRewardItemType.CoinPack,  itemValue = 100, chance = 3},
                  new SpinRewardItemValue {itemType = SpinRewardItemType.CoinPack,  itemValue = 20,  chance = 10},
                  new SpinRewardItemValue {itemType = SpinRewardItemType.CoinPack,  itemValue = 30,  chance = 40},
                  new SpinRewardItemValue {itemType = SpinRewardItemType.CoinPack,  itemValue = 40,  chance = 25},
                  new SpinRewardItemValue {itemType = SpinRewardItemType.CoinPack,  itemValue = 50, chance = 12},
                  new SpinRewardItemValue {itemType = SpinRewardItemType.CoinPack,  itemValue = 70, chance = 8},
                  new SpinRewardItemValue {itemType = SpinRewardItemType.Random,     itemValue = 1, chance = 0},
            };
    // The list is shuffled before the placeholder is inserted, so the empty cell always stays at
    // CenterIndex.
    CollectionHelper.Shuffle(itemValues);

    SpinRewardItemValue emptyItemValue = new SpinRewardItemValue {
      itemType = SpinRewardItemType.Empty,
      itemValue = 0,
      chance = 0,
    };
    this.itemValues.Insert(CenterIndex, emptyItemValue);
  }

  private void RemoveSmallCoinsChance() {
    for (var i = 0; i < itemValues.Count; i++) {
      var itemValue = itemValues[i];
      // Only coin packs worth 10 or less (here the 5-coin pack) lose their weight, and the changed
      // value is written back into the list.
      if (itemValue.itemType == SpinRewardItemType.CoinPack && itemValue.itemValue <= 10) {
        itemValue.chance = 0;
        itemValues[i] = itemValue;
      }
    }
  }

  private void GenerateItems() {
    this.items = new List<SpinRewardItem>();
    for (int i = 0; i < itemValues.Count; i++) {
      SpinRewardItemValue itemValue = itemValues[i];

      SpinRewardItem item = Instantiate(itemPrefab, contentTransform);
      if (itemValue.itemType == SpinRewardItemType.EscapeObject) {
        item.SetItemValue(itemValue);
      }
      else {
        item.SetItemValue(itemValue);
      }

      this.items.Add(item);
    }
  }

  private void SelectItem(int index) {
    this.selectedSortItemIndex = index % indexSortList.Count;
    this.selectedItemIndex = indexSortList[selectedSortItemIndex];
    for (int i = 0; i < items.Count; i++) {
      if (i == CenterIndex) {
        continue;
      }

      items[i].SetHilightShowing(i == selectedItemIndex);
    }
  }

  private void SpinToItem(int index) {
    switchCount = 0;
    spinTargetIndex = index;
    switchDuration = DURATION;
    isSpinning = true;
  }

  private void OnSpinStopped() {
    items[selectedItemIndex].SetSelected();

    // The reward is granted half a second after the stop, in real time.
    Timer.ScheduleRealtime(0.5f, GetReward, this);
    var value = selectedItemIndex.ToString();
    Reg.PlatformAPI.ReportEvent("spinreward", "stop", value);
  }

  private void Spin() {
    spinButton.gameObject.SetActive(false);

    int targetIndex = 0;
    float totalChance = 0f;
    foreach (var itemValue in this.itemValues) {
      totalChance = totalChance + itemValue.chance;
    }

    // Weighted draw. Suppose the weights in shuffled order are 40, 25 and so on, and the roll is
    // 47.3: the first cell fails and leaves 7.3, which falls under 25, so the second cell wins.
    // The starting weights sum to 100. The empty cell is skipped, and if every weight is zero the
    // target stays at index 0.
    float random = Random.Range(0f, totalChance);
    for (int i = 0; i < this.itemValues.Count; i++) {
      var itemValue = itemValues[i];
      if (itemValue.itemType == SpinRewardItemType.Empty) {
        continue;
      }

      if (random < itemValue.chance) {
        targetIndex = i;
        break;
      }
      else {
        random = random - itemValue.chance;
      }
    }

    spinTimes++;
    SpinToItem(targetIndex);
  }

  public void OnSpinClicked() {
    // When an ad is ready, this resets the current cell and drops small rewards before the ad
    // plays. The spin itself waits for OnVideoClosed after a reward event.
    bool isLoad = AppHintRewardAd.LevelClear.IsLoadedWhenShow();
    if (isLoad) {
      items[selectedItemIndex].Reset();
      RemoveSmallCoinsChance();
      isRewarded = false;
      VideoController.Instance.TryLookVideo("level_clear");
    }
    else {
      DialogManager.ShowToast("Ads Not Ready!");
    }

    var value = isLoad.ToString();
    Reg.PlatformAPI.ReportEvent("spinreward", "click_spin_again", value);
    FirebaseAnalyticsUtil.recordUserBehavior("Luckyspin_spinagain");
  }

  private void GetReward() {
    SpinRewardItemValue itemValue = itemValues[selectedItemIndex];
    // The won cell's weight is zeroed, so the next weighted draw skips it.
    itemValue.chance = 0;
    itemValues[selectedItemIndex] = itemValue;

    var isDelayClose = false;
    // spinTimes is 1 after the opening spin and 2 after the ad spin, so only the first reward
    // offers another spin.
    var canSpinAgain = spinTimes < 2;
    var seq = DOTween.Sequence();
    seq.AppendInterval(1);

    switch (itemValue.itemType) {
      case SpinRewardItemType.CoinPack:
        // After the last coin reward, the OK button appears instead of the dialog closing on its
        // own.
        if (!canSpinAgain) {
          isDelayClose = true;
        }

        AddCoinsAnimate.AddCoins(itemValue.itemValue, () => {
          AfterGetReward(canSpinAgain, isDelayClose);
        });
        break;

      case SpinRewardItemType.EscapeObject:
        BoostObject boostObject = GiftManager.Instance.GetboostObjectbyId(itemValue.itemValue);
        DialogManager.ShowDialog(DialogType.GiftRemindDialog, new GiftRemindDialogContext {
          BoostObject = boostObject
        }, DialogShowOption.STACK);

        // Extends the boost through a level number. It counts from the stored end if that has not
        // passed, otherwise from the current level. For example, at level 10 with a stored end of
        // 5 and 3 days, the result is 12; with a stored end of 12 it becomes 15.
        var until = CPlayerPrefs.GetInt("boost_until_day", 0);
        if (GameData.CurrentLevel <= until) {
          CPlayerPrefs.SetInt("boost_until_day", until + boostObject.days);
        }
        else {
          CPlayerPrefs.SetInt("boost_until_day", GameData.CurrentLevel - 1 + boostObject.days);
        }

        AfterGetReward(canSpinAgain, isDelayClose);
        break;
    }
  }

  void AfterGetReward(bool canSpinAgain, bool isDelayClose) {
    // Coin animations complete asynchronously and may finish after the dialog has closed.
    if (isclosed) {
      return;
    }
    if (canSpinAgain) {
      spinButton.gameObject.SetActive(true);
      var isLoad = AppHintRewardAd.LevelClear.IsLoadedWhenShow();
      // If no ad is ready yet, the button stays disabled behind the loading image until
      // OnVideoLoaded enables it.
      spinButton.interactable = isLoad;
      loadingImage.gameObject.SetActive(!isLoad);
      videoIconImage.gameObject.SetActive(isLoad);
      Reg.PlatformAPI.ReportEvent("spinreward", "show_spin_again", isLoad.ToString());
    }
    else if (isDelayClose) {
      spinOK.gameObject.SetActive(true);
    }
    else {
      Close();
    }
  }

  void OnVideoLoaded(AppEvent evt) {
    if (spinButton.gameObject.activeSelf) {
      spinButton.interactable = true;
      loadingImage.gameObject.SetActive(false);
      videoIconImage.gameObject.SetActive(true);

      Reg.PlatformAPI.ReportEvent("spinreward", "show_spin_again", "wait_loaded");
    }
  }

  void OnVideoReward(AppEvent evt) {
    isRewarded = true;
  }

  void OnVideoClosed(AppEvent evt) {
    if (isRewarded) {
      // The flag is cleared first, so a repeated close event cannot start another spin.
      isRewarded = false;
      Spin();
    }
  }

  /// <summary>
  /// Always returns false; the OK and close buttons call Close directly.
  /// </summary>
  public override bool Closable() {
    return false;
  }

  public void OnSpinOkClicked()
  {
    Close();
    FirebaseAnalyticsUtil.recordUserBehavior("Luckyspin_ok");
  }

  public void OnCloseBtnClicked() {
    Close();
    FirebaseAnalyticsUtil.recordUserBehavior("Luckyspin_close");
  }
}
