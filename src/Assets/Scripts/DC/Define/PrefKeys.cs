/*
 * Holds key strings for stored player state: first-play and guide flags, level progress, coin and
 * hint counts, sound and haptic options, a timestamp, notification flags, feedback form fields and
 * free item counts.
 */
using UnityEngine;

/// <summary>
/// Pref keys.
/// </summary>
public static class PrefKeys
{
	/// <summary>
	/// The key strings are independent of the constant names: renaming a constant keeps the stored
	/// entries, while editing a value points at a different entry.
	/// </summary>
	public const string PREF_KEY_IS_FIRST_PLAY = "is_first_play";
    public const string IS_ALL_GUIDES_COMPLETED = "is_all_guides_completed";
	public const string CURRENT_LEVEL = "current_level";
    public const string MAX_PASSED_LEVEL = "max_passed_level";
    public const string USER_COIN_COUNT = "user_coin_count";
	public const string USER_HINT_COUNT = "user_hint_count";
	public const string IS_GUIDE_RATEUS="is_guide_rateus";


    public const string OPTIONS_BG_MUSIC_ON = "options_bg_muisc_on";
    public const string OPTIONS_BUTTON_SOUND_ON = "options_button_sound_on";

    public const string OPTIONS_HAPTIC_ON = "options_haptic_on";

    public const string BOOST_UNTIL_DAY = "boost_until_day";

    public const string LAST_SHOW_INTERSTIAL_TIME = "last_show_interstial_time";
    //主页的帮助动画是否已经显示过
    public const string IS_GUIDE_ANIM_SHOWN = "is_guide_anim_shown";
    public const string IS_CLUE_FREE_COIN_SHOW = "is_clue_free_coin_show";


	/// <summary>
	/// One key covers both hint and brain use, so the two share a single combined counter.
	/// </summary>
	public const string USE_HINT_AND_BRAIN_COUNT = "use_hint_and_brain_count";

	//NOTIFICATION
    public const string PREF_KEY_SHOWN_NOTIFICATIN_GUIDE = "show_notification_guide";
	public const string PREF_KEY_REQUEST_NOTIFICATION = "request_notification";

	public const string FEEDBACK_INPUT_NAME = "feedback_user_name";
	public const string FEEDBACK_INPUT_EMAIL = "feedback_user_email";

    //WORD KEYWORD
    public const string LAUNCHER_KEYWORD = "launcher_keyword";

	//限时免费道具
    public const string USER_FREE_BOMB_COUNT = "user_free_bomb_count";
	/// <summary>
	/// These are separate keys from USER_HINT_COUNT, so free counts are stored apart from the
	/// regular hint count.
	/// </summary>
	public const string USER_FREE_HINT_COUNT = "user_free_hint_count";
}
