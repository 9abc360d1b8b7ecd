/// <summary>
/// CORRECT_ANSWER is 0, so an unset WordState reads as the correct answer.
/// </summary>
public enum WordState
{
    /// <summary>
    /// 正确答案
    /// </summary>
    CORRECT_ANSWER , 
    /// <summary>
    /// 非法单词
    /// </summary>
    ILLEGAL_WORD,  
}
