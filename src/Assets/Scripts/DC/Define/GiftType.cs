/// <summary>
/// Gift kinds with explicit codes 0 to 6; None, at 0, is the default value.
/// </summary>
public enum GiftType
{
    None = 0,
    Coin_25 = 1,
    DoubleCoins = 2,
    SpinReward = 3,
    SpinReward_Box  =4,
    EscapeObject = 5,
    NoAd = 6
}
