/*
 * Asks the player to confirm quitting. Close and play-on both only close the dialog but record
 * different events; yes closes at once and asks the application to quit.
 */
using UnityEngine;
using UnityEngine.UI;


public class QuitGameDialog : DialogBase<DialogContext> {
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Button yesButton;
    [SerializeField]
    private Button playOnButton;

    public override DialogType DialogType {
        get { return DialogType.QuitGameDialog; }
    }

    public override void Initialize(DialogContext context) {
        base.Initialize(context);
        closeButton.onClick.AddListener(OnCloseClicked);
        yesButton.onClick.AddListener(OnYesClicked);
        playOnButton.onClick.AddListener(OnPlayOnClicked);
    }

    protected override void WillClose() {
        closeButton.onClick.RemoveAllListeners();
        yesButton.onClick.RemoveAllListeners();
        playOnButton.onClick.RemoveAllListeners();
        base.WillClose();

    }

    void OnCloseClicked() {
        Close();

        UserBehaviorUtil.TrackUserBehavior("quit_dialog", "close", allowRepeat: true);
        FirebaseAnalyticsUtil.recordUserBehavior("Exit_close");
    }

    void OnPlayOnClicked() {
        Close();

        UserBehaviorUtil.TrackUserBehavior("quit_dialog", "play_on", allowRepeat: true);
        FirebaseAnalyticsUtil.recordUserBehavior("Exit_no");
    }

    void OnYesClicked() {
        CloseImmediate();
        // The tracking calls below still run after the quit request in this same call. In the
        // Unity editor, Application.Quit is ignored.
        Application.Quit();

        UserBehaviorUtil.TrackUserBehavior("quit_dialog", "quit", allowRepeat: true);
        FirebaseAnalyticsUtil.recordUserBehavior("Exit_yes");
    }
}
