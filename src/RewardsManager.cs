/*
 * Gives the diamond reward for finishing a level.
 */
using UnityEngine;

/// <summary>
/// 一局游戏中可能出现的奖励除了单关通关奖励，还有章节通关奖励。
/// 这两种奖励都由本类管理。
/// </summary>
public static class RewardsManager
{
    public static void Init()
    {

    }

    public static int GetRewardDiamondsByLevel(int level)
    {
        // A chapter's last level pays the chapter reward instead. Other levels pay LengthOfAnswer,
        // so an answer length of 5 gives 5 diamonds.
        if (UserStrategy.IsChapterEnd(level))
        {
            return UserStrategy.GetChapterClearRewardCount();
        }
        else
        {
            LevelVO levelInfo = GameData.GetLevelInfoByOrder(level);
            return levelInfo.LengthOfAnswer;
        }
    }

    public static int GetCurrentLevelRewardDiamonds()
    {
        return GetRewardDiamondsByLevel(GameData.CurrentLevel);
    }
}
