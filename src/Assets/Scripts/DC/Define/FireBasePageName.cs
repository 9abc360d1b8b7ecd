/// <summary>
/// Screen-show names for analytics: each value ends in _show and shares a prefix with events in
/// FireBaseEventName, such as Store_show with Store_close. PageName holds a separate, lower-case
/// set.
/// </summary>
public static class FireBasePageName
{
    public const string PAGE_STORE_SHOW = "Store_show";
    public const string PAGE_PLAY_FREEHINT_FIRSTGUIDE_SHOW = "Play_freehint_firstguide_show";
    public const string PAGE_PLAY_FREEHINT_POPUP_SHOW = "Play_freehint_popup_show";

    public const string PAGE_PLAY_HINT_GUIDE_SHOW = "Play_hint_guide_show";

    public const string PAGE_PLAY_LOCKVIEW_SHOW = "Play_lockview_show";
    public const string PAGE_PLAY_BRAINVIEW_SHOW = "Play_brainview_show";
    public const string PAGE_FINISH_SHOW = "Finish_show";
    public const string PAGE_FINISH_FEEDBACK_SHOW = "Finish_feedback_show";
    public const string PAGE_FINISH_FEEDBACK_SUBMIT_SHOW = "Finish_feedback_submit_show";
    public const string PAGE_IAP_FLOAT_BTN_SHOW = "iap_float_btn_show";
    public const string PAGE_IAP_GUIDE_DIALOG_SHOW = "iap_guide_dialog_show";
}
