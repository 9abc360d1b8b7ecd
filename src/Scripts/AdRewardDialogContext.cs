/*
 * Carries the coin amount and multiplier for an ad reward dialog, plus a public flag the caller
 * can set to ask for a lucky spin.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdRewardDialogContext : DialogContext
{
    public AdRewardDialogContext(int coins, int multiplier, string from = null)
        : base(from)
    {
        Coins = coins;
        Multiplier = multiplier;
    }

    public int Coins { get; private set; }
    public int Multiplier { get; private set; }

    public bool ShouldLaunchLuckySpin;
}
