/*
 * Hint guide prompt with close, decline and confirm buttons. Each button closes the dialog and
 * logs its own analytics event, and confirm also dispatches UseBrain with a true payload through
 * the app event dispatcher.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseHintDialog : DialogBase<DialogContext> {
  [SerializeField]
  private Button closeButton;
  [SerializeField]
  private Button cancelButton;
  [SerializeField]
  private Button confirmButton;

  public override DialogType DialogType => DialogType.UseHintDialog;

  public override void Initialize(DialogContext context) {
    base.Initialize(context);

    closeButton.onClick.AddListener(OnCloseClicked);
    cancelButton.onClick.AddListener(OnNoThxsClicked);
    confirmButton.onClick.AddListener(OnConfirmClicked);

    FirebaseAnalyticsUtil.recordUserBehavior("Play_hint_guide_show");
  }

  protected override void WillClose() {
    // Removes the listeners added in Initialize, so a later Initialize does not stack duplicate
    // handlers.
    closeButton.onClick.RemoveAllListeners();
    cancelButton.onClick.RemoveAllListeners();
    confirmButton.onClick.RemoveAllListeners();

    base.WillClose();
  }

  private void OnCloseClicked() {
    Close();
    FirebaseAnalyticsUtil.recordUserBehavior("Play_hint_guide_close");
  }

  private void OnNoThxsClicked() {
    Close();
    FirebaseAnalyticsUtil.recordUserBehavior("Play_hint_guide_no_thxs");
  }

  private void OnConfirmClicked() {
    Close();
    FirebaseAnalyticsUtil.recordUserBehavior("Play_hint_guide_yes");

    // Sent as an AppEvent<bool> after Close has been requested.
    Reg.EventDispatcher.DispatchEvent(AppEventType.UseBrain, true);
  }
}
