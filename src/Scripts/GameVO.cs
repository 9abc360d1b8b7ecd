using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chapter table (Resources/Levels/Chapters*)
/// </summary>
public class GameVO : ScriptableObject
{
    public List<ChapterVO> Chapters = new List<ChapterVO>();

    /// <summary>
    /// Levels in all chapters
    /// </summary>
    public int NumberOfLevels
    {
        get
        {
            int count = 0;
            foreach (ChapterVO chapter in Chapters)
            {
                count += chapter.Levels.Count;
            }
            return count;
        }
    }
}

[Serializable]
public class ChapterVO
{
    public int Index;
    public int StartOrder;
    public int EndOrder;
    /// <summary>
    /// Level ids of this chapter, in play order
    /// </summary>
    public List<int> Levels = new List<int>();
}
