/*
 * Shows a base coin reward with an offer to multiply it by watching a rewarded video. Initialize
 * reads the coins and multiplier from the context, fills the texts, and enables the watch button
 * only if the LuckySpin video is already loaded. It subscribes to the LuckySpinRewarded and
 * LuckySpinClosed events, and WillClose unsubscribes them. A rewarded event only sets a flag; the
 * later closed event closes the dialog and, if the flag is set, grants coins times multiplier. The
 * close button grants only the base coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdRewardDialog : DialogBase<AdRewardDialogContext>
{
    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private Button watchAdButton;

    [SerializeField]
    private Image videoImage;

    [SerializeField]
    private Image videoLoadingImage;

    [SerializeField]
    private Text tipText;

    [SerializeField]
    private Text bonusText;

    /// <summary>
    /// Base amount; the video payout is coins * multiplier, e.g. 50 coins at X3 gives 150.
    /// </summary>
    private int coins = 0;
    private int multiplier;
    /// <summary>
    /// Set by the rewarded event and cleared when the closed handler consumes it, so each rewarded
    /// event pays out at most once.
    /// </summary>
    private bool isRewarded = false;
    private bool shouldLaunchLuckySpin = false;

    public override DialogType DialogType
    {
        get
        {
            return DialogType.AdRewardDialog;
        }
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        this.coins = this.dialogContext.Coins;
        this.multiplier = this.dialogContext.Multiplier;
        this.tipText.text = string.Format("GET X{0}", this.multiplier);
        this.bonusText.text = string.Format("{0}", this.coins);
        this.closeButton.onClick.AddListener(OnCloseClicked);
        this.watchAdButton.onClick.AddListener(OnWatchAdClicked);
        // Readiness is checked only once, here; the button and the loading image keep this state
        // while the dialog stays open.
        bool isVideoLoaded = AppHintRewardAd.LuckySpin.IsLoaded();
        this.watchAdButton.interactable = isVideoLoaded;
        this.videoImage.gameObject.SetActive(isVideoLoaded);
        this.videoLoadingImage.gameObject.SetActive(!isVideoLoaded);
        // Handlers are bound by method name, so these strings must match the handler methods and
        // the strings used in WillClose.
        Reg.EventDispatcher.AddEventListener(AppEventType.LuckySpinRewarded, "OnLuckySpinRewarded", this, false);
        Reg.EventDispatcher.AddEventListener(AppEventType.LuckySpinClosed, "OnLuckySpinClosed", this, false);
    }

    protected override void WillClose()
    {
        this.closeButton.onClick.RemoveAllListeners();
        this.watchAdButton.onClick.RemoveAllListeners();
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LuckySpinRewarded, "OnLuckySpinRewarded", this, false);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LuckySpinClosed, "OnLuckySpinClosed", this, false);
        base.WillClose();
    }

    private void OnCloseClicked()
    {
        this.Close();
        // 关闭后进行领取动画
        AddCoinsAnimate.AddCoins(this.coins);

    }

    private void OnWatchAdClicked()
    {
    }

    void OnLuckySpinRewarded(AppEvent evt)
    {
        this.isRewarded = true;
    }

    void OnLuckySpinClosed(AppEvent evt)
    {
        Close();
        // The payout waits for the closed event because the rewarded event alone does not grant
        // anything.
        if (this.isRewarded)
        {
            this.isRewarded = false;
            AddCoinsAnimate.AddCoins(this.coins*this.multiplier);
        }
    }

    void OnLuckySpinNotifyVideoRewarded(AppEvent evt)
    {
        this.isRewarded = true;
    }

    void OnLuckySpinNotifyVideoClosed(AppEvent evt)
    {
        Close();
        if (this.isRewarded)
        {
            this.isRewarded = false;
            AddCoinsAnimate.AddCoins(this.coins*this.multiplier);
        }
    }
}
