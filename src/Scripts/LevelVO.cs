using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All levels (Resources/Levels/GameLevels)
/// </summary>
public class GameLevelVOList : ScriptableObject
{
    public List<LevelVO> Levels = new List<LevelVO>();
}

/// <summary>
/// A level definition
/// </summary>
[Serializable]
public class LevelVO
{
    public int Id;
    public string Answer;
    public string[] Clues;
    public string Explain;
    /// <summary>
    /// Fixed letter set; when empty, the answer's letters plus random supply letters
    /// </summary>
    public string GiveLetters;
    /// <summary>
    /// Letters revealed at the start
    /// </summary>
    public string Hint;
    public bool KeepLetters;
    /// <summary>
    /// Letter boxes in all: the answer's distinct letters plus supply letters
    /// </summary>
    public int LettersNum;
    public int LengthOfAnswer;
}
