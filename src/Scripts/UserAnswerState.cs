/*
 * Result of a submitted word: its overall state plus a color state for each character index, with
 * None for any index that is unset or past the end of the word.
 */
using System.Collections.Generic;

/// <summary>
/// answered result
/// </summary>
[System.Serializable]
public class UserAnswerState
{
    public string Word;
    public WordState WordState;
    public Dictionary<int, ColorState> CharStateDict;

    public UserAnswerState()
    {
        CharStateDict = new Dictionary<int, ColorState>();
    }

    public int NumLetters
    {
        get { return (string.IsNullOrEmpty(Word)) ? 0 : Word.Length; }
    }

    public void PutCharState(int index, ColorState colorState)
    {
        // Dictionary.Add throws on a duplicate key, so each index can be set only once.
        CharStateDict.Add(index, colorState);
    }

    public ColorState GetColorState(int index)
    {
        var result = ColorState.None;
        if (index < NumLetters && CharStateDict.ContainsKey(index))
        {
            result = CharStateDict[index];
        }
        return result;
    }
}
