/// <summary>
/// firebase 常用的参数枚举
/// </summary>
public static class FireBaseParamsName
{
    public const string PARAMS_LEVEL_NAME = "level_name";
    /// <summary>
    /// PARAMS_ILLEGAL_COUNT and PARAMS_WRONG_COUNT are stored as the bare keys illegal and wrong,
    /// with no count suffix.
    /// </summary>
    public const string PARAMS_ILLEGAL_COUNT = "illegal";
    public const string PARAMS_WRONG_COUNT = "wrong";
    /// <summary>
    /// Unlike the two above, this key keeps its count suffix.
    /// </summary>
    public const string PARAMS_USE_HINT_COUNT = "use_hint_count";
    public const string PARAMS_PAGE = "page";
    public const string PARAMS_CLICK_NAME = "click_name";
    public const string PARAMS_LEVEL_INFO = "level_info";
    public const string PARAMS_MODE = "mode";

    public const string PARAMS_INFO = "info";
}
