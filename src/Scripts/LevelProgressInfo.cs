/*
 * Serializable state for letter tiles and for the level being played. GenerateInfo builds a new
 * LevelProgressInfo from the level data GameData resolves for an order. The tile letters are
 * either the level's given letters or the answer's letters padded with weighted random supply
 * letters up to the level's letter count. GameData saves and reloads this object through
 * CacheUtil.
 */
using System.Text;

[System.Serializable]
public class LetterInfo
{
    public char Letter;
    public int Index;
    public ColorState state;

    public static LetterInfo Create(char letter, int index, ColorState state = ColorState.None)
    {
        return new LetterInfo { Letter = letter, Index = index, state = state };
    }
}

[System.Serializable]
public class LevelProgressInfo
{
    public int LevelOrder;
    public int levelId;
    public string Letters;
    public string Answer;
    public string HintLetter;
    public int useBrainCount;
    public int useMagnifierCount;
    public int useBombCount;

    /// <summary>
    /// useBrainCount and useMagnifierCount are not set here, so they start at 0 like useBombCount.
    /// </summary>
    public LevelProgressInfo(int order, string answer, string letters, string hintLetter, bool keepOrder, int id)
    {
        this.LevelOrder = order;
        this.Answer = answer;
        this.Letters = letters;
        this.HintLetter = hintLetter;
        this.KeepLetterOrder = keepOrder;
        this.levelId = id;
        this.useBombCount = 0;
    }

    public bool KeepLetterOrder { get; private set; }
    public int NumLetters
    {
        get { return (string.IsNullOrEmpty(Letters)) ? 0 : Letters.Length; }
    }
    public int LengthOfAnswer
    {
        get 
        {
            return (string.IsNullOrEmpty(Answer)) ? 0 : Answer.Length; 
        }
    }

    /// <summary>
    /// Adds the letters in order after any existing hint letters; a null HintLetter is treated as
    /// empty by StringBuilder.
    /// </summary>
    public void AppendHintLetters(params char[] letters)
    {
        if (letters.Length > 0)
        {
            StringBuilder sb = new StringBuilder(HintLetter);
            foreach (var letter in letters)
            {
                sb.Append(letter);
            }
            HintLetter = sb.ToString();
        }
    }

    /// <summary>
    /// True when every answer character appears somewhere in Letters; counts are not checked, so
    /// "LL" is satisfied by a single L.
    /// </summary>
    public bool LettersContainAnswer()
    {
        foreach (var letter in Answer)
        {
            if (Letters.IndexOf(letter) < 0)
            {
                return false;
            }
        }
        return true;
    }

    public static LevelProgressInfo GenerateInfo(int levelOrder)
    {
        LevelVO info = GameData.GetLevelInfoByOrder(levelOrder);
        // info must not be null; GetLevelInfoByOrder returns null for an order no chapter covers.
        if (string.IsNullOrEmpty(info.GiveLetters))
        {
            string uniqAnswer = StringUtil.UniqueLetters(info.Answer);
            // E.g. if UniqueLetters yields 4 letters and LettersNum is 8, four supply letters are
            // added; a negative difference adds none.
            int numSupply = info.LettersNum - uniqAnswer.Length;
            for (int i = 0; i < numSupply; i++)
            {
                // The letters gathered so far are passed as exclusions; if the pool runs dry an
                // empty string is added, leaving fewer tiles.
                uniqAnswer = uniqAnswer + GameData.GetSupplyLetter(uniqAnswer);
            }

            return new LevelProgressInfo(levelOrder,
                                         info.Answer,
                                         uniqAnswer,
                                         info.Hint,
                                         info.KeepLetters,
                                         info.Id);
        }
        else
        {
            return new LevelProgressInfo(levelOrder,
                                         info.Answer,
                                         StringUtil.UniqueLetters(info.GiveLetters),
                                         info.Hint,
                                         info.KeepLetters,
                                         info.Id);
        }
    }
}
