/// <summary>
/// Holds the analytics event-name strings as compile-time constants. Several constant names differ
/// from the standard event names they carry (login uses the add-to-cart name, for example), so look
/// events up by value.
/// </summary>
public class AppEventConstants
{
    public const string EVENT_PURCHASE_CLICK = "fb_mobile_initiated_checkout";
    public const string EVENT_PURCHASE_SUCCESS = "fb_mobile_purchase";
    public const string EVENT_PURCHASE_FAILURE = "fb_mobile_purchase_failed";
    public const string EVENT_NAME_LEVEL_FINISH = "fb_mobile_level_achieved";
    public const string EVENT_LEVEL_FINISH_VIDEO = "fb_mobile_add_to_wishlist";
    public const string EVENT_VIDEO_SHOWN1 = "fb_mobile_content_view";
    public const string EVENT_VIDEO_SHOWN2 = "fb_mobile_search";
    public const string EVENT_LOGIN = "fb_mobile_add_to_cart";
    public const string EVENT_RATE_US = "fb_mobile_rate";
}
