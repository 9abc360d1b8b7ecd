/// <summary>
/// Collects analytics event name strings: two top-level events, then click events grouped by a
/// screen prefix such as Home_, Setting_, Pause_, Store_, iap_, Play_ and Finish_, then four
/// all-lower-case events whose trailing comments carry evt_fb_ codes. As const strings they are
/// fixed at compile time, usable as switch labels and copied into each place that uses them. The
/// matching show names are in FireBasePageName, and the parameter keys are in FireBaseParamsName.
/// </summary>
public static class FireBaseEventName
{
    #region 埋点类
    //主流程埋点
    public const string EVENT_LEVEL_FINISH = "level_finish";
    //所有字母位置不变化 且 连续点击次数>=3（通过用户点击字母动画播放次数）的用户行为
    public const string EVENT_USER_BEHAVIOR = "user_behavior";
    /// <summary>
    /// Differs from EVENT_LOGIN_COUNT ("home_start") only in the case of its first letter, so the
    /// two must not be merged by a case-insensitive lookup.
    /// </summary>
    public const string EVENT_HOME_START = "Home_start";
    public const string EVENT_HOME_COINS = "Home_head_coins";
    public const string EVENT_HOME_SETTING = "Home_head_setting";

    /// <summary>
    /// Every value in this block starts with Setting_; PageEventName's setting, share, rate_us and
    /// gift_code are different lower-case strings.
    /// </summary>
    public const string EVENT_SETTING_CLOSE = "Setting_close";
    public const string EVENT_SETTING_SOUND = "Setting_sound";
    public const string EVENT_SETTING_MUSIC = "Setting_music";
    public const string EVENT_SETTING_NOTIFICATION = "Setting_notification";
    public const string EVENT_SETTING_VIBRATIONS = "Setting_vibrations";
    public const string EVENT_SETTING_FEEDBACK = "Setting_feedback";
    public const string EVENT_SETTING_RATEUS = "Setting_rateus";
    public const string EVENT_SETTING_GIFT_CODE = "Setting_giftcode";
    public const string EVENT_SETTING_SHARE = "Setting_share";

    public const string EVENT_PAUSE_LIST = "Pause_list";
    public const string EVENT_PAUSE_HOME = "Pause_home";
    public const string EVENT_PAUSE_PLAY = "Pause_play";
    /// <summary>
    /// Pause_sound and Pause_music mirror Setting_sound and Setting_music, so the prefix alone
    /// tells which screen the toggle came from.
    /// </summary>
    public const string EVENT_PAUSE_SOUND = "Pause_sound";
    public const string EVENT_PAUSE_MUSIC = "Pause_music";
    public const string EVENT_PAUSE_CLOSE = "Pause_close";

    public const string EVENT_LIST_LEFT = "List_left";
    public const string EVENT_LIST_RIGHT = "List_right";
    public const string EVENT_LIST_HEAD_BACK = "List_head_back";
    public const string EVENT_LIST_CLICK = "List_click";

    public const string EVENT_EXIT_NO = "Exit_no";
    public const string EVENT_EXIT_YES = "Exit_yes";
    public const string EVENT_EXIT_CLOSE = "Exit_close";

    public const string EVENT_GUIDE_OK = "Guide_ok";


    /// <summary>
    /// Store_ names carry their digits and size words inside the string itself, so each product
    /// click is its own event name.
    /// </summary>
    public const string EVENT_STORE_NOADS = "Store_noads";
    public const string EVENT_STORE_200_BTN_CLICK = "Store_200_btn_click";
    public const string EVENT_STORE_FEEDBACK_CLICK = "Store_feedback_click";
    /// <summary>
    /// These six differ only in their digits; another one is added the same way, as a new constant
    /// with its exact string.
    /// </summary>
    public const string EVENT_STORE_99 = "Store_99";
    public const string EVENT_STORE_299 = "Store_299";
    public const string EVENT_STORE_499 = "Store_499";
    public const string EVENT_STORE_999 = "Store_999";
    public const string EVENT_STORE_1999 = "Store_1999";
    public const string EVENT_STORE_4999 = "Store_4999";

