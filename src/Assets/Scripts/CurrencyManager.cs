/*
 * Keeps the coin, free-hint and bomb balances in static properties that the static constructor
 * loads once from CPlayerPrefs. Every change writes the new value back under the same key and
 * dispatches an app event so listeners can refresh. On a first run, coins start from the
 * configured initial count, bombs from 5 and hints from 0.
 */
using UnityEngine;

/// <summary>
/// Currency manager.
/// </summary>
public static class CurrencyManager
{
    static CurrencyManager()
    {
        CoinCount = CPlayerPrefs.GetInt("user_coin_count", ConfigController.GetInitCoinCount());
        HintCount = CPlayerPrefs.GetInt("user_free_hint_count", 0);
        BombCount = CPlayerPrefs.GetInt("user_free_bomb_count", 5);
    }
    public static int CoinCount { get; private set; }

  
    public static  int BombCount { get; private set; }

    public static int HintCount { get; private set; }

    public static void AddCoins(int num, bool autoSave = true)
    {
        if (num == 0)
        {
            return;
        }

        // A negative num subtracts. Unlike bombs and hints, coins have no zero clamp here;
        // IsThereEnoughCoins is the check for enough balance.
        CoinCount += num;
        CPlayerPrefs.SetInt("user_coin_count", CoinCount);
        // With autoSave false the value is set but not flushed, so a caller can batch several
        // changes before one Save.
        if (autoSave)
        {
            CPlayerPrefs.Save();
        }

        Reg.EventDispatcher.DispatchEvent(AppEventType.CoinCountChanged, CoinCount);
    }

    public static void SubCoins(int num, bool autoSave = true)
    {
        AddCoins(-num, autoSave);
    }

    public static bool IsThereEnoughCoins(int num, string from = null)
    {
        return CoinCount >= num;
    }

    //得到自带的数目 如果第一次进是5
    public static int GetFreeBombCount()
    {
        return CPlayerPrefs.GetInt("user_free_bomb_count", 5);  //自带炸弹第一次进去 5个
    }


    /// <summary>
    /// 减去炸弹数量
    /// </summary>
    public static void Subfreecount()
    {
        // Works from the stored value rather than BombCount, then sets both to that value minus
        // one. Unlike AddBombs it has no zero clamp and does not call Save.
        var bombCount = GetFreeBombCount();
        BombCount = bombCount - 1;
        CPlayerPrefs.SetInt("user_free_bomb_count", bombCount - 1);
        Reg.EventDispatcher.DispatchEvent(AppEventType.ChangeFreeBomb);
    }

    public static void AddBombs(int num, bool autoSave = true)
    {
        if (num == 0)
        {
            return;
        }

        BombCount += num;
        // Example: a BombCount of 2 with num -5 is stored as 0, not -3.
        if (BombCount < 0)
        {
            BombCount = 0;
        }

        CPlayerPrefs.SetInt("user_free_bomb_count", BombCount);
        if (autoSave)
        {
            CPlayerPrefs.Save();
        }

        Reg.EventDispatcher.DispatchEvent(AppEventType.ChangeFreeBomb);
    }

    public static void AddHints(int num, bool autoSave = true)
    {
        if (num == 0)
        {
            return;
        }

        HintCount += num;
        if (HintCount < 0)
        {
            HintCount = 0;
        }

        CPlayerPrefs.SetInt("user_free_hint_count", HintCount);
        if (autoSave)
        {
            CPlayerPrefs.Save();
        }

        Reg.EventDispatcher.DispatchEvent(AppEventType.ChangeFreeHint);
    }

    public static int GetFreeHintCount()
    {
        return CPlayerPrefs.GetInt("user_free_hint_count", 0);
    }
}
