/// <summary>
/// Declares the game's bridge to the host platform: event reporting, remote-config reads, ad-free
/// and store queries, coin purchases, sharing and rating, notification state, level progress
/// records, time sync, splash hiding and checks for installed apps or store pages.
/// </summary>
public interface IPlatformAPI
{
    void Initialize();
    /// <summary>
    /// ReportEvent and ReportRealTimeEvent take the same category, action and label strings; only
    /// the chosen method separates the two paths.
    /// </summary>
    void ReportEvent(string category, string action, string label);
    void ReportRealTimeEvent(string category, string action, string label);


    /// <summary>
    /// 是否解锁了移除广告
    /// </summary>
    /// <returns></returns>
    bool IsAdFreeUser();
    bool IsNoAdsPriceSku(string sku);
    /// <summary>
    /// The price comes back as a string, not a number.
    /// </summary>
    string GetSkuPrice(string sku);
    /// <summary>
    /// Returns void, so a purchase result cannot come back through this call.
    /// </summary>
    void BuyCoin(string sku);

    void ContactUs();
    void ShareApp();
    void AskFriend(string levelId);
    void ShareImg(string path);
    void RateUs();
    void ShowFaq(int type);

    string GetAppName();
    /// <summary>
    /// 当前APP版本
    /// </summary>
    /// <returns></returns>
    string GetVersionName();

    /// <summary>
    /// Only a bool comes back, so a caller learns pass or fail and nothing more.
    /// </summary>
    bool TryVerifyGiftCode(string giftCode);

    string GetConfigString(bool force);

    string GetImageSavePath();
    string GetLaunchURLString();


    void ShowToast(string msg);
    void PrintLog(string msg);

    void PerformHapticFeedback();




    /// <summary>
    /// 埋点
    /// </summary>
    /// <param name="eventName">Event name.</param>
    /// <param name="paramsJson">Parameters json.</param>
    void ReportEventByFireBase(string eventName,string paramsJson);

    bool IsUserBehaviorLogEnable();

    /// <summary>
    /// Reads a flag by key string; GetValueByRemoteKey below reads an int by key and falls back to
    /// the caller's defaultValue.
    /// </summary>
    bool IsFucEnableByRemoteKey(string key);

    int GetValueByRemoteKey(string key,int defaultValue);

    void LogFBEvent(string name);
    string GetUserKeyword();

    //---------How_to_break_in_to_the_castle===========High Priority=============
    //通知判断
    //检查 notification 是否有开启
    bool IsNotificationOn();
    void SetIsNotificationOn(bool isOn);

    //首次通知打开
    bool ShouldOpenWordPage();
    bool IsFromHintVideoNotify(); //广告完成通知 
    bool IsFromThreestarNotify();// 免费道具时间到 
    bool IsFromLoginRewardNotify();//登录奖励 
    bool IsFromChallengeNotify();//03 什么时候推送(挑战通知 

    bool IsFromPlayAgainNotify();//over 09.1 提升留存(好久没出现通知 
    //好久没玩 (广义=16+)
    bool IsFromUnlockNextChapterNotify(); //下个章节解锁通知(解锁通知

    //提升新注册回访 (当日有发生新用户留存时，主要针对尚未解锁下个关卡的用户 欢迎奖励通知 

    bool IsShowWelcomReward();
    //------------------------------------

    //过去字母推送
    void RequestNotification();

    //点击开始按键时 请求发送推送
    void RequestNotificationOnLevelStart(int level);

    //获取本次推荐
    int GetRecommendLevel();

    //记录当前最高格子
    void RecordMaxLevelCount(int count);

    //记录当前玩过的关卡数据
    void RecordPassedLevelInfos(string info);

    //记录当前没3星的关卡
    void RecordNone3StarPassedLevel(int level);
    //记录当前玩过的最大关卡
    void RecordMaxPassedLevel(int level);

    //重置本次关卡请求次数
    void ResetCurLevelRetryTimes();
    
    //记录当前关卡失败次数 重复次数 
    void RecordCurLevelFailureTimes();

    void SyncTime();

    void HidePlatformSplash();

    //当前玩家当天是否操作过字母格子(游戏依赖 DAU 在拉取新数据，不太好插入到服务器数推测)
    void ReportFirstOperationFromNtf();


    //记录每次转屏的数据
    void RecordCurrentStatus(int wrong, int illegal, int hint, int balance, int level, string answer, string letters);

    //获取AB测试的结果
    string GetTestUserGroup(string testId);

    bool IsAppInstalled(string pkg_appStoreId);

    /// <summary>
    /// 是否跳转成功
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    bool OpenInMarket (string url);

    /// <summary>
    /// Takes four positional strings of the same type, so swapped arguments still compile; keep the
    /// appId, pkg, analyticsCate, adId order.
    /// </summary>
    void TrackTrVideoAdClickLog(string appId, string pkg, string analyticsCate, string adId);

   
}