    public const string EVENT_STORE_BEGINNER_BUNDLE = "Store_beginner_bundle";
    public const string EVENT_STORE_BIG_BUNDLE = "Store_big_bundle";
    public const string EVENT_STORE_SUPER_BUNDLE = "Store_super_bundle";
    public const string EVENT_STORE_MEGA_BUNDLE = "Store_mega_bundle";
    public const string EVENT_STORE_GIANT_BUNDLE = "Store_giant_bundle";
    public const string EVENT_STORE_VIP_BUNDLE = "Store_vip_bundle";

    public const string EVENT_STORE_TINY_COIN_PACK = "Store_tiny_coin_pack";
    public const string EVENT_STORE_SMALL_COIN_PACK = "Store_small_coin_pack";
    public const string EVENT_STORE_MEDIUM_COIN_PACK = "Store_medium_coin_pack";
    public const string EVENT_STORE_LARGE_COIN_PACK = "Store_large_coin_pack";
    public const string EVENT_STORE_MEGA_COIN_PACK = "Store_mega_coin_pack";

    /// <summary>
    /// Shares the Store_ prefix with FireBasePageName.PAGE_STORE_SHOW, whose value is Store_show.
    /// </summary>
    public const string EVENT_STORE_CLOSE = "Store_close";

    /// <summary>
    /// The iap_ group is all lower case and shortens click to clk; its show names are
    /// iap_float_btn_show and iap_guide_dialog_show in FireBasePageName.
    /// </summary>
    public const string EVENT_IAP_FLOAT_BTN_CLICK = "iap_float_btn_clk";
    public const string EVENT_IAP_GUIDE_CLOSE = "iap_guide_close";
    public const string EVENT_IAP_GUIDE_PURCHASE = "iap_guide_purchase";


    /// <summary>
    /// Separate from EVENT_RATE_US below, whose value rate_us_5 uses a different spelling and case.
    /// </summary>
    public const string EVENT_RATE_US_SUBMIT = "Rate_us_submit";
    public const string EVENT_RATE_US_NO_THXS = "Rate_us_no_thxs";
    public const string EVENT_RATE_US_CLOSE = "Rate_us_close";


    public const string EVENT_PLAY_CLUEITEM_OPEN = "Play_clueitem_open";
    public const string EVENT_PLAY_CLUEITEM_CLOSE = "Play_clueitem_close";
    /// <summary>
    /// Play_lock_click and Play_lockview_close share a prefix with FireBasePageName's
    /// Play_lockview_show.
    /// </summary>
    public const string EVENT_PLAY_LOCK_CLICK = "Play_lock_click";
    public const string EVENT_PLAY_OK = "Play_ok";
    public const string EVENT_PLAY_ERROR = "Play_error";
    public const string EVENT_PLAY_LOCKVIEW_CLOSE = "Play_lockview_close";

    /// <summary>
    /// The yes, no_thxs and close outcomes pair with FireBasePageName's Play_hint_guide_show.
    /// </summary>
    public const string EVENT_PLAY_HINT_GUIDE_YES = "Play_hint_guide_yes";
    public const string EVENT_PLAY_HINT_GUIDE_NO_THXS = "Play_hint_guide_no_thxs";
    public const string EVENT_PLAY_HINT_GUIDE_CLOSE = "Play_hint_guide_close";

    /// <summary>
    /// Play_brainview_coin and Play_brainview_close share a prefix with FireBasePageName's
    /// Play_brainview_show.
    /// </summary>
    public const string EVENT_PLAY_BRAIN_CLICK = "Play_brain_click";
    public const string EVENT_PLAY_BRAINVIEW_COIN = "Play_brainview_coin";
    public const string EVENT_PLAY_BRAINVIEW_CLOSE = "Play_brainview_close";

