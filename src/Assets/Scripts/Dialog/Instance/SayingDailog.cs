/*
 * Shows the context's messages one at a time in a panel that slides in from the left while fading
 * in. Each click advances to the next message. After the last message a click slides the panel out
 * to the right, closes the dialog and then runs the context callback. Every click, including the
 * last, is logged to analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SayingDailog : DialogBase<SayingDailogContext> {
  [SerializeField] private Button myButton;
  [SerializeField] private RectTransform dialog;
  [SerializeField] private CanvasGroup dialogCanvasGroup;
  [SerializeField] private Text messageText;
  [SerializeField] private ArrowTip arrowTip;

  private int currentIndex;
  private bool finishing;
  private float originPositionX;
  public override DialogType DialogType {
    get {
      return DialogType.SayingDailog;
    }
  }

  public override void Initialize(DialogContext context) {
    base.Initialize(context);
    currentIndex = 0;
    finishing = false;
    dialog.gameObject.SetActive(false);
    myButton.onClick.AddListener(OnDialogClick);
  }

  protected override void WillClose () {
    arrowTip.StopAnim ();
    myButton.onClick.RemoveAllListeners ();
    // Other code learns that the guide dialog closed before base teardown runs.
    Reg.EventDispatcher.DispatchEvent (AppEventType.OnSayingDailogClosed);
    base.WillClose ();
  }

  public override bool ShouldCloseOnEscape () {
    return false; // 这个框框不让 back 退出
  }

  protected override void DoOpenAction() {
    dialog.gameObject.SetActive (true);
    ShowMessage ();
  }

  protected override void DoCloseAction() {
    DidClose();
  }

  private void ShowMessage () {
    arrowTip.StopAnim ();
    messageText.text = dialogContext.Messages[currentIndex];

    // A zero duration snaps the panel to x = -1600, so each message slides in from the left to 0
    // over 0.3 s.
    dialog.transform.DOLocalMoveX (-1600f, 0f);
    dialogCanvasGroup.alpha = 0f;
    tweener = DOTween.Sequence ();
    tweener.Append (dialogCanvasGroup.DOFade (1f, 0.3f));
    tweener.Join (dialog.transform.DOLocalMoveX (0f, 0.3f));
    tweener.OnComplete (() => {
      arrowTip.PlayAnim ();
    });
  }

  private void OnDialogClick () {
    currentIndex ++;
    // With three messages, the first two clicks show messages two and three. The third click makes
    // currentIndex 3 and takes the closing branch.
    if (currentIndex < dialogContext.Messages.Length) {
      //继续讲解
      tweener.Kill ();
      tweener = null;
      ShowMessage ();
    } else if (!finishing) {
      //讲解结束
      tweener.Kill ();
      tweener = null;
      // The finishing flag and the removed listener together keep the exit animation from starting
      // twice.
      finishing = true;
      myButton.onClick.RemoveAllListeners ();
      PlayQuitAnim ();
    }
    FirebaseAnalyticsUtil.recordUserBehavior("Guide_ok");
  }

  private void PlayQuitAnim () {
    tweener = DOTween.Sequence ();
    tweener.Append (dialogCanvasGroup.DOFade (0f, 0.3f));
    tweener.Join (dialog.transform.DOLocalMoveX (1600f, 0.3f));
    tweener.OnComplete (() => {
      // The callback is captured before CloseImmediate and runs after the dialog has closed, only
      // if one was set.
      System.Action callback = dialogContext.Callback;
      CloseImmediate ();
      if (callback != null) {
        callback();
      }
    });
  }
}
