using System;

/// <summary>
/// Time helpers
/// </summary>
public static class TimeUtil
{
    /// <summary>
    /// Current unix time in seconds
    /// </summary>
    public static int GetCurentUnixTimeStamp()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Calendar days from last to now
    /// </summary>
    public static long CalculateDays(DateTime now, DateTime last)
    {
        return (long)(now.Date - last.Date).TotalDays;
    }
}
