/*
 * Screen-name strings. The values "setting" and "feedback" also appear in PageEventName, so the
 * string alone cannot tell which constant produced it.
 */
using UnityEngine;


public static class PageName
{
    public const string PAGE_HOME="home";
    public const string PAGE_GAME ="game";
	public const string PAGE_LEVEL_CLEAR ="level_clear";
	public const string PAGE_SETTING ="setting";

    public const string PAGE_LUCKY_SPIN = "lucky_spin";
    public const string PAGE_QUIT_DIALOG = "quit_dialog";
	public const string PAGE_RATE_DIALOG= "rate_dialog";

    public const string PAGE_GUIDE="guide";

    public const string PAGE_NOT_ENOUGH_DIAMOND = "not_enough_diamond";
    
    public const string PAGE_FEEDBACK= "feedback";
}
