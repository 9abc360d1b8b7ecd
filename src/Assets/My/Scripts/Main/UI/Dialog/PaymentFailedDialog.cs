/*
 * Shows a payment-failure dialog with retry, support and close buttons, plus a custom
 * stretch-and-fade animation for opening and closing. Retry closes at once and sends a
 * PaymentRetry event through Reg.EventDispatcher for listeners to act on. Support opens the
 * platform contact screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PaymentFailedDialog : DialogBase<DialogContext> {
    [SerializeField]
    private Button retryButton;
    [SerializeField]
    private Button supportButton;
    [SerializeField]
    private Button closeButton;

    public override DialogType DialogType {
        get { return DialogType.PaymentFailedDialog; }
    }

    public override void Initialize(DialogContext context) {
        base.Initialize(context);
        closeButton.onClick.AddListener(OnCloseClicked);
        retryButton.onClick.AddListener(OnRetryClicked);
        supportButton.onClick.AddListener(OnSupportClicked);
    }

    protected override void WillClose() {
        closeButton.onClick.RemoveAllListeners();
        retryButton.onClick.RemoveAllListeners();
        supportButton.onClick.RemoveAllListeners();
        base.WillClose();
    }

    protected override void DoOpenAction() {
        // Opening fades in while widening from 0.25 to full width at 0.3 height over 0.15 s, then
        // grows to full height over another 0.15 s.
        canvasGroup.alpha = 0;
        viewRectTransform.localScale = new Vector3(0.25f, 0.3f, 1);
        tweener = DOTween.Sequence();
        tweener.Append(canvasGroup.DOFade(1, 0.15f));
        // join!
        tweener.Join(viewRectTransform.DOScale(new Vector3(1, 0.3f, 1), 0.15f));
        // append!
        tweener.Append(viewRectTransform.DOScale(Vector3.one, 0.15f));
        // Runs on unscaled time, so the animation still plays if Time.timeScale is 0.
        tweener.SetUpdate(true);
    }

    protected override void DoCloseAction() {
        tweener = DOTween.Sequence();
        // Closing reverses the opening: it squashes the height first, then fades and narrows
        // together.
        tweener.Append(viewRectTransform.DOScale(new Vector3(1, 0.3f, 1), 0.15f));
        // Append returns the sequence itself, so DidClose fires when the whole sequence ends,
        // including the joined scale tween.
        tweener.Append(canvasGroup.DOFade(0, 0.15f)).OnComplete(DidClose);
        // join!
        tweener.Join(viewRectTransform.DOScale(new Vector3(0.25f, 0.3f), 0.15f));
        tweener.SetUpdate(true);
    }

    void OnCloseClicked() {
        Close();
        SoundHelper.Button();
    }

    void OnRetryClicked() {
        // Closes at once, before sending the retry event.
        CloseImmediate();
        SoundHelper.Button();	

        Reg.EventDispatcher.DispatchEvent(AppEventType.PaymentRetry);
    }

    void OnSupportClicked() {
        SoundHelper.Button();
        Reg.PlatformAPI.ContactUs();
    }
}
