/*
 * Short-lived message dialog. UpdateToast sets the text and an optional callback and restarts a
 * 1.5-second auto-close. The open and close actions run unscaled squash-and-stretch tweens, and
 * the stored callback runs once when closing finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Toast : DialogBase {
  [SerializeField]
  private Text toastText;

  private System.Action dismissCallback;
  private const float DefaultAutoDismissDuration = 1.5f;
  private Coroutine coroutine;

  public override DialogType DialogType => DialogType.Toast;

  public void UpdateToast(string toast, System.Action callback = null) {
    toastText.text = toast;
    this.dismissCallback = callback;
    StartAutoDismiss(DefaultAutoDismissDuration);
  }

  private void StartAutoDismiss(float dismissTime) {
    // Stopping the previous timer means a repeated toast stays up for a full interval instead of
    // closing early.
    if (coroutine != null) {
      StopCoroutine(coroutine);
      coroutine = null;
    }
    coroutine = StartCoroutine(AutoDismiss(dismissTime));
  }

  private System.Collections.IEnumerator AutoDismiss(float dismissTime) {
    // WaitForSeconds counts scaled game time, unlike the unscaled tweens.
    yield return new WaitForSeconds(dismissTime);
    coroutine = null;
    Close();
  }

  protected override void DoOpenAction() {
    SoundHelper.Illegal();

    canvasGroup.alpha = 0;
    viewRectTransform.localScale = new Vector3(0.25f, 0.3f, 1);
    tweener = DOTween.Sequence();
    tweener.Append(canvasGroup.DOFade(1, 0.15f));
    tweener.Join(viewRectTransform.DOScale(new Vector3(1f, 0.3f, 1), 0.15f));
    tweener.Append(viewRectTransform.DOScale(Vector3.one, 0.15f));
    tweener.SetUpdate(true);
  }

  protected override void DoCloseAction() {
    // Kills the opening tween without completing it, so the two animations don't fight over scale
    // and alpha.
    tweener.Kill(false);
    tweener = null;

    tweener = DOTween.Sequence();
    tweener.Join(viewRectTransform.DOScale(new Vector3(1f, 0.3f, 1), 0.15f));
    tweener.Append(canvasGroup.DOFade(0, 0.15f));
    tweener.Join(viewRectTransform.DOScale(new Vector3(0.25f, 0.3f), 0.15f));
    tweener.OnComplete(() =>{
      DidClose();
      // The field is cleared before the callback runs, so a new callback that the old one sets
      // through UpdateToast is kept.
      var dismissCallback = this.dismissCallback;
      this.dismissCallback = null;
      dismissCallback?.Invoke();
      dismissCallback = null;
    });
    tweener.SetUpdate(true);
  }
}
