/*
 * Formats coins for display: "Unlimited" when isInfinite is set, otherwise the plain number, e.g.
 * 1500 becomes "1500".
 */
using UnityEngine;

public static class Formatter
{
    public static string FormatCoins(int coins, bool isInfinite=false)
    {
        if (isInfinite)
        {
            return "Unlimited";
        }
        else
        {
            return string.Format("{0}", coins);
        }
    }
}
