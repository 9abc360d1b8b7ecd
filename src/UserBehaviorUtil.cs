/// <summary>
/// User behaviour log through PlatformAPI; each behaviour once unless allowRepeat
/// </summary>
public static class UserBehaviorUtil
{
    public static void TrackUserBehavior(string category, string action, bool allowRepeat = false)
    {
        TrackUserBehavior(category, action, string.Empty, allowRepeat);
    }

    public static void TrackUserBehavior(string category, string action, string label, bool allowRepeat = false)
    {
        // When logging is off, nothing is recorded, so this behaviour can still be reported once
        // after logging is turned on.
        if (!Reg.PlatformAPI.IsUserBehaviorLogEnable())
        {
            return;
        }
        if (!allowRepeat)
        {
            string key = CPlayerPrefs.GetRecordLog("ub_" + category, action + label);
            if (CPlayerPrefs.IsRecordLog(key))
            {
                return;
            }
            // The record is written before the report, so even if ReportEvent fails, a later call
            // with this category, action and label returns early.
            CPlayerPrefs.SetRecordLog(key);
        }
        Reg.PlatformAPI.ReportEvent(category, action, label);
    }
}
