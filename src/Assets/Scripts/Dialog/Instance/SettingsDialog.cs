/*
 * A settings panel that flips persisted flags on the GameOptions singleton: background music,
 * button sound, haptics and notifications. After each flip it refreshes the paired on/off images
 * and records analytics. Other buttons open the quit, how-to-play, rate-us and gift-code dialogs
 * stacked above it, or call platform share and FAQ actions. Initialize shows the gift-code panel,
 * version text and current switch states and hooks the gift-code button. WillClose unhooks that
 * button. OnHide and OnRestore deactivate the panel and bring it back with a pop-in animation.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingsDialog : DialogBase<DialogContext> {
  [SerializeField] private GameObject openedBgMusicImage;
  [SerializeField] private GameObject closedBgMusicImage;
  [SerializeField] private GameObject openedButtonSoundImage;
  [SerializeField] private GameObject closedButtonSoundImage;
  [SerializeField] private GameObject openNotificationOnImage;
  [SerializeField] private GameObject closeNotificationOnImage;
  [SerializeField] private GameObject openIsHapticOnImage;
  [SerializeField] private GameObject closeIsHapticOnImage;
  [SerializeField] private Text VersionNameText;
  [SerializeField] private Image giftCodePanel;
  [SerializeField] private Button giftCodeButton;
  public override DialogType DialogType {
    get { return DialogType.SettingsDialog; }
  }

  public override void Initialize(DialogContext context) {
    // The gift-code panel and the 1697 view height are set before base.Initialize runs.
    giftCodePanel.gameObject.SetActive (true);
    viewRectTransform.sizeDelta = new Vector2 (viewRectTransform.sizeDelta.x, 1697);
    base.Initialize(context);
    // Notification images are set here and in their own click handler, because UpdateSwitcherState
    // does not cover them.
    openNotificationOnImage.SetActive (GameOptions.Instance.IsNotificationOn);
    closeNotificationOnImage.SetActive (!GameOptions.Instance.IsNotificationOn);
    ShowVersionName ();
    UpdateSwitcherState();
    giftCodeButton.onClick.AddListener(OnGiftCodeClicked);
  }

  protected override void WillClose() {
    giftCodeButton.onClick.RemoveAllListeners();
    base.WillClose();
  }

  public override void OnOpen () {
    base.OnOpen();
    Reg.PlatformAPI.ReportEvent("settingDialog", "show", string.Empty);
  }

  /// <summary>
  /// When the dialog is restored, it fades in over 0.15 s. Because Append is used, it then scales
  /// from (0.25, 0.3) to its original scale over 0.5 s with an OutBack overshoot, so the whole
  /// pop-in takes 0.65 s.
  /// </summary>
  public override void OnRestore() {
    gameObject.SetActive(true);
    canvasGroup.alpha = 0f;
    viewRectTransform.localScale = new Vector3(0.25f, 0.3f, 1f);
    Sequence st = DOTween.Sequence();
    st.Append(canvasGroup.DOFade(1f, 0.15f));
    st.Append(viewRectTransform.DOScale(originViewScaleValue, 0.5f).SetEase(Ease.OutBack));
    base.OnRestore();
  }

  public override void OnHide() {
    // Deactivating the object is what OnRestore undoes with SetActive(true).
    gameObject.SetActive(false);
    base.OnHide();
  }

  public void OnCloseClicked() {
    Close();
    SoundHelper.Button();
    Reg.PlatformAPI.ReportEvent("settingDialog", "close", string.Empty);
    UserBehaviorUtil.TrackUserBehavior("setting", "close", true);
    FirebaseAnalyticsUtil.recordUserBehavior("Setting_close");
  }

  /// <summary>
  /// Quit closes this dialog without animation before stacking the quit dialog. How-to-play uses
  /// the animated Close, and rate-us leaves settings open underneath.
  /// </summary>
  public void OnQuitClicked() {
    CloseImmediate();
    Reg.PlatformAPI.ReportEvent("settingDialog", "quit", string.Empty);

    DialogContext quitGameDialogContext = new DialogContext("settings");
    DialogManager.ShowDialog(DialogType.QuitGameDialog, quitGameDialogContext, DialogShowOption.STACK);

    UserBehaviorUtil.TrackUserBehavior("setting", "quit", true);
  }

  public void OnHowToPlayClicked() {
    Close();
    Reg.PlatformAPI.ReportEvent("settingDialog", "howplay", string.Empty);
    SoundHelper.DialogAppear();
    DialogContext context = new DialogContext("settings");
    DialogManager.ShowDialog(DialogType.HowToPlayDialog, context, DialogShowOption.STACK);
    UserBehaviorUtil.TrackUserBehavior("setting", "how_to_play", true);
  }

  public void OnRatingUsClicked() {
    Reg.PlatformAPI.ReportEvent("settingDialog", "rateus", string.Empty);
    SoundHelper.DialogAppear();
    RateUsDialogContext context = new RateUsDialogContext(null, "settings");
    DialogManager.ShowDialog(DialogType.RateUsDialog, context, DialogShowOption.STACK);
    UserBehaviorUtil.TrackUserBehavior("setting", "rate_us", true);
    FirebaseAnalyticsUtil.recordUserBehavior("Setting_rateus");
  }

  /// <summary>
  /// Music is the only switch that also acts at once, stopping or starting background audio. The
  /// other switches only store the flag.
  /// </summary>
  public void OnBgMusicSwitcherClicked() {
    if (GameOptions.Instance.IsBgMusicOn) {
      GameOptions.Instance.IsBgMusicOn = false;
      SoundHelper.StopBackgound();
      UserBehaviorUtil.TrackUserBehavior("setting", "music_off", true);
      FirebaseAnalyticsUtil.recordUserBehavior("Setting_music_off");
    } else {
      GameOptions.Instance.IsBgMusicOn = true;
      SoundHelper.StartWordBackground();
      UserBehaviorUtil.TrackUserBehavior("setting", "music_on", true);
      FirebaseAnalyticsUtil.recordUserBehavior("Setting_music_on");
    }
    // Here the click sound plays before the images refresh. In the other switches it plays after.
    SoundHelper.Button();
    UpdateSwitcherState();
  }

  public void OnBtnSoundSwitcherClicked() {
    if (GameOptions.Instance.IsBtnSoundOn) {
      GameOptions.Instance.IsBtnSoundOn = false;
      UserBehaviorUtil.TrackUserBehavior("setting", "sound_off", true);
      FirebaseAnalyticsUtil.recordUserBehavior("Setting_sound_off");
    } else {
      GameOptions.Instance.IsBtnSoundOn = true;
      UserBehaviorUtil.TrackUserBehavior("setting", "sound_on", true);
      FirebaseAnalyticsUtil.recordUserBehavior("Setting_sound_on");
    }
    UpdateSwitcherState();
    SoundHelper.Button();
  }

  public void OnHapticOnClicked() {
    if (GameOptions.Instance.IsHapticOn) {
      GameOptions.Instance.IsHapticOn = false;
      UserBehaviorUtil.TrackUserBehavior("setting", "is_haptic_off", true);
      FirebaseAnalyticsUtil.recordUserBehavior("Setting_vibrations_off");
    } else {
      GameOptions.Instance.IsHapticOn = true;
      UserBehaviorUtil.TrackUserBehavior("setting", "is_haptic_on", true);
      FirebaseAnalyticsUtil.recordUserBehavior("Setting_vibrations_on");
    }
    UpdateSwitcherState();
    SoundHelper.Button();
  }

  /// <summary>
  /// For each option exactly one of its two images is active, matching the current GameOptions
  /// flag.
  /// </summary>
  private void UpdateSwitcherState() {
    openedBgMusicImage.SetActive(GameOptions.Instance.IsBgMusicOn);
    closedBgMusicImage.SetActive(!GameOptions.Instance.IsBgMusicOn);
    openedButtonSoundImage.SetActive(GameOptions.Instance.IsBtnSoundOn);
    closedButtonSoundImage.SetActive(!GameOptions.Instance.IsBtnSoundOn);
    openIsHapticOnImage.SetActive(GameOptions.Instance.IsHapticOn);
    closeIsHapticOnImage.SetActive(!GameOptions.Instance.IsHapticOn);
  }

  public void OnShareButtonClicked() {
    Reg.PlatformAPI.ShareApp();
    UserBehaviorUtil.TrackUserBehavior("setting", "share", true);
    SoundHelper.DialogAppear();
    FirebaseAnalyticsUtil.recordUserBehavior("Setting_share");
  }

  public void OnFeedbackButtonClicked() {
    Reg.PlatformAPI.ShowFaq(1);
    UserBehaviorUtil.TrackUserBehavior("setting", "contact", true);
    SoundHelper.DialogAppear();
    FirebaseAnalyticsUtil.recordUserBehavior("Setting_feedback");
  }

  public void OnNotificationOnButtonClicked () {
    // The flag is toggled first, so the images and the analytics event both reflect the new value.
    GameOptions.Instance.IsNotificationOn = !GameOptions.Instance.IsNotificationOn;

    openNotificationOnImage.SetActive (GameOptions.Instance.IsNotificationOn);
    closeNotificationOnImage.SetActive (!GameOptions.Instance.IsNotificationOn);

    if (GameOptions.Instance.IsNotificationOn) {
      FirebaseAnalyticsUtil.recordUserBehavior("Setting_notification_on");
    } else {
      FirebaseAnalyticsUtil.recordUserBehavior("Setting_notification_off");
    }
  }
  
  private void ShowVersionName() {
    // The version shown comes from the platform layer at initialization and is not refreshed while
    // the dialog stays open.
    VersionNameText.text = string.Format("Version {0}", Reg.PlatformAPI.GetVersionName());
  }

  /// <summary>
  /// The gift-code dialog is stacked on top while settings stays open. This handler is attached in
  /// code, not public like the other handlers.
  /// </summary>
  private void OnGiftCodeClicked() {
    Reg.PlatformAPI.ReportEvent("settingDialog", "giftcode", string.Empty);
    SoundHelper.DialogAppear();
    DialogManager.ShowDialog(DialogType.GiftCodeDialog, new DialogContext("settings"), DialogShowOption.STACK);
    UserBehaviorUtil.TrackUserBehavior("setting", "gift_code", true);
    FirebaseAnalyticsUtil.recordUserBehavior("Setting_giftcode");
  }
}
