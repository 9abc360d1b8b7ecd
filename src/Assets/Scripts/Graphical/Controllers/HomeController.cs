/*
 * Runs the home screen. Initialize starts a looping tap-to-start fade, wires the buttons, and
 * applies the background music setting. It may also show a one-time welcome coin dialog and
 * subscribes to ShowFloatIAPGuide to reveal the special offer entry. Dispose removes the button
 * listeners and that subscription, while OnDestroy only kills the fade. The Play, Settings and
 * Shop handlers open the game scene or stacked dialogs and log analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HomeController : SceneBaseController
{
    [SerializeField] private Button playButton;
    [SerializeField] private Button settingsButton;
    [SerializeField] private Button shopButton;
    [SerializeField] private Text tapToStartText;

    [SerializeField] private GameObject specialOffEntry;

    private Sequence tweener;

    public override void Initialize(SceneContext context)
    {
        base.Initialize(context);

        Reg.PlatformAPI.HidePlatformSplash();

        TextAnimation();

        RegisterUIEvents();

        if (GameOptions.Instance.IsBgMusicOn)
        {
            SoundHelper.StartWordBackground();
        }
        else
        {
            SoundHelper.StopBackgound();
        }

        // The flag is set as soon as the dialog is shown, so later Initialize calls skip it while
        // the flag stays set.
        if (!Reg.isWelcomRewardClaimed)
        {
            if (Reg.PlatformAPI.IsShowWelcomReward())
            {
                DialogManager.ShowDialog(
                    DialogType.FreeCoinsClamDialog, 
                    new FreeCoinsClamDialogContext
                    {
                        coins = 25,
                        type = FreeCoinsType.Welcomback
                    }, 
                    DialogShowOption.STACK);

                Reg.isWelcomRewardClaimed = true;
            }
        }

        // The entry starts visible only inside the IAP guide window; the ShowFloatIAPGuide event
        // can switch it on later.
        specialOffEntry.SetActive(IapStrategy.IsInIAPGuideShowTime());
        // The same event, name and owner are passed to RemoveEventListener in UnRegisterUIEvents.
        Reg.EventDispatcher.AddEventListener(AppEventType.ShowFloatIAPGuide, "ShowFloatIAPGuide", this);

        Reg.PlatformAPI.RequestNotificationOnLevelStart(GameData.MaxPassedLevel);

        // A login is logged only on the first home visit, while Reg.IsFirstEnterHomePage is still
        // set.
        if (Reg.IsFirstEnterHomePage)
        {
            RemoteAnalytics.LogLogin();
            Reg.IsFirstEnterHomePage = false;
        }
    }

    public override void Dispose()
    {
        UnRegisterUIEvents();
        base.Dispose();
    }

    private void OnDestroy()
    {
        tweener.Kill();
        tweener = null;
    }

    private void Start()
    {
        ApplicationStart.Instance.TryCheck();
    }

    private void RegisterUIEvents()
    {
        // The play listener is attached only after a scheduled 0.8 s delay, so Play clicks before
        // then do nothing. This is passed as the timer's owner.
        Timer.Schedule(0.8f, () =>
        {
            playButton.onClick.AddListener(OnPlayClicked);
        }, this);
        settingsButton.onClick.AddListener(OnSettingClicked);
        shopButton.onClick.AddListener(OnShopClicked);
    }

    private void UnRegisterUIEvents()
    {
        // RemoveAllListeners also clears any listeners other code attached to these buttons.
        playButton.onClick.RemoveAllListeners();
        settingsButton.onClick.RemoveAllListeners();
        shopButton.onClick.RemoveAllListeners();

        Reg.EventDispatcher.RemoveEventListener(AppEventType.ShowFloatIAPGuide, "ShowFloatIAPGuide", this);
    }

    private void OnPlayClicked()
    {
        // Disabling the button stops a second click from starting another scene transition.
        playButton.interactable = false;

        SceneNavigator.GoGame(TransitionType.Blind);

        FirebaseAnalyticsUtil.recordUserBehavior("Home_start");
    }

    private void OnSettingClicked()
    {
        SoundHelper.DialogAppear();

        var context = new DialogContext("home");
        DialogManager.ShowDialog(DialogType.SettingsDialog, context, DialogShowOption.STACK);

        FirebaseAnalyticsUtil.recordUserBehavior("Home_head_setting");
    }

    private void OnShopClicked()
    {
        SoundHelper.Button();

        FirebaseAnalyticsUtil.recordUserBehavior("Home_head_coins");

        var context = new DialogContext("home");
        DialogManager.ShowDialog(DialogType.ShopDialog, context, DialogShowOption.STACK);

        Reg.PlatformAPI.ReportEvent("home_page", "click_shop", GameData.CurrentLevel.ToString());

        UserBehaviorUtil.TrackUserBehavior("home", "coin_shop", true);
    }

    protected override void GoBack()
    {
        SoundHelper.DialogAppear();

        var context = new DialogContext("home");
        DialogManager.ShowDialog(DialogType.QuitGameDialog, context, DialogShowOption.STACK);
    }

    private void TextAnimation()
    {
        tweener = DOTween.Sequence();
        // One cycle fades to 25% alpha over 1.7 s and back to full over 1.7 s. SetLoops(-1)
        // repeats the cycle until OnDestroy kills it.
        tweener.Append(tapToStartText.DOFade(0.25f, 1.7f).SetEase(Ease.OutSine));
        tweener.Append(tapToStartText.DOFade(1, 1.7f).SetEase(Ease.InSine));
        tweener.SetLoops(-1);
    }

    private void ShowFloatIAPGuide(AppEvent<int> evt)
    {
        specialOffEntry.SetActive(true);

        FirebaseAnalyticsUtil.recordUserBehavior("iap_float_btn_show");
        IapEvent.LogFloatShow();
    }
        
    void OnApplicationQuit()
    {
        UserBehaviour.Instance.RecordCurrentStatus();
    }

    private void OnApplicationPause(bool pause)
    {
        // Status is recorded when the app pauses, not when it resumes.
        if (pause)
        {
            UserBehaviour.Instance.RecordCurrentStatus();
        }
    }
}
