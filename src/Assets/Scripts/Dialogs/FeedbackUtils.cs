/// <summary>
/// 玩家反馈：通过平台统计上报
/// </summary>
public static class FeedbackUtils
{
    /// <summary>
    /// A like is sent as the level_feedback event with the level id as its value.
    /// </summary>
    public static void Like(string levelId)
    {
        Reg.PlatformAPI.ReportEvent("level_feedback", "like", levelId);
    }

    public static void Dislike(string levelId)
    {
        Reg.PlatformAPI.ReportEvent("level_feedback", "dislike", levelId);
    }

    /// <summary>
    /// 关卡意见：关卡、玩家名、内容
    /// </summary>
    public static void Feedback(string levelId, string name, string word)
    {
        // The three parts are joined with '|', so level 12, name p1, text hi gives "12|p1|hi". A
        // '|' inside a part can't be told from a separator.
        Reg.PlatformAPI.ReportEvent("level_feedback", "message", string.Format("{0}|{1}|{2}", levelId, name, word));
    }

    /// <summary>
    /// 新点子：关卡、邮箱、内容
    /// </summary>
    public static void NewIdeaFeedbackj(string levelId, string email, string word)
    {
        // Same format as Feedback, but under new_idea with the email in the middle.
        Reg.PlatformAPI.ReportEvent("new_idea", "message", string.Format("{0}|{1}|{2}", levelId, email, word));
    }
}
