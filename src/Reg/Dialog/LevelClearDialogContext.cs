/// <summary>
/// 关卡通关对话框上下文
/// </summary>
public class LevelClearDialogContext : DialogContext
{
    /// <summary>
    /// Only from goes to the base class; the other values are stored here. The level values cannot
    /// change after construction, while both ad properties stay settable.
    /// </summary>
    public LevelClearDialogContext(int levelOrder, string levelName, bool isLastLevel, bool isFirstPassed,
        FloatVideoAd floatVideoAd, InHouseAdLargeImg inHouseAdLargeImg, string from = null) : base(from)
    {
        LevelOrder = levelOrder;
        IsLastLevel = isLastLevel;
        IsFirstPassed = isFirstPassed;
        LevelName = levelName;
        FloatVideoAd = floatVideoAd;
        InHouseAdLargeImg = inHouseAdLargeImg;
    }
    
    public int LevelOrder { get; private set; }
    
    public string LevelName { get; private set; }

    public bool IsLastLevel { get; private set; }
    
    public bool IsFirstPassed { get; private set; }

    /// <summary>
    /// 视频广告悬浮信息
    /// </summary>
    public FloatVideoAd FloatVideoAd { get; set; }
    
    /// <summary>
    /// 交叉推广广告
    /// </summary>
    public InHouseAdLargeImg InHouseAdLargeImg { get; set; }
}
