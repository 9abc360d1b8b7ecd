/*
 * Shows the second rating step after a 5-star choice, asking for a Google Play rating. Submit
 * records the key, closes, opens the platform rating flow, counts the rating in UserStrategy and
 * logs it remotely. Close records the key and reports 0. No thanks only closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsSubmitDialog : DialogBase<RateUsDialogContext> {
    public override DialogType DialogType {
        get { return DialogType.RateUsSubmitDialog; }
    }
    [SerializeField]
    private Text descriptionText;
    /// <summary>
    /// Taken from the RateUsDialogContext that RateUsDialog passes on; RecordKey writes false to it
    /// when it is non-empty.
    /// </summary>
    private string key;

    public override void Initialize(DialogContext context) {
        base.Initialize(context);
        key = dialogContext.Key;
        descriptionText.text = "Rate 5 Stars in Google Play?";
    }

    public void OnSubmitButtonClicked() {
        SoundHelper.Button();
        // Written before closing, so the pref is updated on submit.
        RecordKey();
        Close();
        Reg.PlatformAPI.RateUs();
        //用户反馈次数加1
        UserStrategy.RecordRated();
        // 上传反馈数据
        RemoteAnalytics.LogRateUs();
        Reg.PlatformAPI.ReportEvent("rateussubmit", "1", string.Empty);
        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "submit", allowRepeat: true);

        FirebaseAnalyticsUtil.recordUserBehavior("Rate_us_submit");     //rateus页面按下提交按钮
    }

    public void OnCloseClicked() {
        SoundHelper.Button();
        RecordKey();
        Close();
        // Reports "0" where submit reports "1", for the same "rateussubmit" event.
        Reg.PlatformAPI.ReportEvent("rateussubmit", "0", string.Empty);
        UserBehaviorUtil.TrackUserBehavior("rate_dialog", "close", allowRepeat: true);

        FirebaseAnalyticsUtil.recordUserBehavior("Rate_us_close");   //rateus页面按下关闭按钮
    }

    /// <summary>
    /// Closes without RecordKey, leaving the key pref unchanged.
    /// </summary>
    public void OnNothxsClicked() {
        SoundHelper.Button();
        Close();

        FirebaseAnalyticsUtil.recordUserBehavior("Rate_us_no_thxs");    //rateus页面按下暂不评价按钮
    }

    private void RecordKey() {
        if (!string.IsNullOrEmpty(key)) {
            CPlayerPrefs.SetBool(key, false);
        }
    }

}
