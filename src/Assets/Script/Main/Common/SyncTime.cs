using System;

/// <summary>
/// Server time; there is no time server here, so the device clock (UTC)
/// </summary>
public class SyncTime : MonoSingleton<SyncTime>
{
    public DateTime ServerTime
    {
        get { return DateTime.UtcNow; }
    }

    public int GetServerTimestamp()
    {
        return TimeUtil.GetCurentUnixTimeStamp();
    }
}
