/// <summary>
/// 声音文件名称常量
/// </summary>
public class SoundConstants
{
    public const string DEFAULT_BGM = "MainBG";
    public const string ISLAND_2_BGM = "SummerTropicalIsland2";
    public const string ISLAND_3_BGM = "SummerTropicalIsland3";

    /// <summary>
    /// Each value names a sound file, so renaming a sound file means changing its value here.
    /// </summary>
    public const string BUTTON = "Button";
    public const string HINT = "Hint";
    public const string SHUFFLE = "Shuffle";
    public const string EXTRA_WORD = "ExtraWord";

    public const string LINK = "link";
    /// <summary>
    /// A composite format string: formatting it with 2 gives score_collect_2.
    /// </summary>
    public const string CORRECT = "score_collect_{0}";
    public const string ERROR = "Error";
    public const string CLEAR = "Clear";

    public const string OPEN = "Open";
    public const string CLOSE = "Close";
    public const string DIAMANDCOLLECT = "DiamandCollect";

    public const string TRANSITION_IN = "TransitionIn";
    public const string TRANSITION_OUT = "TransitionOut";

    /// <summary>
    /// Also a format string: formatting it with 3 gives count_down_3.
    /// </summary>
    public const string COUNT_DOWN = "count_down_{0}";

    public const string HANGMAN_DIAMOND = "HangmanDiamond";

    public const string WHACKED = "whacked";
    public const string MOLE_LAUGH = "MoleLaugh";

    public const string HAMMER_MISS = "HammerMiss";
    public const string HAMMER_ERROR = "HammerError";
    public const string HAMMER_NAIL = "HammerNail";
}
