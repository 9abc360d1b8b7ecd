/// <summary>
/// Lists two free-coin sources, VideoReward as 0 and Welcomback as 1.
/// </summary>
public enum FreeCoinsType
    {
        VideoReward = 0,
        Welcomback = 1,
    }
