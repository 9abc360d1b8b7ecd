/// <summary>
/// Dialog kinds; each name is its prefab's name under Resources/Dialogs
/// </summary>
public enum DialogType
{
    AdRewardDialog,
    AddCoinsAnimate,
    FeedbackDialog,
    FreeCoinsClamDialog,
    FreeCoinsDialog,
    GiftCodeDialog,
    GiftRemindDialog,
    GuideTutorialDialog,
    HintDialog,
    HowToPlayDialog,
    IAPGuideDialog,
    InHouseAdDialog,
    LevelClearDialog,
    LevelListDialog,
    LoadingDialog,
    NewIdeaDialog,
    NotificationGuideDialog,
    PauseDialog,
    PaymentFailedDialog,
    PreferDialog,
    QuitGameDialog,
    RateUsDialog,
    RateUsSubmitDialog,
    SayingDailog,
    SettingsDialog,
    ShopDialog,
    SpinRewardDialog,
    Toast,
    UseHintDialog,
}

/// <summary>
/// How a new dialog treats the one already showing
/// </summary>
public enum DialogShowOption
{
    STACK,
    REPLACE_CURRENT,
    DONT_SHOW_IF_OTHERS_SHOWING,
    TOAST,
}
