/*
 * Runs a star-rating dialog. Stars are set through UpdateRateStar events that carry a count, and a
 * WhereOrNotFirstClick event then acts on it. Five stars pass the same context to
 * RateUsSubmitDialog. One to four stars reveal the No thanks and Submit buttons and enlarge the
 * panel. Both listeners are added by method name in Initialize and removed in WillClose. When key
 * is set, RecordKey writes false to that player pref on close or submit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static Reg;

public class RateUsDialogContext : DialogContext {

    /// <summary>
    /// Name of the player pref that RecordKey sets to false; when null or empty, no pref is
    /// written.
    /// </summary>
    public string Key { get; private set; }

    public RateUsDialogContext(string key = null, string from = null)
        : base(from) {
        Key = key;
    }
}

public class RateUsDialog : DialogBase<RateUsDialogContext> {
    /// <summary>
    /// Needs at least five entries, because UpdateRateStars indexes slots 0 through 4.
    /// </summary>
    public GameObject[] imageStar;
    public GameObject noThanksButton;
    public GameObject SubmitButton;
    /// <summary>
    /// Selected star count: 0 means no stars, 5 means all stars.
    /// </summary>
    private int index = 0;
    private string key;

    public override DialogType DialogType {
        get { return DialogType.RateUsDialog; }
    }

    public override void Initialize(DialogContext context) {
        base.Initialize(context);
        key = dialogContext.Key;
        UpdateRateStars();
        // Handlers are named by string, so renaming OnUpdateRateStar or FirstUpClick also needs
        // this string and the one in WillClose updated.
        EventDispatcher.AddEventListener(AppEventType.UpdateRateStar, "OnUpdateRateStar", this, false);
        EventDispatcher.AddEventListener(AppEventType.WhereOrNotFirstClick, "FirstUpClick", this, false);

        PlatformAPI.ReportEvent("rateus", "show", string.Empty);
    }

    protected override void WillClose() {
        EventDispatcher.RemoveEventListener(AppEventType.UpdateRateStar, "OnUpdateRateStar", this, false);
        EventDispatcher.RemoveEventListener(AppEventType.WhereOrNotFirstClick, "FirstUpClick", this, false);
        base.WillClose();
    }

    void OnUpdateRateStar(AppEvent<int> evt) {
        // The count must stay within 0..5, or UpdateRateStars indexes past the five stars.
        index = evt.Data;
        UpdateRateStars();
        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "rate" + index, allowRepeat: true);
    }

    void FirstUpClick(AppEvent evt) {
        // At 5 stars, the shared context is re-marked as from "rateus" and handed to the submit
        // dialog, which keeps the same Key. At 0 stars, only the tracking below runs.
        if (index == 5) {
            RateUsDialogContext context = dialogContext;
            context.SetFrom("rateus");

            SoundHelper.DialogAppear();
            CloseRateUsDialog();
            PlatformAPI.ReportEvent("rateus", "5", string.Empty);
            DialogManager.ShowDialog(DialogType.RateUsSubmitDialog, context, DialogShowOption.STACK);

        } else if (index < 5 && index > 0) {
            noThanksButton.SetActive(true);
            SubmitButton.SetActive(true);
            // Enlarges the panel to 960x917 to make room for the revealed buttons.
            viewRectTransform.sizeDelta = new Vector2(960, 917);
        }
        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "rate" + index, allowRepeat: true);
    }

    void CloseRateUsDialog() {
        Close();
        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "close", allowRepeat: true);
    }

    public void OnCloseClicked() {
        SoundHelper.Button();
        RecordKey();
        CloseRateUsDialog();
        PlatformAPI.ReportEvent("rateus", "close", string.Empty);

        FirebaseAnalyticsUtil.recordUserBehavior("Rate_us_close");
    }

    /// <summary>
    /// Closes without RecordKey, so the key pref is left unchanged.
    /// </summary>
    public void OnNothxsClicked() {
        SoundHelper.Button();
        Close();

        FirebaseAnalyticsUtil.recordUserBehavior("Rate_us_no_thxs");
    }

    public void OnSubmitButtonClicked() {
        SoundHelper.Button();
        RecordKey();
        Close();
        PlatformAPI.ShowFaq(2);
        PlatformAPI.ReportEvent("rateus", index.ToString(), string.Empty);
        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "submit", allowRepeat: true);

        FirebaseAnalyticsUtil.recordUserBehavior("Rate_us_submit");
    }

    /// <summary>
    /// Example: index 3 turns on stars 0 to 2, and the second loop turns off 4 down to 3.
    /// </summary>
    private void UpdateRateStars() {
        for (int i = 0; i < index; i++) {
            imageStar[i].SetActive(true);
        }
        for (int i = 4; i >= index; i--) {
            imageStar[i].SetActive(false);
        }
    }

    private void RecordKey() {
        if (!string.IsNullOrEmpty(key)) {
            CPlayerPrefs.SetBool(key, false);
        }
    }


}