    public const string EVENT_PLAY_HINT = "Play_hint";
    public const string EVENT_PLAY_BOMB = "PLAY_Bomb";
    public const string EVENT_PLAY_DOOR_CLICK = "Play_door_click";
    
    
    /// <summary>
    /// Play_freehint is the bare event; the firstguide and popup pairs below match the two freehint
    /// show names in FireBasePageName.
    /// </summary>
    public const string EVENT_PLAY_FREEHINT = "Play_freehint";
    public const string EVENT_PLAY_FREEHINT_FIRSTGUIDE_WATCH = "Play_freehint_firstguide_watch";
    public const string EVENT_PLAY_FREEHINT_FIRSTGUIDE_CLOSE = "Play_freehint_firstguide_close";
    public const string EVENT_PLAY_FREEHINT_POPUP_COLLECT = "Play_freehint_popup_collect";
    public const string EVENT_PLAY_FREEHINT_POPUP_CLOSE = "Play_freehint_popup_close";
    public const string EVENT_PLAY_HEAD_COINS = "Play_head_coins";
    public const string EVENT_PLAY_HEAD_PAUSE = "Play_head_pause";
    public const string EVENT_PLAY_ASK_FRIEND = "Play_ask_friend";

    /// <summary>
    /// The Finish_feedback_ and Finish_feedback_submit_ events share prefixes with
    /// FireBasePageName's Finish_feedback_show and Finish_feedback_submit_show.
    /// </summary>
    public const string EVENT_FINISH_CONTINUE = "Finish_continue";
    public const string EVENT_FINISH_LIST_CLICK = "Finish_list_click";
    public const string EVENT_FINISH_FEEDBACK_CLICK = "Finish_feedback_click";
    public const string EVENT_FINISH_FEEDBACK_LIKE = "Finish_feedback_like";
    public const string EVENT_FINISH_FEEDBACK_UNLIKE = "Finish_feedback_unlike";
    public const string EVENT_FINISH_FEEDBACK_CLOSE = "Finish_feedback_close";
    public const string EVENT_FINISH_FEEDBACK_SUBMIT_CLICK = "Finish_feedback_submit_click";
    public const string EVENT_FINISH_FEEDBACK_SUBMIT_CLOSE = "Finish_feedback_submit_close";
    public const string EVENT_FINISH_DOUBLE_CLICK = "Finish_double_click";
    public const string EVENT_FINISH_LUCKYSPIN_CLICK = "Finish_luckyspin_click";
    public const string EVENT_FINISH_LUCKYBOX_CLICK = "Finish_luckybox_click";

    public const string EVENT_LUCKYSPIN_SPINAGAIN = "Luckyspin_spinagain";
    public const string EVENT_LUCKYSPIN_CLOSE = "Luckyspin_close";
    public const string EVENT_LUCKYSPIN_OK = "Luckyspin_ok";

    /// <summary>
    /// Two recommendation pairs, each a show and a click; the second keeps a capital R inside
    /// Finish_Recomm_, so its exact case must be matched.
    /// </summary>
    public const string EVENT_FINISH_ALL_LEVEL_RECOMM_SHOW = "Finish_all_level_recomm_show";
    public const string EVENT_FINISH_ALL_LEVEL_RECOMM_CLICK = "Finish_all_level_recomm_click";
    public const string EVENT_FINISH_RECOMM_SHOW = "Finish_Recomm_show";
    public const string EVENT_FINISH_RECOMM_CLICK = "Finish_Recomm_click";
    public const string EVENT_FINISH_INTERSTITIAL_AD_SHOW = "Finish_interstitial_ad_show";
    #endregion
    /// <summary>
    /// 关卡结束并获得奖励视频成功点击次数
    /// </summary>
    public const string EVENT_LEVEL_FINISH_AD_SHOW = "finish_video";       //evt_fb_rv1   fb-关卡结束视频汇总
                                                       //事件：finish_video

    /// <summary>
    /// 全部视频广告点击
    /// </summary>
    public const string EVENT_AD_SHOW = "reward_video";                   //evt_fb_rv2    fb-全部视频汇总
                                                   //事件：reward_video

    public const string EVENT_LOGIN_COUNT = "home_start";                 //evt_fb_hsv5    fb-启动次数

    /// <summary>
    /// Among the four lower-case events, only this one carries a digit suffix; it is distinct from
    /// the Rate_us_ click events above and from PageEventName's rate_us.
    /// </summary>
    public const string EVENT_RATE_US = "rate_us_5"; //evt_fb_rus5  fb-5星评级

}
