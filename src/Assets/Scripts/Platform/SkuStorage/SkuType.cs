/// <summary>
/// IAP classs define
/// </summary>
public enum SkuType
{
    /// <summary>
    /// Zero is Invalid, so a default SkuType reads as invalid.
    /// </summary>
    Invalid = 0,
    RemoveAds = 1,
    Price = 2,
    Discount = 3,
}

public enum SkuStateType
{
    Normal,
    Hot,
    Best,
}
