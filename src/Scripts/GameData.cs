/*
 * Static store for level data and player progress. Init loads the level list, reads the highest
 * passed and current level from CPlayerPrefs, and loads the supply letter weights. CheckUserGroup
 * must then run to load the chapter layout (gameVO) for the player's test group, because every
 * lookup by order and every level count reads gameVO. Chapters map a level order to a level id,
 * which is then looked up in the level list. Progress on the current level is cached in
 * "levelp.dat" and rebuilt when the level or its answer changes.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class GameData
{
    private static GameVO gameVO;
    private static GameLevelVOList levelVoList;
    private static int mCurrentLevel;
    private static int mMaxPassedLevel;

    /// <summary>
    /// Weighted letter pool filled by the private GetSupplyLetter() and used to pad a level's
    /// letter tiles.
    /// </summary>
    public static List<SupplyLetter> SupplyLetters = new List<SupplyLetter>();

    public static LevelProgressInfo LevelProgressInfo { get; set; }

    public static int CurrentLevel
    {
        get { return mCurrentLevel; }
        set { mCurrentLevel = value; }
    }

    public static int MaxPassedLevel
    {
        get { return mMaxPassedLevel; }
        set { mMaxPassedLevel = value; }
    }

    public static void Init()
    {
        levelVoList = Resources.Load<GameLevelVOList>("Levels/GameLevels");

        mMaxPassedLevel = CPlayerPrefs.GetInt("max_passed_level", 0);
        // With no saved current level it defaults to the level after the highest passed, e.g. 0
        // gives 1.
        mCurrentLevel = CPlayerPrefs.GetInt("current_level", mMaxPassedLevel + 1);

        GetSupplyLetter();
    }

    private static bool isFirstCheck = true;
    public static void CheckUserGroup(bool force = false)
    {
        // The first call always loads saved progress and forces the chapter layout to load.
        if (isFirstCheck)
        {
            isFirstCheck = false;
            force = true;
            LoadProgress();
        }
        string group = UserStrategy.GetTestUserGroup();
        // A change of test group also forces the chapter layout to reload.
        if (group != UserStrategy.TestUserGroup)
        {
            UserStrategy.TestUserGroup = group;
            force = true;
        }
        if (force)
        {
            string chapterPath;
            switch (UserStrategy.TestUserGroup)
            {
                case "B":
                case "C":
                case "D":
                case "E":
                case "F":
                    // Groups B to F each have their own chapter asset; any other group value uses
                    // "Levels/Chapters".
                    chapterPath = string.Format("Levels/Chapters_{0}", UserStrategy.TestUserGroup);
                    break;
                default:
                    chapterPath = "Levels/Chapters";
                    break;
            }
            gameVO = Resources.Load<GameVO>(chapterPath);
            // Clamps the current level when the newly loaded layout has fewer levels.
            if (mCurrentLevel > gameVO.NumberOfLevels)
            {
                mCurrentLevel = gameVO.NumberOfLevels;
            }
        }
        // Rebuilds progress when there is none or when it belongs to a different level.
        if (LevelProgressInfo == null || mCurrentLevel != LevelProgressInfo.LevelOrder)
        {
            LevelProgressInfo = LevelProgressInfo.GenerateInfo(mCurrentLevel);
            SaveProgress();
        }
        else
        {
            LevelVO info = GetLevelInfoByOrder(LevelProgressInfo.LevelOrder);
            // Same order but a different answer, e.g. a group switch mapped the order to another
            // level, so the saved letters no longer fit.
            if (!info.Answer.Equals(LevelProgressInfo.Answer))
            {
                LevelProgressInfo = LevelProgressInfo.GenerateInfo(mCurrentLevel);
                SaveProgress();
            }
        }
    }
    
    public static void Win(int level)
    {
        // Only ever raises the highest passed level; winning an earlier level again does not lower
        // it.
        if (level > MaxPassedLevel)
        {
            MaxPassedLevel = level;
            CPlayerPrefs.SetInt("max_passed_level", MaxPassedLevel);
        }
        GotoNext();
    }

    private static void GotoNext()
    {
        int next = CurrentLevel + 1;
        // On the last level the current level stays the same, yet progress is still rebuilt for it
        // below, which resets its letters and tool counts.
        if (next <= gameVO.NumberOfLevels)
        {
            CurrentLevel = next;
            CPlayerPrefs.SetInt("current_level", next);
            CPlayerPrefs.Save();
        }
        
        LevelProgressInfo = LevelProgressInfo.GenerateInfo(mCurrentLevel);
        SaveProgress();
    }

    public static void SaveProgress()
    {
        CacheUtil.Save(LevelProgressInfo, "levelp.dat");
    }

    public static void LoadProgress()
    {
        LevelProgressInfo = CacheUtil.Load<LevelProgressInfo>("levelp.dat");
    }

    public static LevelVO GetLevelInfoByOrder(int levelOrder)
    {
        foreach (ChapterVO chapter in gameVO.Chapters)
        {
            // E.g. a chapter with StartOrder 11 and EndOrder 20 maps order 13 to Levels[2], and
            // that id is looked up in the level list; the result is null if no chapter covers the
            // order or the id is not in the list.
            if (chapter.StartOrder <= levelOrder && levelOrder <= chapter.EndOrder)
            {
                int chapterLevelOrder = levelOrder - chapter.StartOrder;
                int targetLevelId = chapter.Levels[chapterLevelOrder];
                return levelVoList.Levels.Find(x => x.Id == targetLevelId);
            }
        }
        return null;
    }

    private static LevelVO GetLevelInfoById(int levelId)
    {
        foreach (var chapterVo in gameVO.Chapters)
        {
            // Searches every chapter for the id and returns the matching entry from the level
            // list, or null.
            int idx = chapterVo.Levels.FindIndex(x => x == levelId);
            if (idx >= 0)
            {
                return levelVoList.Levels.Find(x => x.Id == chapterVo.Levels[idx]);
            }
        }
        return null;
    }

    public static int GetChapterIndexById(int levelId)
    {
        foreach (ChapterVO chapter in gameVO.Chapters)
        {
            int idx = chapter.Levels.FindIndex(x => x == levelId);
            if (idx >= 0)
            {
                return chapter.Index;
            }
        }
        // Falls back to 1 when no chapter contains the id.
        return 1;
    }

    /// <summary>
    /// Load letter appear chance
    /// </summary>
    private static void GetSupplyLetter()
    {
        // Clearing first keeps a repeated Init from duplicating entries.
        SupplyLetters.Clear();
        TextAsset asset = Resources.Load<TextAsset>("Configs/letters_appear");
        JSONNode node = JSON.Parse(asset.text);
        foreach (JSONNode info in node["data"].AsArray)
        {
            SupplyLetter sup = SupplyLetter.ParseInfo(info);
            if (sup != null)
            {
                SupplyLetters.Add(sup);
            }
        }
    }

    /// <summary>
    /// Weighted random pick that skips letters found in except (compared upper-case); e.g. with
    /// weights A=2, B=1, C=1 and except "A", total is 2, so a roll under 1 gives B and otherwise C.
    /// If every letter is excluded, the result is an empty string.
    /// </summary>
    public static string GetSupplyLetter(string except)
    {
        float total = 0;
        List<SupplyLetter> available = new List<SupplyLetter>();
        foreach (var letter in SupplyLetters)
        {
            if (except.Contains(letter.letter.ToUpper()))
            {
                continue;
            }
            total += letter.chance;
            available.Add(letter);
        }
        string sup = string.Empty;
        float rand = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < available.Count; i++)
        {
            var letter = available[i];
            if (rand < letter.chance)
            {
                sup = letter.letter.ToUpper();
                break;
            }
            else
            {
                rand -= letter.chance;
            }
        }
        return sup;
    }

    public static string GetLevelName(int order)
    {
        var levelInfo = GetLevelInfoByOrder(order);
        // E.g. order 12 with id 345 gives "L0012_0345"; the id is 0 if the order is not found.
        return string.Format("L{0:D4}_{1:D4}", order, (levelInfo == null) ? 0 : levelInfo.Id);
    }

    public static bool IsChapterClearLevel(int order)
    {
        // True for 10, 20, 30 and so on.
        return order >= 10 && order % 10 == 0; // 10, 20 ...
    }

    public static bool IsLastLevel(int order)
    {
        return order >= gameVO.NumberOfLevels;
    }

    public static int GetLevelsCount()
    {
        return gameVO.NumberOfLevels;
    }

    public static List<ChapterVO> GetChapters()
    {
        return gameVO.Chapters;
    }

    public static bool TryGotoLevel(int levelOrder)
    {
        // Without unlock-all, the player may go at most one level past the highest passed, capped
        // at the total number of levels.
        int maxLevel = UserStrategy.IsUnlockAllLevelsEnable() ? gameVO.NumberOfLevels : Mathf.Min(gameVO.NumberOfLevels, MaxPassedLevel + 1);
        if (levelOrder > maxLevel)
        {
            return false;
        }
        CurrentLevel = levelOrder;
        CPlayerPrefs.SetInt("current_level", CurrentLevel);
        return true;
    }

    public static int GetLevelIdByOrder(int order)
    {
        var levelInfo = GetLevelInfoByOrder(order);
        // Falls back to id 1 when the order is not found.
        return (levelInfo == null) ? 1 : levelInfo.Id;
    }

    public static int GetMaxNumLetter()
    {
        var count = 0;
        foreach (var levelsObj in levelVoList.Levels)
        {
            // Maximum LettersNum over every level in the level list, not just those in the current
            // layout.
            count = (levelsObj.LettersNum > count) ? levelsObj.LettersNum : count;
        }
        return count;
    }
}
