/// <summary>
/// Lower-case action strings grouped by area: gameplay controls, common buttons, tip completions,
/// missions, shops, ships, tasks, offline rewards and survey answers. As const strings they are
/// fixed at compile time and copied into each use. Several values do not follow their constant
/// names, so a logged string should be traced back by searching for the value.
/// </summary>
public static class PageEventName
{
	public const string EVENT_PLAY = "play";
	public const string EVENT_CLICK_PENGUIN = "click_penguin";
	public const string EVENT_CARD_LIST = "card_list";

	public const string EVENT_TRAVEL = "travel";
	public const string EVENT_TRAVEL_BACK = "travel_back";
	public const string EVENT_SETTING = "setting";
	public const string EVENT_PAUSE = "pause";
	public const string EVENT_FEEDBACK = "feedback";
	public const string EVENT_NEW_IDEA = "newidea";
	public const string EVENT_COIN_SHOP = "coin_shop";
	public const string EVENT_HOW_TO_PLAY = "how_to_play";

	public const string EVENT_FREE_HINT = "free_hint";
	/// <summary>
	/// The value is the plural free_coins, although the constant name is singular.
	/// </summary>
	public const string EVENT_FREE_COIN="free_coins";

	public const string EVENT_USE_HINT = "use_hint";
    public const string EVENT_USE_BRAIN = "use_brain";

    public const string EVENT_SHUFFLE = "shuffle";
	public const string EVENT_BACK_KEY = "back_key";
	public const string EVENT_BACK_SPACE = "back_space";

	public const string EVENT_TAP_CLUE = "tap_clue";

    public const string EVENT_TAP_TO_STOP = "tap_to_stop";

	public const string EVENT_CLAIM = "claim";

	public const string EVENT_BACK_HOME = "back_home";
	public const string EVENT_PLAY_ON = "play_on";
	public const string EVENT_WATCH_VIDEO = "watch_video";
	public const string EVENT_NO_THXS = "no_thxs";
	public const string EVENT_CONTINUE = "continue";
	public const string EVENT_NEXT_LEVEL = "next_level";
	public const string EVENT_INTERTITIAL_SHOW = "intertitial_show";
	public const string EVENT_RATE = "rate";
	public const string EVENT_SUBMIT = "submit";

	//CommonButtons
    public const string EVENT_MUSIC_ON = "music_on";
    /// <summary>
    /// Music and sound each have separate on and off values, rather than one toggle value that
    /// carries a state.
    /// </summary>
    public const string EVENT_MUSIC_OFF = "music_off";
    public const string EVENT_SOUND_ON = "sound_on";
    public const string EVENT_SOUND_OFF = "sound_off";
    /// <summary>
    /// The value is just quit, without the word game.
    /// </summary>
    public const string EVENT_QUIT_GAME = "quit";
	public const string EVENT_CONTACT = "contact";
	public const string EVENT_SHARE = "share";
	public const string EVENT_RATE_US = "rate_us";
	public const string EVENT_GIFT_CODE = "gift_code";

   
    /// <summary>
    /// One generic close value, unlike FireBaseEventName, which gives each screen its own _close
    /// name.
    /// </summary>
    public const string EVENT_CLOSE = "close";

    /// <summary>
    /// Each tip value begins with done_, which the constant names leave out.
    /// </summary>
    public const string EVENT_CLUE_TIP = "done_clue_tip";
    public const string EVENT_YELLOW_TIP = "done_yellow_tip";
    public const string EVENT_GREEN_TIP = "done_green_tip";
    public const string EVENT_WHOLE_RULE_TIP = "done_whole_rule_tip";
    
    public const string EVENT_MISSION = "mission";
    public const string EVENT_QUICK_BUY = "quick_buy";
    
    //dna的pag 表
    public const string EVENT_BOOST_SHOP = "boost_shop";
    /// <summary>
    /// ship_shop and ship_shop_buy are separate strings, as are boost_shop and boost_shop_buy.
    /// </summary>
    public const string EVENT_SHIP_SHOP = "ship_shop";
    public const string EVENT_MERGE_SHIP = "merge_ship";
    public const string EVENT_SHIP_FLY = "ship_fly";
    public const string EVENT_SHIP_BACK = "ship_back";
    public const string EVENT_USER_LEVEL_UP = "user_level_up";

    //diamond
    public const string EVENT_CLICK_DIAMOND = "click_diamond";

    //task
    public const string EVENT_CLICK_TASK = "click_task";
    public const string EVENT_NEW_TASK = "new_task";
    public const string EVENT_SHIP_SHOP_BUY = "ship_shop_buy";
    public const string EVENT_BOOST_SHOP_BUY = "boost_shop_buy";

    /// <summary>
    /// The word order is reversed from the name: the value is finish_task.
    /// </summary>
    public const string EVENT_TASK_FINISH = "finish_task";

    //商店面板各点击
    public const string EVENT_SHOP_PLAY_NOW = "play_now";
    

    /// <summary>
    /// The 3x and 2x are part of the strings, giving two separate values rather than one with a
    /// parameter.
    /// </summary>
    public const string EVENT_OFFLINE_3X= "offline_3x";
    public const string EVENT_OFFLINE_2X = "offline_2x";
    
    //购买楼层
    public const string EVENT_BUY_PARK = "buy_park";
    //try 问卷的埋点
    public const string EVENT_LIKE = "like";
    public const string EVENT_DISLIKE = "dislike";


  
}
