/// <summary>
/// Remote-config key strings. Most come in pairs: a key ending in _on beside the same key without
/// it, such as evt_fb_lfz_on and evt_fb_lfz. The video-ad group has three such pairs,
/// KEY_FB_RATEUS_ENABLE has no value partner, and the ADWORDS keys put aw in place of fb and have
/// no _on keys.
/// </summary>
public static class FirebaseRemoteKeys
{
    public const string KEY_FB_LEVEL_FINISH_LOG_ENABLE = "evt_fb_lfz_on";
    public const string KEY_FB_LEVEL_FINISH_VALUE = "evt_fb_lfz";

    public const string KEY_LOGIN_FB_LOG_ENABLE = "evt_fb_hsi_on";
    public const string KEY_LOGIN_FB_VALUE = "evt_fb_hsi";

    public const string KEY_FB_VIDEO_AD_ENABLE = "evt_fb_fvi_on";
    public const string KEY_FB_VIDEO_AD_ENABLE2 = "evt_fb_rv1_on";
    public const string KEY_FB_VIDEO_AD_ENABLE3 = "evt_fb_rv2_on";
    public const string KEY_FB_VIDEO_AD_VALUE = "evt_fb_fvi";
    public const string KEY_FB_VIDEO_AD_VALUE2 = "evt_fb_rv1";
    public const string KEY_FB_VIDEO_AD_VALUE3 = "evt_fb_rv2";

    public const string KEY_LOGIN_COUNT_FB_LOG_ENABLE = "evt_fb_hsv_on";
    public const string KEY_LOGIN_COUNT_FB_VALUE = "evt_fb_hsv";

    public const string KEY_FB_RATEUS_ENABLE = "evt_fb_ruf_on";

    public const string KEY_ADWORDS_LEVEL_FINISH_VALUE = "evt_aw_lfz"; 
    
    public const string KEY_ADWORDS_VIDEO_AD_VALUE = "evt_aw_fvi";
    public const string KEY_ADWORDS_VIDEO_AD_VALUE2 = "evt_aw_rv1";
    public const string KEY_ADWORDS_VIDEO_AD_VALUE3 = "evt_aw_rv2";

    public const string KEY_ADWORDS_LOGIN_VALUE = "evt_aw_hsi";

    public const string KEY_ADWORDS_LOGIN_COUNT_VALUE = "evt_aw_hsv";
}
