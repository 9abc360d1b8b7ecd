/*
 * Holds the letters the player has entered for the current answer, in entry order, together with
 * whether that answer was judged correct; Value joins them into the answer string.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// in game
/// user answer info
/// </summary>
public class AnswerInfo
{
    public AnswerInfo(bool isCorrect = false, params LetterInfo[] letters)
    {
        this.IsCorrect = isCorrect;
        // The params array is copied into a new list; with no letters passed the list is empty,
        // not null.
        this.Letters = new List<LetterInfo>(letters);
    }

    public List<LetterInfo> Letters { get; protected set; }
    public bool IsCorrect { get; protected set; }
    public int NumLetters
    {
        get { return (null == Letters) ? 0 : Letters.Count; }
    }
    public string Value
    {
        get
        {
            if (null == Letters)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            Letters.ForEach(x => sb.Append(x.Letter));
            return sb.ToString();
        }
    }
    public LetterInfo this[int index]
    {
        get
        {
            // An index past the end returns null instead of throwing.
            if (index >= NumLetters)
            {
                return null;
            }
            return Letters[index];
        }
    }

    public void AddLetters(params LetterInfo[] letters)
    {
        Letters.AddRange(letters);
    }

    public void Clear()
    {
        Letters.Clear();
        IsCorrect = false;
    }

    /// <summary>
    /// Trims from the end until leftLetterNum letters remain, e.g. 5 letters and BackSpace(2) keeps
    /// the first two; nothing changes if there are already that few or fewer.
    /// </summary>
    public void BackSpace(int leftLetterNum)
    {
        while (Letters.Count > leftLetterNum)
        {
            Letters.RemoveAt(Letters.Count - 1);
        }
    }

    public int GetLastLetterIndex()
    {
        // Returns 0 both for an empty answer and for one with a single letter.
        return (null != Letters && Letters.Count > 0) ? Letters.Count - 1 : 0;
    }
}
