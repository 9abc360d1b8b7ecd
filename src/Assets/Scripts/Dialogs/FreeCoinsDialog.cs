/*
 * Offers free coins for watching a rewarded video, with a toggle backed by the
 * "is_clue_free_coin_show" preference. Opening resets that preference to false, and each toggle
 * change flips the stored value rather than writing the toggle's own state. The watch button
 * starts the video only if the FreeHint video is ready and otherwise shows a not-ready toast. The
 * dialog closes in both cases.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreeCoinsDialog : DialogBase
{
    public override DialogType DialogType
    {
        get { return DialogType.FreeCoinsDialog; }
    }

    [SerializeField]
    private Button affirmButton;

    [SerializeField]
    private Toggle toggle;

    [SerializeField]
    private Button closeButton;

    [SerializeField] private Image lightImage;
    
    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        // Because of this reset, the flips in OnToggleClicked start from false each time the
        // dialog opens.
        CPlayerPrefs.SetBool("is_clue_free_coin_show", false);
        closeButton.onClick.AddListener(OnCloseButtonClicked);
        affirmButton.onClick.AddListener(OnWatchADButtonClicked);
        // The lambda ignores the new toggle value; the stored flag matches the toggle only while
        // the toggle also starts unchecked.
        toggle.onValueChanged.AddListener((value) => OnToggleClicked());
        
        FirebaseAnalyticsUtil.recordUserBehavior("Play_freehint_firstguide_show");
    }

    protected override void WillClose()
    {
        base.WillClose();
        closeButton.onClick.RemoveAllListeners();
        affirmButton.onClick.RemoveAllListeners();
        toggle.onValueChanged.RemoveAllListeners();
    }

    void OnWatchADButtonClicked()
    {
        if(AppHintRewardAd.FreeHint.IsLoadedWhenShow())
        {
            // The counter is adjusted before the video is requested, once per click that finds a
            // ready video.
            MonoSingleton<FreeCoinRewardUtil>.Instance.AdjustCounterOnWatching();
            VideoController.Instance.TryLookVideo("free_coins");
            Reg.PlatformAPI.ReportEvent("game_page", "freehint", "click_success");
            FirebaseAnalyticsUtil.SendEvent("free_coin_click","");
            FirebaseAnalyticsUtil.recordUserBehavior("Play_freehint_firstguide_watch");
        }
        else
        {
            Reg.PlatformAPI.ShowToast("Ads Not Ready!");
        }
        // Runs for both branches, so a not-ready click also dismisses the dialog.
        this.Close();
    }

    protected override void DoOpenAction()
    {
        base.DoOpenAction();
        LightImageAnim();
    }

    public void OnToggleClicked() {
        bool value = CPlayerPrefs.GetBool("is_clue_free_coin_show", false);
        CPlayerPrefs.SetBool("is_clue_free_coin_show", !value);
    }

    void OnCloseButtonClicked()
    {
        Close();
        
        FirebaseAnalyticsUtil.recordUserBehavior("Play_freehint_firstguide_close");
    }
    
    void LightImageAnim()
    {
        // Same endless 180-degree, 3.8 s linear rotation of the light image, restarting each loop.
        tweener = DOTween.Sequence();
        tweener.Append(lightImage.transform.DORotate(new Vector3(0, 0, 180), 3.8f, RotateMode.Fast)
            .SetEase(Ease.Linear));
        tweener.SetLoops(-1);
    }
}
