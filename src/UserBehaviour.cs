/// <summary>
/// 统计玩家行为
/// </summary>
public class UserBehaviour
{
    /// <summary>
    /// Created on first access to Instance; all counters live on this one object.
    /// </summary>
    private static UserBehaviour instance = null;

    /// <summary>
    /// The counters below belong to this level only; recording for another level resets them first.
    /// </summary>
    private int currentLevel;

    private int illegalCount;

    private int useHintCount;

    private int useBombCount;

    private int watchVideoCount;

    public static UserBehaviour Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserBehaviour();
            }

            return instance;
        }
    }

    public void Reset()
    {
        // currentLevel is left unchanged; the next Record call sets it.
        this.illegalCount = 0;
        this.useHintCount = 0;
        this.useBombCount = 0;
        this.watchVideoCount = 0;
    }

    public void RecordIllegalLevel(int level)
    {
        // E.g. two RecordUseHint(3) calls give a hint count of 2. A RecordUseBomb(4) then resets,
        // leaving 0 hints and 1 bomb for level 4.
        if (level != this.currentLevel)
        {
            this.Reset();
        }

        this.currentLevel = level;

        this.illegalCount++;
    }

    public void RecordUseHint(int level)
    {
        if (level != this.currentLevel)
        {
            this.Reset();
        }

        this.currentLevel = level;
        this.useHintCount++;
    }

    public int GetUseHintCount(int level)
    {
        // Asking about any level other than the last recorded one returns 0.
        if (currentLevel != level)
        {
            return 0;
        }

        return useHintCount;
    }

    public void RecordUseBomb(int level)
    {
        if (level != this.currentLevel)
        {
            this.Reset();
        }

        this.currentLevel = level;
        this.useBombCount++;
    }

    public int GetIllegalCount(int level)
    {
        if (currentLevel != level)
        {
            return 0;
        }

        return illegalCount;
    }

    public void RecordCurrentStatus()
    {
        int coinCount = CurrencyManager.CoinCount;
        var answer = string.Empty;
        var pool = string.Empty;

        if (GameData.LevelProgressInfo != null)
        {
            answer = GameData.LevelProgressInfo.Answer;
            pool = GameData.LevelProgressInfo.Letters;
        }

        // Sends the counts without a level check, so they belong to whichever level was last
        // recorded. Answer and letters are empty when there is no progress info.
        Reg.PlatformAPI.RecordCurrentStatus(0, this.illegalCount, this.useHintCount, coinCount,
            GameData.CurrentLevel, answer, pool);
    }

    public void RecordWacthVideoCnt(int level)
    {
        if (level != this.currentLevel)
        {
            this.Reset();
        }

        this.currentLevel = level;
        this.watchVideoCount++;
    }

    public int GetLevelVideoCnt()
    {
        // Unlike the other getters, this does not compare levels.
        return this.watchVideoCount;
    }
}
